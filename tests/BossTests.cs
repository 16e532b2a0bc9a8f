using Cinemachine;
using CriWare;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The final boss, its screws and walls, the screw gadgets, the heart phase and UISE.</summary>
public class BossTests
{
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static Transform Player => Find("Matel");
    static BossStan Boss => Find("FinalBoss").GetComponent<BossStan>();
    static float Life => (float)typeof(BossStan).GetField("life", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Boss);
    static string Cue(string name) => Find(name).GetComponent<CriAtomSource>().LastPlayed;
    static void Hit(string name, bool direct = true) => Find(name).GetComponent<LifeResource>().Attacked(direct);

    [Fact]
    public void ARaisedWallAtTheCheckerStunsTheBossUntilItsLastLifeBringsTheDefeat()
    {
        Play.Load(BossScene.Name);
        var uise = Find("UISE").GetComponent<UISE>();
        Player.position = Find("Neji0").position + new Vector3(0, 20, 0);
        Engine.Step(80);
        Assert.Equal(3f, Life);
        Assert.Equal("Enemy_SFX/29", Cue("FinalBoss"));
        Assert.True(Find("Razor0").GetComponent<Razor>().used && Find("Razor7").GetComponent<Razor>().used && Find("Razor1").GetComponent<Razor>().used);
        Assert.False(Find("Razor2").GetComponent<Razor>().used);
        Engine.Step(70);
        Assert.NotNull(Find("BossConfuse"));
        Engine.Step(80);
        Assert.Equal("Enemy_SFX/26", Cue("FinalBoss"));
        Assert.Equal(2, uise.bossAisacInt);

        Engine.Set(Boss, "life", 1f);
        Player.position = new Vector3(-60, 1.3f, -60);
        Find("Razor2").GetComponent<Razor>().nowTime = 5f;
        Find("Razor2").position = Find("CheckerPos").position;
        Engine.Step(160);
        Assert.Equal(0f, Life);
        Assert.Equal(5000, Find("NejiCamera").GetComponent<CinemachineVirtualCamera>().Priority);
        Assert.True(Find("FinalBoss").GetComponent<Outline>().enabled);
        Assert.True(Find("BossExplode0").GetComponent<BossExplode>().explosion);
        Assert.EndsWith("/28", Cue("BossConfuse"));
        Assert.Equal(3, uise.bossAisacInt);
        Engine.Step(30);
        Assert.True(System.Array.Exists(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("ExplosionLarge")));
        Engine.Step(200);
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
        Player.position = new Vector3(41, 1.3f, 41);
        Engine.Step(2);
        Assert.Equal(60f, Player.position.z, 0);
        Assert.True(Find("FallBackNet").GetComponent<FallBack>().on);
        Assert.Equal("MATEL_SFX/15", Cue("WarpGate"));
    }

    [Fact]
    public void StrikingTheWallScrewHidesTheWallWhileItsMarksRunOut()
    {
        Play.Load(BossScene.Name);
        Hit("WallNeji");
        Engine.Step(2);
        Assert.Null(Find("InvisibleWall"));
        Assert.Equal("markOn", Find("WallMark2").GetComponent<MeshRenderer>().material.name);
        Engine.Step(105);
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
        Assert.Equal(new Vector3(25, 10, 0), Find("BossBattleCameraRig").position);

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
        uise.UserInterfaceSE(2);
        Assert.Equal("MATEL_SFX/2", uise.cas.LastPlayed);
        GameObject.Find("CRIWARE").GetComponent<CriOperater>().mainVolume = 0.3f;
        Engine.Step();
        Assert.Equal(0.3f, uise.cas.BusSendLevels[0]);
        Assert.Equal(0f, uise.cas.AisacControls["AisacControl_00"]);
        Play.Hold("escape", 1);
        Assert.Equal(0.22f, uise.cas.AisacControls["AisacControl_00"]);
        float pipe = uise.cas.AisacControls["AisacControl_02"];
        uise.pipeAisac = false;
        Object.FindObjectOfType<PauseUI>().Resume();
        Engine.Step(10);
        Assert.True(uise.cas.AisacControls["AisacControl_05"] > pipe);
        Assert.True(uise.cas.AisacControls["AisacControl_04"] > 0f);
        Engine.Step(100);
        uise.windAisacPassIn = true;
        float wind = uise.cas.AisacControls["AisacControl_01"];
        Engine.Step(10);
        Assert.True(uise.cas.AisacControls["AisacControl_01"] < wind);
    }
}
