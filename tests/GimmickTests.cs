/*
 * Loads the gimmicks scene and checks each stage device by placing or walking the player to it,
 * then reading objects, cues, transforms and physics. The player is the object named Matel. At
 * teleports it along x at height 1.3, while Walk and WalkTo hold keys so triggers fire from real
 * movement. Glass switches to the GLASS form for the tests that need it, and HipDrop is the shared
 * action for breaking and pipe entrances. Destroyed objects come back as null from Find, which the
 * Assert.Null checks use.
 */
using System.Linq;
using CriWare;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The stage gimmicks.</summary>
public class GimmickTests
{
    /// <summary>
    /// The null-conditional makes Find return null, instead of throwing, once an object has been
    /// destroyed.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static Transform Player => Find("Matel");
    static void At(float x, float z = 0) => Player.position = new Vector3(x, 1.3f, z);

    // Holds a key until the player is there.
    static void Walk(string key, System.Func<bool> there)
    {
        Engine.Hold(key);
        // The cap of 2000 steps stops a blocked path from hanging the test. The step after release
        // runs one frame with the key up before the caller asserts.
        for (int i = 0; i < 2000 && !there(); i++) Engine.Step();
        Engine.Release(key);
        Engine.Step();
    }

    // Along the free lane at z = -5 to x, then across to z.
    static void WalkTo(float x, float z)
    {
        // For example, WalkTo(27, -2) goes down past z = -4.9, right past x = 27, then up until z
        // is just above -2.1.
        Walk("s", () => Player.position.z < -4.9f);
        Walk("d", () => Player.position.x > x);
        Walk("w", () => Player.position.z > z - 0.1f);
    }

    static void Glass()
    {
        // Eight steps let the scene start, then a negative scroll moves the starting METAL form
        // back one to GLASS.
        Engine.Step(8);
        Play.Axis("Mouse ScrollWheel", -0.2f, 1);
    }

    [Fact]
    public void AHitBreaksTheFloorBouncesThePlayerAndTheBrokenPiecesGo()
    {
        Play.Load(GimmicksScene.Name);
        At(17);
        Engine.Step();
        // Within five steps of the hit the floor is gone and its reward shown, MATEL_SFX/13 plays,
        // and the player is thrown from 1.3 to above 1.8. Two LifeOrb objects exist and
        // FloorPiece0 is non-kinematic, and that piece is gone 110 steps later.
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

        var pieces = Find("BrokenPieces").GetComponent<BrokenPieces>();
        // Piece0 has already shrunk below scale 1. DeleatPices removes the whole BrokenPieces
        // group within ten steps.
        Assert.True(Find("Piece0").localScale.x < 1f);
        pieces.DeleatPices();
        Engine.Step(10);
        Assert.Null(Find("BrokenPieces"));
    }

    [Fact]
    public void AMetalHipDropBreaksTheBreakable()
    {
        Play.Load(GimmicksScene.Name);
        WalkTo(27, -2);
        Assert.NotNull(Find("Breakable"));
        // The walk stops over the breakable, and a hip drop in the default METAL form destroys it
        // at once.
        Play.HipDrop();
        Assert.Null(Find("Breakable"));
    }

    [Fact]
    public void TheMovingPartsTurnOrbitSpinSwingScrollAndRoll()
    {
        Play.Load(GimmicksScene.Name);
        var gear = Find("Gear");
        // Both gears have started their cue on load, before any step.
        Assert.Equal("Enemy_SFX/23", gear.GetComponent<CriAtomSource>().LastPlayed);
        // The gear whose audio field is empty plays on its own source and turns too.
        Assert.Equal("Enemy_SFX/23", Find("BareGear").GetComponent<CriAtomSource>().LastPlayed);
        Engine.Step(50);
        Assert.NotEqual(0f, gear.localEulerAngles.z, 0);
        Assert.NotEqual(0f, Find("BareGear").localEulerAngles.z, 0);
        // After 50 steps the orbiter is at x = 43 and the spinner at 2 × 52 = 104 degrees. The
        // swing block is past z = 11, and the conveyor texture scrolls negative on y with a y
        // scale of 13 × 10 = 130.
        Assert.Equal(43f, Find("Orbiter").position.x, 0);
        Assert.Equal(2f * 52, Find("Spinner").eulerAngles.y, 0);
        Assert.True(Find("SwingBlock").position.z > 11f);
        Assert.True(Find("Conveyor").GetComponent<Renderer>().material.mainTextureOffset.y < 0f);
        Assert.Equal(13f * 10f, Find("Conveyor").GetComponent<Renderer>().material.mainTextureScale.y, 1);

        // By step 170 a RollingBall clone exists and its first child later passes x = 68. Within
        // 300 more steps the clone is destroyed, which the Unity null comparison detects.
        Engine.Step(120);
        var ball = Find("RollingBall(Clone)");
        Assert.NotNull(ball);
        Engine.Step(250);
        Assert.True(ball.GetChild(0).position.x > 68f);
        Engine.Step(300);
        Assert.True(ball == null);

        // Placed at x = 70 the player is carried past 70.8 in 20 steps with no key held.
        At(70);
        Engine.Step(20);
        Assert.True(Player.position.x > 70.8f);
    }

    [Fact]
    public void AnIcePlateIsMadeUnderThePlayerTurnsLayerAndShrinksAway()
    {
        Play.Load(GimmicksScene.Name);
        // The plate is made 1.75 below the player's height, so 1.3 - 1.75 = -0.45. After 15 steps
        // it is on layer 6, and later it shrinks below 150 on x and is destroyed.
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
    public void WindBlowsCotton()
    {
        Play.Load(GimmicksScene.Name);
        Engine.Step(30);
        // No input is given, so wind alone carries the cotton ball past z = 20.5 in 30 steps.
        Assert.True(Find("CottonBall").position.z > 20.5f);
    }

    [Fact]
    public void ADirectHitSinksTheSprinklerUntilItsWaterComesBack()
    {
        Play.Load(GimmicksScene.Name);
        // After a direct hit the water is gone and the sprinkler sits at y = -0.4 within 15 steps.
        // After 200 more steps the water is back and the sprinkler is at 0.5.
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
        // With the player inside the box at x = 120, the cargo keeps mass 1 in METAL. Changing the
        // tag to RUBBER raises it to 10000 within two steps, and the box reports the player inside
        // and jumping allowed.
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
        // Walking right from 128.5 presses the switch, which shows SwichReward. At x = 145 the
        // part is counted as ×1, and within those three steps the part and the wall at 140 are
        // both gone.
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
        // At x = 160 the item is reparented under the player and placed within 0.01 of the Hand
        // object.
        var item = Find("HandItem");
        Assert.Equal(Player, item.parent);
        Assert.True(Vector3.Distance(Find("Hand").position, item.position) < 0.01f);
        Assert.True(item.GetComponent<GimmickItem_Manager2>().isHandObj);
    }

    [Fact]
    public void TheBrokenHeartFallsIntoARingSwitchesPipesAndIsThrownOut()
    {
        Play.Load(GimmicksScene.Name);
        // This ring needs the GLASS form. The hip drop raises the pipe camera from priority 0 to
        // 500 and puts the heart at z = -5, and one press of d moves it to x = 185. Space after 60
        // steps throws it above y = 5, restores priority 0 and plays MATEL_SFX/20.
        Glass();
        WalkTo(180, -5);
        var camera = Find("PipeCamera").GetComponent<Cinemachine.CinemachineVirtualCamera>();
        Assert.Equal(0, camera.Priority);
        Play.HipDrop();
        Assert.Equal(500, camera.Priority);
        var heart = Find("MochiHeart");
        Assert.Equal(-5f, heart.position.z, 2);
        Play.Hold("d", 1);
        Assert.Equal(185f, heart.position.x, 2);
        Engine.Step(60);
        Play.Hold("space", 1);
        Engine.Step(10);
        Assert.True(heart.position.y > 5f);
        Assert.Equal(0, camera.Priority);
        Assert.Equal("MATEL_SFX/20", heart.GetComponent<CriAtomSource>().LastPlayed);
    }

    [Fact]
    public void TheBrokenHeartRidesTheAreaPipeAndEndsWithTheBodyAtTheExit()
    {
        Play.Load(GimmicksScene.Name);
        Glass();
        WalkTo(200, 30);
        Play.HipDrop();
        var camera = Find("AreaPipeCamera").GetComponent<Cinemachine.CinemachineVirtualCamera>();
        Assert.Equal(700, camera.Priority);
        var heart = Find("MochiHeart");
        Assert.Equal("MATEL_SFX/24", heart.GetComponent<CriAtomSource>().LastPlayed);
        // Steps up to 800 times while the camera stays at priority 700, its level during the ride.
        // Then the player, the net's target and the heart are all at the exit (220, 2.5, 30), and
        // the net sits at y = 180.
        for (int i = 0; i < 800 && camera.Priority == 700; i++) Engine.Step();
        var exit = new Vector3(220, 2.5f, 30);
        Assert.True(Vector3.Distance(exit, Player.position) < 0.01f);
        Assert.True(Vector3.Distance(exit, Find("FallBackNet").GetComponent<FallBack>().target) < 0.01f);
        Assert.True(Vector3.Distance(exit, heart.position) < 0.5f);
        Assert.NotNull(Find("AreaReverb"));
        Assert.Equal(180f, Find("FallBackNet").position.y);
        Engine.Step(60);
        // After 60 more steps the UISE source has played MATEL_MUSIC/5.
        Assert.Equal("MATEL_MUSIC/5", Find("UISE").GetComponent<CriAtomSource>().LastPlayed);
    }

    [Fact]
    public void BagsHitIntoTheIncineratorGiveTheMineCartToRideAlongTheTrack()
    {
        Play.Load(GimmicksScene.Name);
        WalkTo(210, 0);
        Play.HipDrop();
        // Thirty steps after the hip drop the bags are gone. The three walks then bring the player
        // to where the message shows, and a left click spawns the torokko clone.
        Engine.Step(30);
        // The oven asks for one bag; the second one in leaves the cart usable.
        Assert.Null(Find("GarbageBag"));
        Walk("s", () => Player.position.z < -3f);
        Walk("d", () => Player.position.x > 220f);
        Walk("w", () => Player.position.z > -2.5f);
        Assert.Equal("トロッコが使えるようになった", Find("GimmickText").GetComponent<Text>().text);
        Play.Hold("mouse 0", 1);
        var cart = Find("torokko(Clone)");
        Assert.NotNull(cart);

        // These walks end beside the cart, where the prompt changes. A left click mounts it, and
        // the ride carries the player more than 5 along x in 100 steps. It dismounts within 150
        // more, and the clone is removed 200 steps after that.
        Walk("d", () => Player.position.x > 223f);
        Walk("w", () => Player.position.z > 2.5f);
        Walk("a", () => Player.position.x < 220.5f);
        Assert.Equal("左クリックでトロッコに乗る", Find("GimmickText").GetComponent<Text>().text);
        Play.Hold("mouse 0", 1);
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
        // At x = 240 the first warp moves the player to z = 20 within two steps.
        At(240);
        Engine.Step(2);
        Assert.Equal(20f, Player.position.z, 1);

        At(246);
        // During the second warp the player shrinks below scale 1. Within 150 steps it sits at
        // (250, 1.3, 20) with scale 1 again; the position string is the failure message.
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
        // DebugGenerate fills MapRoot with six children. Each block collider's name holds its
        // start and end grid cells, and DebugDelete leaves the root empty.
        map.DebugGenerate();
        var root = Find("MapRoot");
        Assert.Equal(6, root.childCount);
        // The four end markers in the third column make two pillars, with nothing across the gap.
        Assert.Equal(new[] { "Block_collider[2, 0, 0] - [2, 1, 0]", "Block_collider[2, 2, 0] - [2, 3, 0]" },
            root.GetComponentsInChildren<Transform>().Select(t => t.name).Where(n => n.StartsWith("Block_collider")));
        map.DebugDelete();
        Assert.Equal(0, root.childCount);

        // After the flip the mesh's triangle indices read 2, 1, 0.
        Find("FlipMesh").GetComponent<MeshFlip>().FlipMeshContext();
        Assert.Equal(new[] { 2, 1, 0 }, Find("FlipMesh").GetComponent<MeshFilter>().mesh.triangles);

        Engine.Step();
        // Fog is on after one step. At x = 100 the density is (100 - 50) × 0.001 = 0.05.
        Assert.True(RenderSettings.fog);
        At(100);
        Engine.Step();
        Assert.Equal((100f - 50f) * 0.001f, RenderSettings.fogDensity, 3);
    }
}
