/*
 * Checks each single-player prototype in the Prototypes scene, where every controller sits on its
 * own named object. Each test presses keys, sets axes or sends messages, steps the engine, and
 * then reads the object's position, scale, animator or component fields. TopAfter is the shared
 * jump measure: it steps the given number of frames and keeps the highest y reached, starting from
 * zero, so a body that stays below zero reports 0.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The single player prototypes, each on its own body in the Prototypes scene.</summary>
public class PrototypeTests
{
    static Transform Find(string name) => GameObject.Find(name).transform;

    static float TopAfter(string name, int frames)
    {
        float top = 0f;
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
            // Looks the object up again every frame rather than holding one transform.
            top = System.Math.Max(top, Find(name).position.y);
        }
        return top;
    }

    [Fact]
    public void PlayerAWalksTurnsWithTheMouseAndJumpsWhileCameraAFollowsAndOrbits()
    {
        Play.Load(PrototypesScene.Name);
        var player = Find("PlayerA");
        var camera = Find("Main Camera");
        // Takes the camera's offset before moving. Staying within 0.01 of it after the walk shows
        // the camera follows at a fixed offset.
        var offset = camera.position - player.position;
        Play.Hold("w", 25);
        Assert.True(player.position.z > 2f);
        Assert.True(Vector3.Distance(offset, camera.position - player.position) < 0.01f);
        // Mouse X of 2 over 10 gives a yaw of 20 degrees for both player and camera. The camera
        // keeps its distance from the player while it orbits.
        Play.Axis("Mouse X", 2f, 10);
        Assert.Equal(20f, player.eulerAngles.y, 1);
        Assert.Equal(20f, camera.eulerAngles.y, 1);
        Assert.Equal(offset.magnitude, (camera.position - player.position).magnitude, 2);
        Play.Hold("space", 1);
        Assert.True(TopAfter("PlayerA", 30) > 1.5f);
    }

    [Fact]
    public void ActionAChargesWhileQIsHeldAndDashesAlongTheCameraRayOnRelease()
    {
        Play.Load(PrototypesScene.Name);
        var body = Find("ActionA");
        // While q is held, the aim line shows and the body squashes below 0.95 in y. The first
        // step after release hides the line and restores unit scale, and 20 more steps carry the
        // dash forward in z.
        Play.Hold("q", 300);
        Assert.True(body.GetComponent<LineRenderer>().enabled);
        Assert.True(body.localScale.y < 0.95f);
        Engine.Step();
        Assert.False(body.GetComponent<LineRenderer>().enabled);
        Assert.Equal(Vector3.one, body.localScale);
        Engine.Step(20);
        Assert.True(body.position.z > 0.3f);
    }

    [Fact]
    public void HipDropAPushesDownAndSpawnsTheImpactHalfASecondLater()
    {
        Play.Load(PrototypesScene.Name);
        var body = Find("HipDropA");
        // Raised to y 5 so the body has room to fall. Two steps after e it falls faster than 7.
        // The impact clone does not exist yet, and it appears within the next 25 steps.
        body.position = new Vector3(20, 5, 0);
        Play.Hold("e", 1);
        Engine.Step(2);
        Assert.True(body.GetComponent<Rigidbody>().velocity.y < -7f);
        Assert.Null(GameObject.Find("HipImpact(Clone)"));
        Engine.Step(25);
        Assert.NotNull(GameObject.Find("HipImpact(Clone)"));
    }

    [Fact]
    public void AnimationCtrlHoldsTheHipDropBoolAndTheFrozenEventBouncesRubber()
    {
        Play.Load(PrototypesScene.Name);
        var body = Find("AnimationCtrl");
        // The animator's hipdrop bool follows LeftShift, one step behind each hold and release.
        // Sending "frozen" then gives an upward speed above 2 within two steps.
        Engine.Hold("LeftShift");
        Engine.Step();
        Assert.True(body.GetComponent<Animator>().GetBool("hipdrop"));
        Engine.Release("LeftShift");
        Engine.Step();
        Assert.False(body.GetComponent<Animator>().GetBool("hipdrop"));
        body.gameObject.SendMessage("frozen");
        Engine.Step(2);
        Assert.True(body.GetComponent<Rigidbody>().velocity.y > 2f);
    }

    [Fact]
    public void MoveCharacterAndPlaymoveMoveByKeysAndTheHeadbuttLunges()
    {
        Play.Load(PrototypesScene.Name);
        // A single d hold moves both bodies. MoveCharacter must end in a narrow x band, which pins
        // down its speed.
        Play.Hold("d", 25);
        Assert.InRange(Find("MoveCharacter").position.x, 41.2f, 41.6f);
        Assert.True(Find("playermove").position.x > 50.2f);

        Play.Load(PrototypesScene.Name);
        var head = Find("playermove");
        // Holding e for 20 steps builds zutukiTime past 0.3 and tips the head forward. Forty steps
        // after release, zutukiFlag is back to 0.
        Engine.Hold("e");
        Engine.Step(20);
        Assert.True(head.GetComponent<playermove>().zutukiTime > 0.3f);
        Assert.True(head.eulerAngles.x > 10f);
        Engine.Release("e");
        Engine.Step(40);
        Assert.Equal(0, head.GetComponent<playermove>().zutukiFlag);
    }

    [Fact]
    public void DebugCharaconWalksJumpsAndADoubleTapInTheAirFlies()
    {
        Play.Load(PrototypesScene.Name);
        var body = Find("Debug_Characon");
        var characon = body.GetComponent<Debug_Characon>();
        Play.Hold("d", 20);
        Assert.True(body.position.x > 61f);
        // The first space press jumps. Two more single presses two steps apart in the air set
        // isFlying, after which y may sink at most 0.3 over 20 steps and must not rise.
        Play.Hold("space", 1);
        Engine.Step(5);
        Assert.True(body.position.y > 1.5f);
        Play.Hold("space", 1);
        Engine.Step(2);
        Play.Hold("space", 1);
        Assert.True(characon.isFlying);
        float y = body.position.y;
        Engine.Step(20);
        Assert.InRange(body.position.y, y - 0.3f, y + 0.01f);
    }

    [Fact]
    public void MoveCharacterJumpsAndFallsBackAndDebugCharaconWalksOffTheEdgeAtAFallingPace()
    {
        Play.Load(PrototypesScene.Name);
        // MoveCharacter peaks above 0.6 and settles back at 0.5.
        Play.Hold("space", 1);
        Assert.True(TopAfter("MoveCharacter", 30) > 0.6f);
        Engine.Step(30);
        Assert.Equal(0.5f, Find("MoveCharacter").position.y, 2);

        // A long d hold carries Debug_Characon past x 131, off the edge. Its y staying above -2
        // shows the fall is slow.
        Play.Hold("d", 720);
        Assert.True(Find("Debug_Characon").position.x > 131f);
        Assert.True(Find("Debug_Characon").position.y > -2f, Find("Debug_Characon").position.ToString());
    }
}
