/*
 * Builds the gimmick test stage by laying one ground slab, building the player rig, then placing
 * each gimmick group at growing x positions and wiring its serialized fields through PlayerRig.Add
 * and Engine.Set. The rig must be built first, because later steps look up objects it creates by
 * name ("MochiHeart", "CRIWARE", "Main Camera", "DropEffect") and take its CharaCont_Manager and
 * hip-drop events. The static player and heart fields hold that rig for the rest of Build. The
 * fields are rewritten each time Build runs.
 */
using Cinemachine;
using CriWare;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage gimmicks along the x axis with the player rig: breakables, moving parts, water and
/// wind, switches and parts, the pipes, the incinerator and mine cart, warps, and the level tools.
/// </summary>
public static class GimmicksScene
{
    public const string Name = "Gimmicks";

    /// <summary>
    /// Set at the start of Build and read by every later gimmick step; a second call to Build
    /// replaces them with the new rig.
    /// </summary>
    static GameObject player, heart;

    static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = false) => PlayerRig.Box(name, at, size, trigger);

    /// <summary>
    /// Makes a tagged body with unit scale through Prototype.Body; the tag is what separates the
    /// cotton ball from the untagged cargo and bags.
    /// </summary>
    static GameObject Ball(string name, string tag, Vector3 at)
    {
        var go = Prototype.Body(name, at, tag, Vector3.one);
        return go;
    }

    static Material Mat(string name) => new Material { name = name };

    public static void Build()
    {
        // The slab is centred at x 150 and 400 wide, so it spans x −50 to 350 and z −50 to 50,
        // with its top face at y 0; every gimmick below sits inside it.
        PlayerRig.Ground("Ground", new Vector3(150, -0.5f, 0), new Vector3(400, 1, 100));
        // A start height of 1.3 is half the CharacterController height of 2.6 set in
        // PlayerRig.Build, so the controller's base rests on the slab's top at y 0.
        player = PlayerRig.Build(new Vector3(0, 1.3f, 0));
        // The heart is found by its child name, so it must match the name Common gives it or this
        // line throws.
        heart = player.transform.Find("MochiHeart").gameObject;
        // These two lookups only succeed because PlayerRig.Build has just made an active "CRIWARE"
        // object and a PauseUI; GameObject.Find skips inactive objects.
        var sound = GameObject.Find("CRIWARE");
        var pause = Object.FindObjectOfType<PauseUI>();
        var camera = GameObject.Find("Main Camera");
        var uiseObj = PlayerRig.Obj("UISE");
        var uise = PlayerRig.Add<UISE>(uiseObj, ("soundManager", sound), ("cas", uiseObj.AddComponent<CriAtomSource>()), ("pui", pause));
        // The cues follow ButtonSounds' button order: FirstButton plays cue 0, SecondButton plays
        // cue 1, and the three settings tab buttons all play cue 2.
        PlayerRig.ButtonSounds(uise, pause, 0, 1, 2, 2, 2);
        // One Text is shared by the Minecart and the Incinerator below, so both write to the same
        // label.
        var label = PlayerRig.Obj("GimmickText").AddComponent<Text>();

        // Breakables.
        var floor = PlayerRig.Ground("BreakFloor", new Vector3(20, 0.25f, 0), new Vector3(4, 0.5f, 4));
        floor.AddComponent<LifeResource>().HP = 99;
        PlayerRig.Add<LifeOrbGenerator>(floor, ("orbObj", EnemiesScene.OrbPrefab()), ("pow", 300f), ("highLow", new Vector2(0.8f, 1.2f)),
            ("oagn", new[] { new LifeOrbGenerator.OrbAndGeneratNum { count = 2, size = 0.3f, score = 1 } }));
        // With i − 0.5 the two pieces sit at local x −0.5 and 0.5. Their positions are scaled by
        // the floor's 4 × 0.5 × 4 box scale, because they are its children.
        for (int i = 0; i < 2; i++) PlayerRig.Obj("FloorPiece" + i, floor.transform, new Vector3(i - 0.5f, 0, 0)).AddComponent<Rigidbody>().isKinematic = true;
        // The reward is created inactive at (20, 1, 5) and handed to BreakFloor.
        PlayerRig.Add<BreakFloor>(floor, ("appearObj", PlayerRig.Obj("BreakFloorReward", null, new Vector3(20, 1, 5), false)), ("player", player));
        var breakable = PlayerRig.Obj("Breakable", null, new Vector3(30, 0.5f, 0));
        breakable.AddComponent<MeshCollider>();
        var breaks = PlayerRig.Add<Breakable>(breakable, ("parts", PlayerRig.Obj("BreakableParts", breakable.transform)));
        // The METAL hip-drop event breaks it, as the scene's inspector wires it.
        player.GetComponent<CharaCont_Manager>().attacks[0].action.AddListener(breaks.HipAttackBreak);
        var pieces = PlayerRig.Obj("BrokenPieces", null, new Vector3(35, 0.5f, 0));
        PlayerRig.Add<BrokenPieces>(pieces, ("Piceses", new[] { PlayerRig.Obj("Piece0", pieces.transform), PlayerRig.Obj("Piece1", pieces.transform) }), ("a", 0.001f));

        // Moving parts.
        var gear = PlayerRig.Obj("Gear", null, new Vector3(40, 2, 10));
        // This gear is given its own CriAtomSource through the audio field, unlike the bare gear
        // below.
        PlayerRig.Add<GearMove>(gear, ("audio", gear.AddComponent<CriAtomSource>()));
        // A second gear whose audio field is left empty in the inspector; its own source plays.
        var bareGear = PlayerRig.Obj("BareGear", null, new Vector3(40, 2, 14));
        bareGear.AddComponent<CriAtomSource>();
        bareGear.AddComponent<GearMove>();
        // The centre lies 2 units in −x from the orbiter's start, so the orbit radius is 2.
        PlayerRig.Add<RotateGImikku>(PlayerRig.Obj("Orbiter", null, new Vector3(47, 1, 10)), ("center", new Vector3(45, 1, 10)), ("period", 2f));
        PlayerRig.Add<csRotate>(PlayerRig.Obj("Spinner", null, new Vector3(50, 1, 10)), ("YRotateSpeed", 2f));
        var swing = Box("SwingBlock", new Vector3(55, 3, 10), new Vector3(2, 0.5f, 2));
        // The Rigidbody is not kinematic but has gravity off, so the block does not fall off its
        // place before MoveBlock acts; dis offsets it 3 units along z.
        swing.AddComponent<Rigidbody>().useGravity = false;
        PlayerRig.Add<MoveBlock>(swing, ("dis", new Vector3(0, 0, 3)));
        var belt = Box("Conveyor", new Vector3(60, 0.1f, 10), new Vector3(2, 0.2f, 10));
        // The renderer is added before LockMatMove, so it already exists when that component is
        // attached.
        belt.AddComponent<MeshRenderer>();
        belt.AddComponent<LockMatMove>();
        var route = new Transform[9];
        // Nine route points run from x 65 to 73 in unit steps at y 1, z 20; the first coincides
        // with BallStart below.
        for (int i = 0; i < 9; i++) route[i] = PlayerRig.Obj("BallRoute" + i, null, new Vector3(65 + i, 1, 20)).transform;
        var rollBall = PlayerRig.Obj("RollingBall");
        PlayerRig.Add<BallMove>(rollBall, ("ball", PlayerRig.Obj("RollingBallBody", rollBall.transform)), ("routes", route));
        // The ball becomes a prefab asset only after its BallMove route is wired, so that wiring
        // is part of the template given to BallSpawn.
        StandIn.Engine.Prefab(rollBall);
        PlayerRig.Add<BallSpawn>(PlayerRig.Obj("BallSpawner", null, new Vector3(65, 1, 20)), ("ball", rollBall), ("ballPos", PlayerRig.Obj("BallStart", null, new Vector3(65, 1, 20))),
            ("interval", 4f), ("player", player));
        var plate = PlayerRig.Obj("IcePlate");
        PlayerRig.Add<IcePlateDel>(plate, ("time", 2f));
        // The plate is wired with its IcePlateDel time before it becomes the prefab that
        // IcePlateMake receives.
        PlayerRig.Add<IcePlateMake>(PlayerRig.Obj("IcePlateMaker"), ("plate", StandIn.Engine.Prefab(plate)), ("player", player));
        // A trigger box whose addForce pushes along +x with strength 3.
        PlayerRig.Add<BeltA>(Box("Belt", new Vector3(70, 0.5f, 0), new Vector3(4, 1, 4), true), ("addForce", new Vector3(3, 0, 0)));

        // Water and wind; the pools, which lift bodies by their Rigidbody, stand in RigidbodyStage.
        PlayerRig.Add<WindZone>(Box("Wind", new Vector3(100, 1, 20), new Vector3(4, 2, 4), true), ("Force_Wind", new Vector3(0, 0, 40)));
        // The cotton ball is placed at the wind box's own centre, so it starts inside the trigger.
        Ball("CottonBall", "Cotton", new Vector3(100, 0.5f, 20));
        var sprinkler = PlayerRig.Ground("Sprinkler", new Vector3(110, 0.5f, 0), Vector3.one);
        sprinkler.AddComponent<LifeResource>().HP = 99;
        PlayerRig.Add<Sprinkler>(sprinkler, ("openPosY", 0.5f), ("closePosY", -0.4f), ("water", PlayerRig.Obj("SprinklerWater", sprinkler.transform, Vector3.up)),
            ("middleObj", PlayerRig.Obj("SprinklerHead", sprinkler.transform)), ("rotSpeed", 90f), ("closeTime", 2f));
        var carried = Ball("NetCargo", "Untagged", new Vector3(120, 0.5f, 6));
        // The mask is 1 << 8 = 256, the ground layer only.
        PlayerRig.Add<NetBox>(Box("NetBox", new Vector3(120, 1, 0), new Vector3(4, 2, 4), true), ("parenta", carried), ("mask", (LayerMask)(1 << PlayerRig.GroundLayer)));

        // Switches and parts: the player carries the collector scripts.
        PlayerRig.Add<Swich>(Box("Swich", new Vector3(130, 0.5f, 0), Vector3.one), ("Obj", PlayerRig.Obj("SwichReward", null, new Vector3(130, 2, 3), false)));
        // The tag "Switch", rather than any component, marks this trigger; the Switch_Manager
        // added to the player is the collector for it.
        Box("PartsSwitch", new Vector3(140, 1, 0), Vector3.one, true).tag = "Switch";
        var bolt = Box("BoltPart", new Vector3(145, 1, 0), Vector3.one, true);
        // The bolt is both tagged "Bolt" and handed to GimmickItem_Manager as its Item.
        bolt.tag = "Bolt";
        var wall = Box("BreakWall", new Vector3(150, 2, 10), new Vector3(4, 4, 1));
        player.AddComponent<Switch_Manager>();
        // Item_Manager goes on the player itself, with the wall it acts on and the two bonus
        // values 3 and 10.
        PlayerRig.Add<Item_Manager>(player, ("BreakWall", wall), ("Bonus", new[] { 3, 10 }));
        PlayerRig.Add<GimmickItem_Manager>(player, ("Item_Image", PlayerRig.Obj("PartsImage")), ("PartsNum_Text", PlayerRig.Obj("PartsText").AddComponent<Text>()), ("Item", bolt));
        // The hand point is a child of the player offset by (0.8, 0, 0.5), so the carried item
        // follows the player.
        PlayerRig.Add<GimmickItem_Manager2>(Box("HandItem", new Vector3(160, 1, 0), Vector3.one, true), ("Player", player),
            ("PlayerHand", PlayerRig.Obj("Hand", player.transform, new Vector3(0.8f, 0, 0.5f))), ("OnHandPoint", Vector3.zero), ("SmallScale", new Vector3(0.3f, 0.3f, 0.3f)));

        // Pipes: four rings around the pipe master and the area pipe further on, openings low on the
        // ground that only the broken GLASS heart falls into.
        var pipeCamera = PlayerRig.Obj("PipeCamera").AddComponent<CinemachineVirtualCamera>();
        // Priority 0 is below the rig's FreeLook cameras (1 and 10), so the brain keeps a player
        // camera live until this one's priority is raised.
        pipeCamera.Priority = 0;
        var cameraParent = PlayerRig.Obj("PipeCameraParent", null, new Vector3(180, 0, 0));
        pipeCamera.transform.SetParent(cameraParent.transform, false);
        var points = new GameObject[4];
        var master = PlayerRig.Obj("PipeMaster", null, new Vector3(180, 0, 0));
        // The PipeMaster is created before the rings, because each IntoPipe needs it as pm.
        var pipes = PlayerRig.Add<PipeMaster>(master, ("pipeCamera", pipeCamera), ("pipeCameraParent", cameraParent), ("ccm", player.GetComponent<CharaCont_Manager>()),
            ("mochiHeart", heart), ("fallEf", player.transform.Find("DropEffect").gameObject));
        for (int i = 0; i < 4; i++)
        {
            // With the angle at i × 90°, the rings land at (180, 5), (185, 0), (180, −5) and (175,
            // 0) in x and z: a radius of 5 around the master at x 180.
            var at = new Vector3(180 + 5 * Mathf.Sin(i * Mathf.PI / 2), 0.3f, 5 * Mathf.Cos(i * Mathf.PI / 2));
            points[i] = Box("PipeRing" + i, at, new Vector3(1.5f, 0.6f, 1.5f), true);
            // pipeNum matches the ring's index in the array handed to PipeMaster next.
            PlayerRig.Add<IntoPipe>(points[i], ("mochiHeart", heart), ("pipeNum", i), ("pm", pipes));
        }
        // The ring array is assigned after the loop, once every slot holds a ring.
        StandIn.Engine.Set(pipes, "pipePoint", points);
        var targets = new GameObject[5];
        // The targets step 5 units in x from 200 to 220 at z 30, with heights alternating between
        // 2 for even i and 3 for odd i.
        for (int i = 0; i < 5; i++) targets[i] = PlayerRig.Obj("AreaPipePoint" + i, null, new Vector3(200 + 5 * i, 2 + (i % 2), 30));
        var areaCam = PlayerRig.Obj("AreaPipeCamera", null, default).AddComponent<CinemachineVirtualCamera>();
        // Priority −100 is below every other virtual camera here, so it only wins when raised.
        areaCam.Priority = -100;
        areaCam.gameObject.AddComponent<AreaMovePipeCameraCOntrol>();
        // With worldPositionStays false, the camera sits at the heart's origin and moves with it.
        areaCam.transform.SetParent(heart.transform, false);
        // The net lies 30 units below the start, and its target (0, 1.3, 0) is the player's start
        // position.
        var fallBack = PlayerRig.Add<FallBack>(PlayerRig.Obj("FallBackNet", null, new Vector3(0, -30, 0)), ("player", player), ("target", new Vector3(0, 1.3f, 0)));
        // The area pipe sits at x 200, the x of the first target; its field named player receives
        // the UISE component, not the player object.
        PlayerRig.Add<IntoAreaMovePipe>(Box("AreaPipe", new Vector3(200, 0.3f, 30), new Vector3(2, 0.6f, 2), true), ("mochiHeart", heart),
            ("ccm", player.GetComponent<CharaCont_Manager>()), ("targets", targets), ("cvc", areaCam), ("revb", PlayerRig.Obj("AreaReverb", null, default, false)),
            ("fb", fallBack), ("player", uise));

        // Incinerator and mine cart.
        player.AddComponent<CameraRay>().MainCamera = camera.GetComponent<Camera>();
        // Centred at y 3 with height 6, the oven stands on the ground from y 0 to 6.
        var oven = Box("Incinerator", new Vector3(220, 3, 0), new Vector3(3, 6, 3));
        var ovenRay = oven.AddComponent<RayHitColider>();
        var track = PlayerRig.Obj("MineTrack", null, new Vector3(220, 1, 8));
        // Waypoints are local to the track, so the path runs from (220, 1, 8) to (240, 1, 8) in
        // world space.
        PlayerRig.Add<CinemachineSmoothPath>(track, ("m_Waypoints", new[] { new CinemachineSmoothPath.Waypoint(), new CinemachineSmoothPath.Waypoint { position = new Vector3(20, 0, 0) } }));
        var dolly = PlayerRig.Obj("MineCartManager", null, new Vector3(220, 1, 8));
        dolly.AddComponent<CinemachineDollyCart>().m_Path = track.GetComponent<CinemachineSmoothPath>();
        var cart = Box("torokko", default, new Vector3(2, 1, 3));
        cart.AddComponent<RayHitColider>();
        // The cart is wired with speed 5 and the shared label, and then passed to Prefab as the
        // Incinerator's MineCartObj.
        PlayerRig.Add<Minecart>(cart, ("speed", 5f), ("displayUI", label));
        PlayerRig.Add<Incinerator>(oven, ("collectItem", 1), ("DisplayUI", label), ("rayHitColider", ovenRay), ("collectItemName", "GarbageBag"),
            ("MineCartObj", StandIn.Engine.Prefab(cart)), ("MineCartManager", dolly), ("Player", player));
        // The mouth on its west face, where a bag hit from the west lands.
        PlayerRig.Add<IncineratorInObj>(Box("IncineratorMouth", new Vector3(218, 2, 0), new Vector3(1, 4, 2.5f)), ("incinerator", oven.GetComponent<Incinerator>()));
        for (int i = 0; i < 2; i++)
        {
            // The bags sit at x 212.5 and 214, west of the mouth, on the ground layer so layer
            // masks on ground see them.
            var bag = Ball("GarbageBag", "Untagged", new Vector3(212.5f + 1.5f * i, 0.5f, 0));
            bag.layer = PlayerRig.GroundLayer;
            bag.AddComponent<LifeResource>().HP = 99;
            PlayerRig.Add<Gomibako>(bag, ("Player", player));
        }

        // Warps.
        PlayerRig.Add<WarpPoint>(Box("WarpPoint", new Vector3(240, 1, 0), new Vector3(2, 2, 2), true), ("WarpTarget", PlayerRig.Obj("WarpTarget", null, new Vector3(240, 1.3f, 20))));
        PlayerRig.Add<WarpScript>(Box("WarpPad", new Vector3(250, 0.25f, 0), new Vector3(2, 0.5f, 2)), ("warpPoint", PlayerRig.Obj("WarpPadTarget", null, new Vector3(250, 0.3f, 20)).transform),
            ("Player", player));

        // Level tools.
        var blocks = new GameObject[6];
        var rocks = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            blocks[i] = StandIn.Engine.Prefab(new GameObject("Desert" + i));
            rocks[i] = StandIn.Engine.Prefab(new GameObject("Rock" + i));
        }
        var column = PlayerRig.Prefab("BlockCollider");
        column.AddComponent<BoxCollider>();
        // The CSV holds eight lines of three comma-separated values, matching fieldWidth 3 and
        // fieldLength × fieldHeight = 2 × 4 = 8.
        PlayerRig.Add<MapGenerator>(PlayerRig.Obj("MapGenerator", null, new Vector3(300, 0, 0)), ("INFO", "Test map"), ("parentObj", PlayerRig.Obj("MapRoot").transform),
            ("rockBlockObj", rocks), ("desertBlockObj", blocks), ("colliderObj", column),
            ("csvFile", new TextAsset("1,1,3\n1,2,0\n0,0,3\n0,0,0\n0,0,3\n0,0,0\n0,0,3\n0,0,0\n")), ("fieldWidth", 3), ("fieldLength", 2), ("fieldHeight", 4));
        var flip = PlayerRig.Obj("FlipMesh");
        flip.AddComponent<MeshFilter>().mesh.triangles = new[] { 0, 1, 2 };
        flip.AddComponent<MeshFlip>();
        // Both fog scripts share this centre at the origin and the player, each with a distance of
        // 50.
        var centre = PlayerRig.Obj("MapCenter", null, new Vector3(0, 0, 0));
        PlayerRig.Add<FogScript>(PlayerRig.Obj("Fog"), ("player", player), ("MapCenterPoint", centre), ("FogComeOutDist", 50f), ("AdjFogValue", 0.001f));
        PlayerRig.Add<FarFogTest>(PlayerRig.Obj("FarFog"), ("player", player), ("MapCenterPoint", centre), ("fogActivateDistance", 50f));
    }
}
