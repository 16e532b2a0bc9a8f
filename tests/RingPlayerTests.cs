/*
 * Checks the ring-menu player in its own scene: the right-button ring that slows time and applies
 * the hovered material, walking and jumping, the METAL slam against the enemy's hearts, the RUBBER
 * squash and spring, the GLASS break and rebuild, and the special actions that run each frame.
 * Load writes the form tag directly and steps once without using the ring, so each action test
 * starts in the form it needs.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The ring-menu player: Player_Manager with its ring, METAL, RUBBER and GLASS actions.</summary>
public class RingPlayerTests
{
    static GameObject Player => GameObject.Find("Player");
    static Rigidbody Body => Player.GetComponent<Rigidbody>();

    static void Load(string form = "METAL")
    {
        Play.Load(RingPlayerScene.Name);
        Player.tag = form;
        Engine.Step();
    }

    [Fact]
    public void TheRingSlowsTimeAndAppliesTheHoveredMaterialOnRelease()
    {
        Load();
        // Holding the ring over (960, 200) highlights the RUBBER slice at alpha 0.8 with time at
        // 0.2. One step after release, time is back to 1 and the RUBBER tag, mass 1, collider
        // material, model and particles are all in place.
        Engine.SetMousePosition(new Vector3(960, 200, 0));
        Engine.Hold("mouse 1");
        Engine.Step(2);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Equal(0.8f, GameObject.Find("SelectArea_RUBBER").GetComponent<Image>().color.a);
        Engine.Release("mouse 1");
        Engine.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("RUBBER", Player.tag);
        Assert.Equal(1f, Body.mass);
        Assert.Equal("RUBBER", Player.GetComponent<Collider>().material.name);
        Assert.True(GameObject.Find("Model_RUBBER") != null && GameObject.Find("Model_METAL") == null);
        Assert.True(GameObject.Find("Particle_RUBBER").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void WalkingFollowsTheCameraAndSpaceJumpsFromTheGround()
    {
        Load();
        Play.Hold("w", 20);
        Assert.True(Player.transform.position.z > 1.5f);
        Play.Hold("space", 1);
        Engine.Step(10);
        Assert.True(Player.transform.position.y > 1.5f);
        Engine.Step(80);
        Assert.Equal(0.5f, Player.transform.position.y, 1);
    }

    [Fact]
    public void TheMetalSlamInTheAirHitsTheEnemyUntilItIsGone()
    {
        Load();
        var enemy = GameObject.Find("Enemy");
        var hearts = enemy.GetComponentsInChildren<Image>();
        // A slam from y 10 at x 3 misses, and the enemy keeps 2 HP.
        Player.transform.position = new Vector3(3, 10, 0);
        Engine.Step();
        Play.Hold("LeftShift", 1);
        Assert.Equal(2, enemy.GetComponent<EnemyHP_Manager>().Enemy_HP);

        // From the ground beside the enemy, a jump and LeftShift 20 steps later cost one HP, turn
        // the second heart black, drive the player down faster than 10, and spawn Power_Metal.
        Player.transform.position = new Vector3(1, 0.5f, 0);
        Engine.Step(60);
        Play.Hold("space", 1);
        Engine.Step(20);
        Play.Hold("LeftShift", 1);
        Assert.Equal(1, enemy.GetComponent<EnemyHP_Manager>().Enemy_HP);
        Assert.Equal((Color.red, Color.black), (hearts[0].color, hearts[1].color));
        Assert.True(Body.velocity.y < -10f);
        Assert.True(GameObject.Find("Power_Metal") != null);

        Engine.Step(60);
        Play.Hold("space", 1);
        Engine.Step(20);
        Play.Hold("LeftShift", 1);
        Engine.Step();
        // The second hit destroys the enemy. Unity's overloaded equality makes a destroyed object
        // compare equal to null.
        Assert.False(enemy != null);
    }

    [Fact]
    public void ARubberHipDropSquashesUntilShiftIsReleasedThenSprings()
    {
        Load("RUBBER");
        Play.Hold("space", 1);
        Engine.Step(20);
        // LeftShift held after a RUBBER jump squashes the body to half height and lowers MoveSpeed
        // from 6 to 3. On release, the flag clears, the speed returns and the body springs up
        // faster than 5.
        Engine.Hold("LeftShift");
        Engine.Step(40);
        var scale = Player.GetComponent<ScaleChange_Manager>();
        Assert.True(scale.flag_Rubber);
        Assert.Equal(0.5f, Player.transform.localScale.y, 2);
        Assert.Equal(3f, Player.GetComponent<Player_Manager>().MoveSpeed);
        Engine.Release("LeftShift");
        Engine.Step(5);
        Assert.False(scale.flag_Rubber);
        Assert.True(Body.velocity.y > 5f);
        Assert.Equal(6f, Player.GetComponent<Player_Manager>().MoveSpeed);
    }

    [Fact]
    public void TheGlassHipDropBreaksTheBodyAndShiftRebuildsIt()
    {
        Load("GLASS");
        var glass = Player.GetComponent<GlassActionA>();
        Play.Hold("space", 1);
        Engine.Step(20);
        // The GLASS slam swaps the capsule collider for the sphere and removes Body_Glass.
        // Movement stays locked until a second LeftShift rebuilds the body.
        Play.Hold("LeftShift", 1);
        Assert.True(glass.flag_Glass);
        Assert.False(Player.GetComponent<CapsuleCollider>().enabled);
        Assert.True(Player.GetComponent<SphereCollider>().enabled);
        Assert.False(GameObject.Find("Body_Glass") != null);
        Engine.Step(30);
        Assert.False(Player.GetComponent<Player_Manager>().canMove);
        Play.Hold("LeftShift", 1);
        Assert.False(glass.flag_Glass);
        Assert.True(GameObject.Find("Body_Glass") != null);
        Assert.True(Player.GetComponent<CapsuleCollider>().enabled);
    }

    [Fact]
    public void TheSelectedMaterialsSpecialActionRunsEachFrame()
    {
        Load();
        var special = Player.GetComponent<Player_Manager>().SpecialAction;
        int iron = 0, rubber = 0;
        // Listeners on the first entry of each action list count calls. Five steps as METAL run
        // the iron action five times and the rubber action never.
        special.ironAction[0].AddListener(() => iron++);
        special.rubberAction[0].AddListener(() => rubber++);
        Engine.Step(5);
        Assert.Equal((5, 0), (iron, rubber));
    }
}
