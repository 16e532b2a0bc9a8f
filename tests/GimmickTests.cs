using CriWare;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The stage gimmicks.</summary>
public class GimmickTests
{
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static Transform Player => Find("Matel");
    static void At(float x, float z = 0) => Player.position = new Vector3(x, 1.3f, z);

    // The camera ray marks what it looks at on every other frame, so a click may need a second try.
    static void Click(System.Func<bool> done)
    {
        for (int i = 0; i < 3 && !done(); i++)
        {
            Play.Hold("mouse 0", 1);
            if (!done()) Engine.Step(2);
        }
    }

    [Fact]
    public void AHitBreaksTheFloorBouncesThePlayerAndTheBrokenPiecesGo()
    {
        Play.Load(GimmicksScene.Name);
        At(17);
        Engine.Step();
        Find("BreakFloor").GetComponent<LifeResource>().Attacked(false);
        Engine.Step(5);
        Assert.Null(Find("BreakFloor"));
        Assert.NotNull(Find("BreakFloorReward"));
        Assert.Equal("MATEL_SFX/13", Player.GetComponent<CriAtomSource>().LastPlayed);
        Assert.True(Player.position.y > 1.8f);
        Assert.Equal(2, Object.FindObjectsOfType<LifeOrb>().Length);
        Assert.False(Find("FloorPiece0").GetComponent<Rigidbody>().isKinematic);
        Engine.Step(110);
        Assert.Null(Find("FloorPiece0"));

        Find("Breakable").GetComponent<Breakable>().HipAttackBreak();
        Engine.Step();
        Assert.Null(Find("Breakable"));
        var pieces = Find("BrokenPieces").GetComponent<BrokenPieces>();
        Assert.True(Find("Piece0").localScale.x < 1f);
        pieces.DeleatPices();
        Engine.Step(10);
        Assert.Null(Find("BrokenPieces"));
    }

    [Fact]
    public void TheMovingPartsTurnOrbitSpinSwingScrollAndRoll()
    {
        Play.Load(GimmicksScene.Name);
        var gear = Find("Gear");
        Assert.Equal("Enemy_SFX/23", gear.GetComponent<CriAtomSource>().LastPlayed);
        Engine.Step(50);
        Assert.NotEqual(0f, gear.localEulerAngles.z, 0);
        Assert.Equal(43f, Find("Orbiter").position.x, 0);
        Assert.Equal(2f * 52, Find("Spinner").eulerAngles.y, 0);
        Assert.True(Find("SwingBlock").position.z > 11f);
        Assert.True(Find("Conveyor").GetComponent<Renderer>().material.mainTextureOffset.y < 0f);
        Assert.Equal(13f * 10f, Find("Conveyor").GetComponent<Renderer>().material.mainTextureScale.y, 1);

        Engine.Step(120);
        var ball = Find("RollingBall(Clone)");
        Assert.NotNull(ball);
        Engine.Step(250);
        Assert.True(ball.GetChild(0).position.x > 68f);
        Engine.Step(300);
        Assert.True(ball == null);

        At(70);
        Engine.Step(20);
        Assert.True(Player.position.x > 70.8f);
    }

    [Fact]
    public void AnIcePlateIsMadeUnderThePlayerTurnsLayerAndShrinksAway()
    {
        Play.Load(GimmicksScene.Name);
        Object.FindObjectOfType<IcePlateMake>().MakePlate();
        var plate = Find("IcePlate(Clone)");
        Assert.Equal(1.3f - 1.75f, plate.position.y, 2);
        Engine.Step(15);
        Assert.Equal(6, plate.gameObject.layer);
        Engine.Step(150);
        Assert.True(plate.localScale.x < 150f);
        Engine.Step(200);
        Assert.Null(Find("IcePlate(Clone)"));
    }

    [Fact]
    public void WaterAndBuoyancyLiftTheirFormsWindBlowsCottonAndTheOverlayShowsUnderwater()
    {
        Play.Load(GimmicksScene.Name);
        Engine.Step(30);
        Assert.True(Find("RubberFloat").position.y > 1.5f);
        Assert.True(Find("IceFloat").GetComponent<Rigidbody>().velocity.y > 0f || Find("IceFloat").position.y > 1f);
        Assert.True(Find("CottonBall").position.z > 20.5f);
        Find("Main Camera").GetComponent<Cinemachine.CinemachineBrain>().enabled = false;
        Find("Main Camera").position = new Vector3(90, 1, 20);
        Engine.Step(2);
        Assert.NotNull(Find("WaterOverlay"));
        Find("Main Camera").position = new Vector3(0, 10, 0);
        Engine.Step(2);
        Assert.Null(Find("WaterOverlay"));
    }

    [Fact]
    public void ADirectHitSinksTheSprinklerUntilItsWaterComesBack()
    {
        Play.Load(GimmicksScene.Name);
        Find("Sprinkler").GetComponent<LifeResource>().Attacked(true);
        Engine.Step(15);
        Assert.Null(Find("SprinklerWater"));
        Assert.Equal(-0.4f, Find("Sprinkler").position.y, 2);
        Engine.Step(200);
        Assert.NotNull(Find("SprinklerWater"));
        Assert.Equal(0.5f, Find("Sprinkler").position.y, 2);
    }

    [Fact]
    public void TheNetBoxSetsItsCargosMassByTheFormInside()
    {
        Play.Load(GimmicksScene.Name);
        var cargo = Find("NetCargo").GetComponent<Rigidbody>();
        At(120);
        Engine.Step(2);
        Assert.Equal(1f, cargo.mass);
        Player.tag = "RUBBER";
        Engine.Step(2);
        Assert.Equal(10000f, cargo.mass);
        Assert.True(Find("NetBox").GetComponent<NetBox>().inMatel);
        Assert.True(Find("NetBox").GetComponent<NetBox>().canJump);
    }

    [Fact]
    public void SwitchesAndPartsShowTheirObjectsBreakTheWallAndAreCarriedInHand()
    {
        Play.Load(GimmicksScene.Name);
        At(128.5f);
        Play.Hold("d", 10);
        Assert.NotNull(Find("SwichReward"));

        At(140);
        Engine.Step(2);
        Assert.NotNull(Find("BreakWall"));
        At(145);
        Engine.Step(3);
        Assert.Equal("×1", Find("PartsText").GetComponent<Text>().text);
        Assert.Null(Find("BoltPart"));
        Assert.Null(Find("BreakWall"));

        At(160);
        Engine.Step(2);
        var item = Find("HandItem");
        Assert.Equal(Player, item.parent);
        Assert.True(Vector3.Distance(Find("Hand").position, item.position) < 0.01f);
        Assert.True(item.GetComponent<GimmickItem_Manager2>().isHandObj);
    }

    [Fact]
    public void TheHeartInAPipeIsHeldMovesBetweenPipesAndIsShotOut()
    {
        Play.Load(GimmicksScene.Name);
        Player.tag = "GLASS";
        At(170);
        Engine.Step(2);
        var heart = Find("MochiHeart");
        heart.position = Find("PipeRing0").position;
        Engine.Step(2);
        var pipes = Find("PipeMaster").GetComponent<PipeMaster>();
        Assert.Equal(500, Find("PipeCamera").GetComponent<Cinemachine.CinemachineVirtualCamera>().Priority);
        Assert.False(Player.GetComponent<CharaCont_Manager>().enabled);
        Play.Hold("d", 1);
        Assert.Equal(3, pipes.nowNum);
        Assert.Equal(Find("PipeRing3").position.x, heart.position.x, 2);
        Engine.Step(60);
        Play.Hold("space", 1);
        Assert.True(Player.GetComponent<CharaCont_Manager>().enabled);
        Assert.Equal("MATEL_SFX/20", heart.GetComponent<CriAtomSource>().LastPlayed);
    }

    [Fact]
    public void TheBrokenHeartRidesTheAreaPipeAndComesOutWhereTheRespawnMoves()
    {
        Play.Load(GimmicksScene.Name);
        Player.tag = "GLASS";
        Engine.Step();
        Player.GetComponent<CharaCont_Manager>().GlassSkill();
        Engine.Step();
        var heart = Find("MochiHeart");
        heart.position = Find("AreaPipe").position;
        Engine.Step(2);
        Assert.Equal(700, Find("AreaPipeCamera").GetComponent<Cinemachine.CinemachineVirtualCamera>().Priority);
        Assert.Equal("MATEL_SFX/24", heart.GetComponent<CriAtomSource>().LastPlayed);
        Engine.Step(760);
        Assert.Equal(-100, Find("AreaPipeCamera").GetComponent<Cinemachine.CinemachineVirtualCamera>().Priority);
        Assert.NotNull(Find("AreaReverb"));
        Assert.Equal(180f, Find("FallBackNet").position.y);
        Assert.True(Find("FallBackNet").GetComponent<FallBack>().target.x > 200f);
        Engine.Step(60);
        Assert.Equal("MATEL_MUSIC/5", Find("UISE").GetComponent<CriAtomSource>().LastPlayed);
    }

    [Fact]
    public void BagsFeedTheIncineratorWhichThenGivesTheMineCartToRideAlongTheTrack()
    {
        Play.Load(GimmicksScene.Name);
        Player.position = new Vector3(220, 1.3f, -2.45f);
        Engine.Step(3);
        Assert.Equal("ゴミ袋があと2個必要だ", Find("GimmickText").GetComponent<Text>().text);
        foreach (var bag in Object.FindObjectsOfType<Rigidbody>())
            if (bag.name == "GarbageBag") bag.transform.position = new Vector3(220, 8, 0);
        Engine.Step(40);
        Assert.Equal(0, Find("Incinerator").GetComponent<Incinerator>().collectItem);
        Click(() => Find("torokko(Clone)") != null);
        var cart = Find("torokko(Clone)");
        Assert.NotNull(cart);

        Player.position = new Vector3(220, 1.3f, 2.5f);
        Engine.Step(3);
        Click(() => cart.GetComponent<Minecart>().isRide);
        Assert.True(cart.GetComponent<Minecart>().isRide);
        float x = Player.position.x;
        Engine.Step(100);
        Assert.True(Player.position.x > x + 5f);
        Engine.Step(150);
        Assert.False(cart.GetComponent<Minecart>().isRide);
        Engine.Step(200);
        Assert.Null(Find("torokko(Clone)"));
    }

    [Fact]
    public void WarpsTeleportAFormPlayer()
    {
        Play.Load(GimmicksScene.Name);
        At(240);
        Engine.Step(2);
        Assert.Equal(20f, Player.position.z, 1);

        At(246);
        Play.Hold("d", 30);
        Assert.True(Player.localScale.x < 1f);
        Engine.Step(150);
        Assert.True(Vector3.Distance(new Vector3(250, 1.3f, 20), Player.position) < 0.01f, Player.position.ToString());
        Assert.Equal(1f, Player.localScale.x, 2);
    }

    [Fact]
    public void TheLevelToolsBuildAndClearTheMapFlipAMeshAndSetTheFog()
    {
        Play.Load(GimmicksScene.Name);
        var map = Find("MapGenerator").GetComponent<MapGenerator>();
        map.DebugGenerate();
        var root = Find("MapRoot");
        Assert.Equal(5, root.childCount);
        Assert.Contains(root.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("Block_collider"));
        map.DebugDelete();
        Assert.Equal(0, root.childCount);

        Find("FlipMesh").GetComponent<MeshFlip>().FlipMeshContext();
        Assert.Equal(new[] { 2, 1, 0 }, Find("FlipMesh").GetComponent<MeshFilter>().mesh.triangles);

        Engine.Step();
        Assert.True(RenderSettings.fog);
        At(100);
        Engine.Step();
        Assert.Equal((100f - 50f) * 0.001f, RenderSettings.fogDensity, 3);
    }
}
