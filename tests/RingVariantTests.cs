/*
 * Checks the older ring-player variants, each in its own scene, with the same kind of test: walk,
 * jump, change form with the ring, then run the form's action on e. The magnet scene also checks
 * that the iron form is pulled in and can climb. Ring holds the right button over a screen point
 * for two steps, requires time at 0.2 while held, and requires 1 one step after release.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The older ring players: Player_Manager1, PlayerMoveA with MaterialChangeA, MaterialChange with MgnetA.</summary>
public class RingVariantTests
{
    static GameObject Player => GameObject.Find("Player");

    static void Ring(Vector3 mouse)
    {
        Engine.SetMousePosition(mouse);
        Engine.Hold("mouse 1");
        Engine.Step(2);
        Assert.Equal(0.2f, Time.timeScale);
        Engine.Release("mouse 1");
        Engine.Step();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PlayerManager1WalksJumpsChangesByTheRingAndRunsTheActionOnE()
    {
        Play.Load(RingPlayer1Scene.Name);
        Play.Hold("w", 20);
        Assert.True(Player.transform.position.z > 1.5f);
        Play.Hold("space", 1);
        Engine.Step(10);
        Assert.True(Player.transform.position.y > 1.5f);
        // The 80 steps let the jump finish before the ring.
        Engine.Step(80);

        Ring(new Vector3(500, 540, 0));
        Assert.Equal("GLASS", Player.tag);
        int glass = 0;
        Player.GetComponent<Player_Manager1>().SpecialAction.glassAction[0].AddListener(() => glass++);
        // Stepping alone does not run the GLASS action, and a single e press runs it exactly once.
        Engine.Step(3);
        Assert.Equal(0, glass);
        Play.Hold("e", 1);
        Assert.Equal(1, glass);
    }

    [Fact]
    public void PlayerMoveAWalksWithTheCameraJumpsFromGroundAndRunsTheActionOnE()
    {
        Play.Load(RingPlayerAScene.Name);
        var camera = GameObject.Find("Main Camera").transform;
        var offset = camera.position - Player.transform.position;
        Play.Hold("w", 20);
        Assert.True(Player.transform.position.z > 1.5f);
        // The camera must keep its starting offset from the player through the walk.
        Assert.True(Vector3.Distance(offset, camera.position - Player.transform.position) < 0.01f);
        Play.Hold("space", 1);
        Engine.Step(10);
        Assert.True(Player.transform.position.y > 1.5f);
        Engine.Step(80);

        Ring(new Vector3(960, 200, 0));
        Assert.Equal("RUBBER", Player.tag);
        Assert.Equal(1f, Player.GetComponent<Rigidbody>().mass);
        int rubber = 0;
        Player.GetComponent<PlayerMoveA>().materialAction.rubberAction[0].AddListener(() => rubber++);
        Play.Hold("e", 1);
        Assert.Equal(1, rubber);
    }

    static float Climb(bool hold)
    {
        // Lets the player settle on the magnet for 60 steps, then returns its height after 20
        // steps with or without w held. The release is harmless when w was never held.
        Play.Load(MagnetPlayerScene.Name);
        Engine.Step(60);
        if (hold) Engine.Hold("w");
        Engine.Step(20);
        Engine.Release("w");
        return Player.transform.position.y;
    }

    [Fact]
    public void TheIronFormIsPulledOntoAMagnetAndClimbsItWithW()
    {
        Play.Load(MagnetPlayerScene.Name);
        Engine.Step(60);
        // The iron form is pulled to z 0.6, onto the magnet, and with w held it ends more than
        // half a unit higher than without.
        Assert.Equal(0.6f, Player.transform.position.z, 1);
        Assert.True(Climb(true) > Climb(false) + 0.5f);

        Play.Load(MagnetPlayerScene.Name);
        Ring(new Vector3(600, 500, 0));
        Assert.Equal("GLASS", Player.tag);
        // As GLASS, placed at z 0.2 next to the magnet, the player is not pulled past 0.3.
        Player.transform.position = new Vector3(0, 1, 0.2f);
        Engine.Step(10);
        Assert.True(Player.transform.position.z < 0.3f);
    }

    [Fact]
    public void UnderAnUntaggedLedgeTheClimberSlidesBackWhenWIsReleased()
    {
        Play.Load(MagnetPlayerScene.Name);
        Engine.Step(60);
        // Climbs with w for 60 steps. Within 60 steps after release, the player has slid down more
        // than 0.2 from its highest point.
        Play.Hold("w", 60);
        float top = Player.transform.position.y;
        Engine.Step(60);
        Assert.True(Player.transform.position.y < top - 0.2f);
    }
}
