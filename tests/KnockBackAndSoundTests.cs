/*
 * Checks the player's knockback coroutines and footstep cues in the stage scene. Chara and Source
 * re-fetch components from the current player on each use. Each coroutine is started on a scene
 * MonoBehaviour and advanced by stepping frames.
 */
using CriWare;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Knockback with stun, the break knockback, and footsteps with the master volume.</summary>
public class KnockBackAndSoundTests
{
    static CharaCont_Manager Chara => Play.Player.GetComponent<CharaCont_Manager>();
    static CriAtomSource Source => Play.Player.GetComponent<CriAtomSource>();

    [Fact]
    public void KnockBackPushesThePlayerAwayThenStunsItWithTheStars()
    {
        Play.Load(StageScene.Name);
        var caller = Object.FindObjectOfType<KeyController>();
        // The cue plays at once, and the player passes z = -1 in 15 steps. The stars show by step
        // 25, and while they do, w and space neither move nor lift the player. Forty steps later
        // the stars are off and w moves it again.
        caller.StartCoroutine(Chara.KnockBack(Vector3.back, 10f, 0.4f, 1f));
        Assert.Equal("MATEL_SFX/5", Source.LastPlayed);
        Engine.Step(15);
        Assert.True(Play.Player.transform.position.z < -1f);
        Engine.Step(10);
        var stars = Play.Player.transform.Find("ConfuseStars").gameObject;
        Assert.True(stars.activeSelf);
        float z = Play.Player.transform.position.z;
        Play.Hold("w", 10);
        Play.Hold("space", 1);
        Assert.Equal(z, Play.Player.transform.position.z, 3);
        Assert.Equal(StageScene.Start.y, Play.Player.transform.position.y, 2);

        Engine.Step(40);
        Assert.False(stars.activeSelf);
        Play.Hold("w", 10);
        Assert.True(Play.Player.transform.position.z > z + 0.5f);
    }

    [Fact]
    public void BreakKnockBackSetsTheChosenAxesAndStopsThemAfterHalfASecond()
    {
        Play.Load(StageScene.Name);
        var bkb = Play.Player.GetComponent<BreakKnockBack>();
        // Only the middle axis is enabled, so MoveDirection is (0, 15, 0) at once. The peak over
        // 60 steps falls between 4.6 and 5.2 above the start.
        bkb.StartCoroutine(bkb.KnockBack(false, 0f, true, 15f, false, 0f));
        Assert.Equal(new Vector3(0f, 15f, 0f), Chara.MoveDirection);
        float top = 0f;
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            top = System.Math.Max(top, Play.Player.transform.position.y - StageScene.Start.y);
        }
        Assert.InRange(top, 4.6f, 5.2f);
    }

    [Fact]
    public void FootstepsPlayTheFormsCueOnTheGroundAndTheMasterVolumeIsSent()
    {
        Play.Load(StageScene.Name);
        // StepSound is sent as a message, and the cue follows the tag: Metal_SFX/5 or Glass_SFX/7.
        // RUBBER jumps and waits 25 steps before its step sound, which gives Rubber_SFX/1.
        Play.Player.SendMessage("StepSound");
        Assert.Equal("Metal_SFX/5", Source.LastPlayed);
        Play.Player.tag = "GLASS";
        Play.Player.SendMessage("StepSound");
        Assert.Equal("Glass_SFX/7", Source.LastPlayed);

        Play.Player.tag = "RUBBER";
        Engine.Step();
        Play.Hold("space", 1);
        Engine.Step(25);
        Play.Player.SendMessage("StepSound");
        Assert.Equal("Rubber_SFX/1", Source.LastPlayed);

        // A main volume of 0.4 on CriOperater reaches the player source's first bus send level
        // within one step.
        GameObject.Find("CRIWARE").GetComponent<CriOperater>().mainVolume = 0.4f;
        Engine.Step();
        Assert.Equal(0.4f, Source.BusSendLevels[0]);
    }
}
