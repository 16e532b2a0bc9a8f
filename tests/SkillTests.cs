/*
 * Drives the player through the hip drop and the landings of the METAL, RUBBER and GLASS forms in
 * the stage scene. It then checks motion, flags, scale, cue names and the objects each landing
 * creates or moves. Every test starts from Drop, which reloads the stage, sets the form through
 * the player's tag and places the player in the air. Chara and LastCue are read again on each use,
 * and LastCue holds only the most recent cue of the player's CriAtomSource, so each cue assertion
 * checks the last sound played.
 */
using CriWare;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The hip drop and the METAL, RUBBER and GLASS landing skills.</summary>
public class SkillTests
{
    static CharaCont_Manager Chara => Play.Player.GetComponent<CharaCont_Manager>();
    static string LastCue => Play.Player.GetComponent<CriAtomSource>().LastPlayed;

    // Puts the player in the air above (x, 0, 0) in the given form.
    static void Drop(string form, float x, float height)
    {
        Play.Load(StageScene.Name);
        // The form is chosen only by the tag, and one step runs before the position is written.
        // Because of this order, the fall always starts from the given height, wherever loading
        // placed the player.
        Play.Player.tag = form;
        Engine.Step();
        Play.Player.transform.position = new Vector3(x, height, 0);
    }

    [Fact]
    public void TheHipDropFallsStraightDownAndRunsTheFormsAttackOnLanding()
    {
        Drop("METAL", 0, 12);
        Engine.Hold("d");
        Engine.Step(5);
        // Shift is pressed five steps in, with d still held. The player must still be moving right
        // (x above 1) and not yet plunging (y above -5).
        Play.Hold("LeftShift", 1);
        Assert.True(Chara.MoveDirection.y > -5f && Chara.MoveDirection.x > 1f);

        Engine.Step(15);
        Engine.Release("d");
        // After 15 more steps, with d released, Shift must stop all horizontal motion and give a
        // downward speed beyond 11.
        Play.Hold("LeftShift", 1);
        Assert.Equal(0f, Chara.MoveDirection.x);
        Assert.True(Chara.MoveDirection.y < -11f);
        Engine.Step(40);
        Assert.True(Chara.exGround);
        Assert.Equal("Metal_SFX/3", LastCue);
    }

    [Fact]
    public void AFastMetalLandingStrikesWhatIsUnderAndAroundThePlayer()
    {
        Drop("METAL", 20, 30);
        Engine.Step(5);
        var shock = GameObject.Find("Power_Metal");
        // This polls up to 120 extra steps for Power_Metal, so the test does not rely on the exact
        // fall time. If it never appears, shock stays null and the scale checks below fail.
        for (int i = 0; i < 120 && shock == null; i++)
        {
            Engine.Step();
            shock = GameObject.Find("Power_Metal");
        }
        Assert.Equal("Metal_SFX/3", LastCue);
        var targets = Object.FindObjectsOfType<LifeResource>();
        // Exactly two LifeResource objects are expected. The one at x 20 is under the landing
        // point, and the other is taken as the nearby one.
        var under = targets[0].transform.position.x == 20 ? targets[0] : targets[1];
        var near = targets[0] == under ? targets[1] : targets[0];
        Assert.True(under.direct && under.responce);
        Assert.False(near.direct);
        Assert.True(near.responce);
        Assert.Equal((2f, 2f), (under.HP, near.HP));

        // Eight steps later the shock's x scale is about 4 (to one decimal). Five steps after that
        // it is inactive and its scale is back to 0.
        Engine.Step(8);
        Assert.Equal(4f, shock.transform.localScale.x, 1);
        Engine.Step(5);
        Assert.False(shock.activeSelf);
        Assert.Equal(0f, shock.transform.localScale.x);
    }

    [Fact]
    public void ARubberLandingSquashesAndReleasingJumpSpringsItUp()
    {
        Drop("RUBBER", 0, 30);
        Engine.Hold("space");
        // Space is held through the whole fall and landing. After 150 steps the rubber flag is set
        // and the body is squashed to half height.
        Engine.Step(150);
        Assert.True(Chara.flag_Rubber);
        Assert.Equal(0.5f, Play.Player.transform.localScale.y, 2);
        Assert.Equal("Rubber_SFX/3", LastCue);

        // Pressing mouse 1 while squashed must leave the time scale at 1.
        Engine.Hold("mouse 1");
        Engine.Step(2);
        Assert.Equal(1f, Time.timeScale);
        Engine.Release("mouse 1");
        Engine.Step();

        // Releasing space makes the spring: the flag clears, the height returns to 1, Rubber_SFX/6
        // plays and the player ends above y 5.
        Engine.Release("space");
        Engine.Step(20);
        Assert.False(Chara.flag_Rubber);
        Assert.Equal(1f, Play.Player.transform.localScale.y, 2);
        Assert.Equal("Rubber_SFX/6", LastCue);
        Assert.True(Play.Player.transform.position.y > 5f);
    }

    [Fact]
    public void AGlassLandingBreaksTheBodyAndTheJumpKeyRebuildsItAtTheHeart()
    {
        Drop("GLASS", 0, 30);
        var heart = GameObject.Find("MochiHeart");
        var broke = Play.Player.transform.Find("Broke_Glass");
        // This waits up to 150 steps for the glass flag instead of a fixed fall time.
        for (int i = 0; i < 150 && !Chara.flag_Glass; i++) Engine.Step();
        Assert.True(Chara.flag_Glass);
        Assert.Equal("Glass_SFX/3", LastCue);
        // On breaking, Body_Glass is no longer found, Broke_Glass is detached from the player, and
        // the heart's Rigidbody stops being kinematic.
        Assert.False(GameObject.Find("Body_Glass") != null);
        Assert.Null(broke.parent);
        Assert.False(heart.GetComponent<Rigidbody>().isKinematic);

        // After 60 steps the heart must have come to rest below y 1.1. That resting point is kept
        // for the rebuild check.
        Engine.Step(60);
        var rest = heart.transform.position;
        Assert.True(rest.y < 1.1f, rest.ToString());

        // Jump rebuilds the body. The player and the heart both end exactly 2 above the heart's
        // resting point, and Broke_Glass is parented back, hidden, and has its first child reset
        // to (0, -0.3, 0).
        Play.Hold("space", 1);
        Assert.False(Chara.flag_Glass);
        Assert.Equal("Glass_SFX/4", LastCue);
        Assert.Equal(heart.transform.position, Play.Player.transform.position);
        Assert.Equal(rest + new Vector3(0, 2, 0), Play.Player.transform.position);
        Assert.Equal(Play.Player.transform, broke.parent);
        Assert.False(broke.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, -0.3f, 0), broke.GetChild(0).localPosition);
    }
}
