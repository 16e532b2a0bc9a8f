/*
 * Drives the boss scene with scripted input and frame steps, then checks the scene state:
 * positions, components, camera priorities, the UISE fields and the last cue each CriAtomSource
 * played. Every test starts from a fresh Play.Load and advances time only through Engine.Step, so
 * each assertion depends on the scene's own timings matching the step counts used here. Hit calls
 * LifeResource.Attacked directly and skips the approach. Strike is a fixed timed input sequence
 * that the long defeat test runs three times from different spots. The helpers look objects up by
 * name on every call, so a destroyed object reads back as null.
 */
using Cinemachine;
using CriWare;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The final boss, its screws and walls, the screw gadgets, the heart phase and UISE.</summary>
public class BossTests
{
    /// <summary>
    /// The null-conditional gives null instead of throwing when no active object has the name,
    /// which is what lets tests assert that an object is gone.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static Transform Player => Find("Matel");
    /// <summary>
    /// Unlike Find, Cue and Hit dereference the lookup, so they throw if the named object no longer
    /// exists.
    /// </summary>
    static string Cue(string name) => Find(name).GetComponent<CriAtomSource>().LastPlayed;
    static void Hit(string name, bool direct = true) => Find(name).GetComponent<LifeResource>().Attacked(direct);

    // Walks into a screw with key till it stops the player, jumps onto it as RUBBER, turns back to
    // METAL in the air and hip-drops on its head.
    static void Strike(string key)
    {
        Play.Hold(key, 20);
        Play.Axis("Mouse ScrollWheel", 0.2f, 1);
        Engine.Step(5);
        // The key is held across the jump so the player keeps pressing forward through the air
        // until the release below.
        Engine.Hold(key);
        Play.Hold("space", 5);
        Engine.Step(13);
        Engine.Release(key);
        // The negative scroll undoes the earlier positive one while the player is still airborne,
        // before the hip-drop key.
        Play.Axis("Mouse ScrollWheel", -0.2f, 1);
        Engine.Step(15);
        Play.Hold("LeftShift", 1);
        // These 30 frames let the hip drop land and its reactions run before the caller asserts.
        Engine.Step(30);
    }

    [Fact]
    public void ThreeStrikesOnScrewsAheadOfTheBossStunItThriceAndTheThirdBringsTheDefeat()
    {
        Play.Load(BossScene.Name);
        var uise = Find("UISE").GetComponent<UISE>();
        Play.WalkTo(0, -17);
        Strike("w");
        // The first strike from (0, -17) hits a screw with a razor, and the cue is read from the
        // Main child of Razor4, not from the screw.
        Assert.Equal("MATEL_SFX/17", Find("Razor4").Find("Main").GetComponent<CriAtomSource>().LastPlayed);
        Play.WalkTo(-8, -18);
        // After the player moves clear, 170 frames pass before the boss reaction and the first
        // step of bossAisacInt are checked.
        Engine.Step(170);
        Assert.Equal("Enemy_SFX/29", Cue("FinalBoss"));
        Assert.Equal(1, uise.bossAisacInt);
        // Both Razor3 and Razor5 must already be marked used at this point.
        Assert.True(Find("Razor3").GetComponent<Razor>().used && Find("Razor5").GetComponent<Razor>().used);
        Play.WalkTo(-17, 0);
        Strike("d");
        Assert.Equal(2, uise.bossAisacInt);
        Play.WalkTo(-19, 0);
        Engine.Step(70);
        Play.WalkTo(-3, 14);
        Strike("d");
        Assert.Equal(3, uise.bossAisacInt);
        Play.WalkTo(0, 18);
        // The third strike is followed by 250 frames, after which the screw camera has priority
        // 5000 and the boss shows its outline and confusion cue.
        Engine.Step(250);
        Assert.Equal(5000, Find("NejiCamera").GetComponent<CinemachineVirtualCamera>().Priority);
        Assert.True(Find("FinalBoss").GetComponent<Outline>().enabled);
        Assert.True(Find("BossExplode0").GetComponent<BossExplode>().explosion);
        Assert.Equal("Enemy_SFX/28", Cue("BossConfuse"));
        // bossAisacInt stays at 3 during the defeat and does not go past the strike count.
        Assert.Equal(3, uise.bossAisacInt);
        Engine.Step(30);
        Assert.True(System.Array.Exists(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("ExplosionLarge")));
        Engine.Step(200);
        // By 200 frames later the screw camera has dropped to priority -100, so it no longer wins
        // over the other virtual cameras.
        Assert.Equal(-100, Find("NejiCamera").GetComponent<CinemachineVirtualCamera>().Priority);
    }

    [Fact]
    public void ARazorScrewRaisesItsWallForItsTimeThenPopsOutAndShowsItsOutlineNearby()
    {
        Play.Load(BossScene.Name);
        var neji = Find("Neji4");
        Engine.Step();
        Assert.True(neji.GetComponent<Outline>().enabled);
        Hit("Neji4");
        Engine.Step(10);
        // Ten frames after the hit, the screw sits at local y 1.05 and its wall exists. After 300
        // more frames the wall is gone and the screw is back at 1.8.
        Assert.Equal(1.05f, neji.localPosition.y, 2);
        Assert.NotNull(Find("RazorWall4"));
        Assert.Equal("MATEL_SFX/17", Find("Razor4").Find("Main").GetComponent<CriAtomSource>().LastPlayed);
        Engine.Step(300);
        Assert.Null(Find("RazorWall4"));
        Assert.Equal(1.8f, neji.localPosition.y, 2);
        Assert.Equal("Enemy_SFX/9", Cue("Neji4"));
    }

    [Fact]
    public void PlainSubAndDropScrewsReactByTheirModeAndTheMasterFallsApartWhenAllAreStruck()
    {
        Play.Load(BossScene.Name);
        Hit("SubNeji");
        Hit("DropNeji");
        // The master screws are struck with direct set to false. Striking one only detaches it and
        // gives it a Rigidbody, and the plate stays until the second one is struck.
        Hit("MasterNejiA", false);
        Engine.Step(10);
        Assert.Equal(-11f, Find("SubNeji").localPosition.z, 1);
        Assert.Equal(0.4f, Find("DropNeji").localPosition.y, 2);
        Assert.Null(Find("MasterNejiA").parent);
        Assert.NotNull(Find("MasterNejiA").GetComponent<Rigidbody>());
        Assert.NotNull(Find("NejiMasterPlate"));
        Hit("MasterNejiB", false);
        Engine.Step(10);
        Assert.NotNull(Find("NejiMasterPlate").GetComponent<Rigidbody>());
        // The plate gets a Rigidbody and loses its MeshCollider, and 150 frames later it has been
        // removed.
        Assert.False(Find("NejiMasterPlate").GetComponent<MeshCollider>().enabled);
        Engine.Step(150);
        Assert.Null(Find("NejiMasterPlate"));
    }

    [Fact]
    public void ScrewPushDropsTheWarpScrewAndWaNejiOpensItsGateAndWarpsThePlayer()
    {
        Play.Load(BossScene.Name);
        Hit("WarpScrew");
        Engine.Step(15);
        Assert.Equal(0.4f, Find("WarpScrew").position.y, 2);

        Hit("WarpNejiA", false);
        Hit("WarpNejiB", false);
        Engine.Step(20);
        Assert.Equal(3f, Find("WarpGateDoor").localPosition.y, 2);
        // Placing the player at the open gate moves them to z 60 within two frames, compared to
        // zero decimals.
        Player.position = new Vector3(41, 1.3f, 41);
        Engine.Step(2);
        Assert.Equal(60f, Player.position.z, 0);
        Assert.True(Find("FallBackNet").GetComponent<FallBack>().on);
        Assert.Equal("MATEL_SFX/15", Cue("WarpGate"));
    }

    [Fact]
    public void StrikingTheWallScrewHidesTheWallWhileItsMarksRunOutThenPutsTheScrewBackWhereItStood()
    {
        Play.Load(BossScene.Name);
        // The starting z is compared exactly, with no precision argument.
        Assert.Equal(-6f, Find("WallNeji").localPosition.z);
        Play.WalkTo(-25, -20);
        Play.WalkTo(-38, 40);
        Play.WalkTo(-40, 41);
        // The three walks lead up to the wall screw before the strike.
        Strike("w");
        Assert.Null(Find("InvisibleWall"));
        Assert.Equal(-11f, Find("WallNeji").localPosition.z, 1);
        Assert.Equal("markOn", Find("WallMark2").GetComponent<MeshRenderer>().material.name);
        // The mark switches material 90 frames after the strike, and the wall and screw are
        // restored 215 frames after that.
        Engine.Step(90);
        Assert.Equal("markOff", Find("WallMark2").GetComponent<MeshRenderer>().material.name);
        Engine.Step(215);
        Assert.NotNull(Find("InvisibleWall"));
        Assert.Equal(-6f, Find("WallNeji").localPosition.z, 1);
    }

    [Fact]
    public void TheBattleCameraFollowsThePlayersBearingAndTheKnockBackZonePushesAway()
    {
        Play.Load(BossScene.Name);
        Player.position = new Vector3(20, 1.3f, 0);
        Engine.Step();
        // With the player at x 20 on the z 0 line, the rig sits at (25, 10, 0): 5 further out
        // along the same bearing, at height 10.
        Assert.Equal(new Vector3(25, 10, 0), Find("BossBattleCameraRig").position);

        // The small z offset of 0.5 at x 40 is enough for the knock-back zone to push the player
        // past z 3 within 20 frames.
        Player.position = new Vector3(40, 1.3f, 0.5f);
        Engine.Step(20);
        Assert.Equal("MATEL_SFX/5", Player.GetComponent<CriAtomSource>().LastPlayed);
        Assert.True(Player.position.z > 3f, Player.position.ToString());
    }

    [Fact]
    public void TheHeartPhaseTakesTheCameraBurstsAndShowsTheClear()
    {
        Play.Load(BossScene.Name);
        var uise = Find("UISE").GetComponent<UISE>();
        // The scale is captured before any step so the comparison shows that the heart animates by
        // itself.
        var beat = Find("BossHeart").localScale;
        Engine.Step(10);
        Assert.NotEqual(beat, Find("BossHeart").localScale);
        Hit("BossHeart");
        Engine.Step();
        Assert.Equal(3000, Find("HeartCamera").GetComponent<CinemachineVirtualCamera>().Priority);
        Assert.Equal("Enemy_SFX/25", Cue("BossHeart"));
        Assert.Equal(4, uise.bossAisacInt);
        Engine.Step(255);
        Assert.Equal("Enemy_SFX/19", Cue("BossHeart"));
        Assert.NotNull(Find("HeartShellA").GetComponent<Rigidbody>());
        Assert.Null(Find("ClearText"));
        Engine.Step(255);
        Assert.NotNull(Find("ClearText"));

        // Reloading the scene resets it so the BreakHeart path is tested from a clean state.
        Play.Load(BossScene.Name);
        Hit("BreakHeart", false);
        Engine.Step(30);
        Assert.Equal(150f, Find("BreakHeart").localScale.y, 0);
        Assert.False(Player.GetComponent<CharaCont_Manager>().enabled);
        Engine.Step(230);
        Assert.Equal("Enemy_SFX/19", Cue("BreakHeart"));
        Assert.NotNull(Find("HeartPieceA").GetComponent<Rigidbody>());
        Engine.Step(250);
        Assert.NotNull(Find("ClearCanvas"));
    }

    [Fact]
    public void UiseSendsTheVolumePlaysMusicAndSoundsAndDrivesItsAisacs()
    {
        Play.Load(BossScene.Name);
        var uise = Find("UISE").GetComponent<UISE>();
        uise.BackGroundMusic(5);
        Assert.Equal("MATEL_MUSIC/5", uise.cas.LastPlayed);
        // The volume set on CriOperater reaches bus send level 0 only after a step, not at once.
        GameObject.Find("CRIWARE").GetComponent<CriOperater>().mainVolume = 0.3f;
        Engine.Step();
        Assert.Equal(0.3f, uise.cas.BusSendLevels[0]);
        Assert.Equal(0f, uise.cas.AisacControls["AisacControl_00"]);
        Play.Hold("escape", 1);
        // Pressing escape sets AisacControl_00 from 0 to 0.22 with no step in between.
        Assert.Equal(0.22f, uise.cas.AisacControls["AisacControl_00"]);
        float pipe = uise.cas.AisacControls["AisacControl_02"];
        // pipeAisac is cleared before the first button is pressed, and afterwards AisacControl_05
        // must rise above the value recorded just before.
        uise.pipeAisac = false;
        Engine.Command(GameObject.Find("FirstButton").GetComponent<Button>().onClick.Invoke);
        Assert.Equal("MATEL_SFX/0", uise.cas.LastPlayed);
        Engine.Step(10);
        Assert.True(uise.cas.AisacControls["AisacControl_05"] > pipe);
        Assert.True(uise.cas.AisacControls["AisacControl_04"] > 0f);
        Engine.Step(100);
        // Setting windAisacPassIn makes AisacControl_01 fall below the value read just before the
        // ten frames.
        uise.windAisacPassIn = true;
        float wind = uise.cas.AisacControls["AisacControl_01"];
        Engine.Step(10);
        Assert.True(uise.cas.AisacControls["AisacControl_01"] < wind);
        Play.Hold("escape", 1);
        Engine.Command(GameObject.Find("SecondButton").GetComponent<Button>().onClick.Invoke);
        Assert.Equal("MATEL_SFX/1", uise.cas.LastPlayed);
        // After the second button a different UISE instance is in place, so the cached uise no
        // longer refers to the live one.
        Assert.NotSame(uise, Find("UISE").GetComponent<UISE>());
    }
}
