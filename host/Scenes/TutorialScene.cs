/*
 * Builds the tutorial on top of the rig from PlayerRig.Build. The player's MochiHeart and Collider
 * children, a CRIWARE object, a PauseUI, a KeyController and a Main Camera with a CinemachineBrain
 * are looked up rather than made, so they must exist once that call returns. Floors are laid out
 * every 20 units along x from the parallel Floors and NutCounts arrays. Their cameras, blends,
 * nuts and traps feed one CameraPaform_Manager, and each trigger area carries a FloorUI that knows
 * the other four. Explanation and Cam are local builders, and Chip assembles one TH chip.
 */
using System.Linq;
using Cinemachine;
using CriWare;
using UnityEngine;
using UnityEngine.UI;
using static PlayerRig;

/// <summary>
/// The tutorial: the player rig, then along x the floors METAL (x=20, 2 nuts), RUBBER (x=40,
/// 4 nuts), GLASS (x=60, 6 nuts) and enemy (x=80, two Trabasami traps, the screw and its platform with the
/// last chip), each with its banner, explanation panel, HUD nut slots, TH chip and cutscene camera,
/// entered through an area 9 units before it; the last floor's area at x=91 with the clear
/// explanation and its select page, which sends the player to the boss start on its own ground at
/// y=200 above the fall-back net; a hint area at the
/// start; a coin and a collectable at x=-10; the set-piece wall of TutrialBreak at z=40.
/// </summary>
public static class TutorialScene
{
    public const string Name = "Tutorial";
    /// <summary>
    /// Start is 1.3 above the main ground's top at y 0 (centre -0.5, thickness 1). It is also the
    /// fall-back net's target.
    /// </summary>
    public static readonly Vector3 Start = new Vector3(0, 1.3f, 0);
    /// <summary>
    /// BossPos keeps the same 1.3 clearance over BossGround, whose centre of 199.5 and thickness of
    /// 1 put its top at 200. It matches that ground's x of 0 and z of 300.
    /// </summary>
    public static readonly Vector3 BossPos = new Vector3(0, 201.3f, 300);
    /// <summary>
    /// Floors and NutCounts are indexed together. The ENEMY entry's count of 0 means that floor
    /// gets a camera and an empty nut array, but no chip, HUD slots or nuts.
    /// </summary>
    public static readonly string[] Floors = { "METAL", "RUBBER", "GLASS", "ENEMY" };
    public static readonly int[] NutCounts = { 2, 4, 6, 0 };

    public static void Build()
    {
        // Centred at x 50 with width 300, the ground runs from x -100 to 200, so it covers every
        // floor, area and the start.
        Ground("Ground", new Vector3(50, -0.5f, 0), new Vector3(300, 1, 100));
        Ground("BossGround", new Vector3(0, 199.5f, 300), new Vector3(60, 1, 60));
        var player = PlayerRig.Build(Start);
        var chara = player.GetComponent<CharaCont_Manager>();
        // Transform.Find returns null when the player has no child called MochiHeart, and reading
        // gameObject then throws. The same holds for the Collider child looked up in the floor
        // loop.
        var heart = player.transform.Find("MochiHeart").gameObject;
        var sound = GameObject.Find("CRIWARE");
        // FindObjectOfType returns null when no active PauseUI exists, and the next two lines
        // would then throw.
        var pause = Object.FindObjectOfType<PauseUI>();
        var ui = pause.gameObject;
        var playPanel = pause.PlayPanel.transform;
        var kc = Object.FindObjectOfType<KeyController>();
        var uiseObj = Obj("UISE");
        var uise = Add<UISE>(uiseObj, ("soundManager", sound), ("cas", uiseObj.AddComponent<CriAtomSource>()), ("pui", pause));
        ButtonSounds(uise, pause, 0, 1, 2, 2, 2);
        var fallBack = Add<FallBack>(Obj("FallBackNet", null, new Vector3(0, -30, 0)), ("on", true), ("player", player), ("target", Start));

        Add<ChipNum>(player, ("chipText", Label("ChipCountText", playPanel)), ("FeedScore", Label("FeedScoreText", ui.transform)));
        Add<CollectionItem_Manager>(player, ("Count_Text", Label("CoinCountText", playPanel)));
        var coin = Box("Coin", new Vector3(-10, 1, 0), Vector3.one, true);
        coin.tag = "Coin";
        Add<Coin_Manager>(coin, ("Rotate", new Vector3(0, 2, 0)));
        Add<GetCollectItem>(Box("CollectItem", new Vector3(-10, 1, 5), Vector3.one, true), ("player", player));

        // Each call makes a new panel named name + "Panel" under the pause UI, with one child per
        // page. A separate object carries the UI_Explanation that receives the panel. canClose is
        // false only for the clear explanation.
        UI_Explanation Explanation(string name, int pages, bool canClose = true)
        {
            var panel = Rect(name + "Panel", ui.transform);
            for (int i = 0; i < pages; i++) Obj(name + "Page" + i, panel.transform);
            return Add<UI_Explanation>(Obj(name), ("UI_explanation", new[] { panel.gameObject }), ("player", player), ("Heart", heart),
                ("kc", kc), ("pauseUIObj", ui), ("canClose", canClose));
        }

        // The cutscene manager: the fade panel, the HUD it hides, the player camera copy and one camera per floor.
        var fade = Obj("FadePanel", playPanel).AddComponent<Image>();
        fade.color = new Color(0, 0, 0, 0);
        var hud = Obj("NutHUD", playPanel);
        var gameUI = Obj("GameUI", playPanel);
        CinemachineVirtualCamera Cam(string name, int priority)
        {
            var cam = Obj(name).AddComponent<CinemachineVirtualCamera>();
            cam.Priority = priority;
            return cam;
        }
        var perform = Obj("CameraPerform").AddComponent<CameraPaform_Manager>();
        var nuts = new GameObject[4][];
        var cameras = new CinemachineVirtualCamera[4];
        var floors = new FloorUI[5];
        var banners = new CanvasGroup[5];
        for (int f = 0; f < 5; f++) banners[f] = Rect("Banner_" + (f < 4 ? Floors[f] : "Last"), playPanel, false).gameObject.AddComponent<CanvasGroup>();
        EnemiesScene.Join(player);
        var traps = new[] { EnemiesScene.Trabasami("Trap0", new Vector3(78, 1, 5), false, null), EnemiesScene.Trabasami("Trap1", new Vector3(82, 1, 5), false, null) };
        var breakFloor = Ground("BreakFloor", new Vector3(20, 0.25f, 10), new Vector3(4, 0.5f, 4));
        breakFloor.AddComponent<LifeResource>().HP = 99;
        Add<BreakFloor>(breakFloor, ("appearObj", Obj("BreakFloorReward", null, new Vector3(20, 1, 14), false)), ("player", player));

        for (int f = 0; f < 4; f++)
        {
            // Floor f sits at x = 20(f+1), so METAL is at 20 and ENEMY at 80. The camera and nut
            // array are created before the zero-count check, so every index of cameras and nuts is
            // filled.
            var x = 20f * (f + 1);
            cameras[f] = Cam("CM " + Floors[f] + "_Perform", 1);
            nuts[f] = new GameObject[NutCounts[f]];
            if (NutCounts[f] == 0) continue;
            // Only the METAL chip is linked to the break floor's BreakFloor component; the others
            // get null.
            var chip = Chip("THChip_" + Floors[f], new Vector3(x, 1, -5), sound, playPanel, f == 0 ? breakFloor.GetComponent<BreakFloor>() : null);
            var nutUI = Obj("NutUI_" + Floors[f], hud.transform);
            var slots = new RectTransform[NutCounts[f]];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = Rect("NutSlot_" + Floors[f] + i, nutUI.transform);
                slots[i].localScale = Vector3.zero;
            }
            Add<NutUIAnimation>(nutUI, ("nutRects", slots), ("thchip", chip), ("_cameraperform_mag", perform));
            for (int i = 0; i < slots.Length; i++)
            {
                // Nuts stand 4 units before their floor and 5 apart in z. For GLASS at x 60, the
                // six nuts sit at x 56 with z 5, 10, 15, 20, 25 and 30.
                var nut = nuts[f][i] = Obj("Nut_" + Floors[f] + i, null, new Vector3(x - 4, 1, 5 * i + 5));
                nut.AddComponent<NutMove>();
                var particle = Obj("NutParticle_" + Floors[f] + i, nut.transform);
                Add<GetNut>(nut, ("player", player), ("nutUI", nutUI), ("nutParticle", particle));
                Add<Nut_Particle_Manager>(Obj("NutParticleManager_" + Floors[f] + i), ("Nut", nut), ("NutGet", particle));
            }
        }
        var blends = new CinemachineBlenderSettings[5];
        // Blend 0 is Main and blend i is named after floor i-1, so blends[1] is METAL_Blend. The
        // Set call below maps them to M_Floor through E_Floor in that order.
        for (int i = 0; i < 5; i++) blends[i] = new CinemachineBlenderSettings { name = i == 0 ? "Main" : Floors[i - 1] + "_Blend" };
        // The ENEMY floor's empty nut array is not passed; the two traps go in as Enemies instead.
        // GameObject.Find gives null without an active "Main Camera", and GetComponent would then
        // throw. Each installation camera point stands 8 up and 12 back from its floor's x.
        Set(perform, ("MainCamera", GameObject.Find("Main Camera").GetComponent<CinemachineBrain>()), ("Set_PlayerCamera", Cam("CM SetPlayerCamera", 0)),
            ("METAL_Perform_Camera", cameras[0]), ("RUBBER_Perform_Camera", cameras[1]), ("GLASS_Perform_Camera", cameras[2]), ("ENEMY_Perform_Camera", cameras[3]),
            ("Main", blends[0]), ("M_Floor", blends[1]), ("R_Floor", blends[2]), ("G_Floor", blends[3]), ("E_Floor", blends[4]),
            ("METALNuts", nuts[0]), ("RUBBERNuts", nuts[1]), ("GLASSNuts", nuts[2]), ("Enemies", traps),
            ("Installation_Camera", new[] { 0, 1, 2, 3 }.Select(f => Obj("CameraPlace_" + Floors[f], null, new Vector3(20f * (f + 1), 8, -12))).ToArray()),
            ("PlayPanel_UIs", new[] { gameUI }), ("PlayPanel_BlackUIs", new GameObject[0]), ("PlayPanel_Whitetexts", new GameObject[0]),
            ("PlayPanel_Blacktexts", new GameObject[0]), ("PlayPanel", fade), ("_charancont_mag", chara));

        // The floor areas and their banners; the last one closes the way back and brings the clear explanation.
        var clearCam = Cam("CM TutrialClearCam", 0);
        // The clear explanation is built before the area loops so its panel, named
        // ClearExplanationPanel by Explanation, can be found next. GameObject.Find only sees
        // active objects. Later, GetChild(2) picks the third and last page, provided the pages are
        // the panel's only children.
        var clear = Explanation("ClearExplanation", 3, false);
        var clearPanel = GameObject.Find("ClearExplanationPanel");
        var cannotOut = Obj("CannotOut", null, new Vector3(9, 1, 0), false);
        for (int f = 0; f < 5; f++)
        {
            // Each area sits 9 units before its floor, x = 20(f+1) - 9, which gives 11, 31, 51 and
            // 71, and 91 for the last. CannotOut at x 9 lies just before the first area.
            var area = Box(f < 4 ? "floor_" + (f + 1) + "_area" : "floor_last_area", new Vector3(20f * (f + 1) - 9, 1, 0), new Vector3(2, 2, 30), true);
            floors[f] = area.AddComponent<FloorUI>();
        }
        // A second loop is needed because each FloorUI receives the other four in floorResets, so
        // all five must exist first. Floors 0 to 3 each get a newly built explanation, while the
        // last area reuses the clear one.
        for (int f = 0; f < 5; f++)
            Set(floors[f], ("lastFloor", f == 4), ("targetPanel", banners[f]), ("floorPanels", banners.Where((b, i) => i != f).ToArray()),
                ("playerCol", player.transform.Find("Collider").gameObject), ("heart", heart), ("player", uise), ("cannotOut", cannotOut),
                ("floorResets", floors.Where((b, i) => i != f).ToArray()), ("explanationS", f < 4 ? Explanation("Explanation_" + Floors[f], 3) : clear),
                ("tutrialClearCam", clearCam));

        // The hint area at the start and its text box.
        var hint = Obj("HintArea", null, new Vector3(0, 1, 8));
        hint.transform.localScale = new Vector3(3, 2, 3);
        var hintArea = Add<MessageArea>(hint, ("viewObj", Obj("HintObject", null, new Vector3(0, 3, 8), false)));
        var textPanel = Rect("TextPanel", playPanel);
        textPanel.anchoredPosition = new Vector2(0, -700);
        Add<Tutrial_s>(Obj("TextBox"), ("mas", new[] { hintArea }), ("player", player), ("panel", textPanel), ("floorUI", floors));
        Add<TextBoxControll>(Box("TextBoxTrigger", new Vector3(0, 1, 8), new Vector3(3, 2, 3), true));

        // The screw on the enemy floor, the platform it lifts and the last chip on it.
        var lastChip = Chip("THChip_Last", new Vector3(90, 1, -5), sound, playPanel, null);
        var last = Add<TutrialLastTHchip>(Obj("LastTHChip"), ("thchip", lastChip));
        var socket = Obj("ScrewSocket", null, new Vector3(85, 0, 0));
        var screw = Obj("TutrialScrew", socket.transform, new Vector3(0, 0.4f, 0));
        screw.layer = GroundLayer;
        screw.AddComponent<BoxCollider>();
        screw.AddComponent<LifeResource>().HP = 99;
        Add<ScrewPush>(screw, ("lr", screw.GetComponent<LifeResource>()), ("warp", true), ("cas", screw.AddComponent<CriAtomSource>()),
            ("bottom", Obj("ScrewBottom", null, new Vector3(85, 0.4f, 0))), ("top", Obj("ScrewTop", null, new Vector3(85, 1.8f, 0))));
        // The platform's centre at y -0.4 and height 0.2 keep it between -0.5 and -0.3, inside the
        // ground slab whose top is 0. The last chip sits at (90, 1, -5) above it, and upPos is at
        // y 3.
        Add<TutrialScrew>(Ground("ScrewPlatform", new Vector3(90, -0.4f, -5), new Vector3(4, 0.2f, 4)), ("screw", screw),
            ("upPos", Obj("PlatformTop", null, new Vector3(90, 3, -5))), ("enemies", traps), ("tutrialLastTHchipS", last),
            ("explanationS", Explanation("Explanation_Screw", 2)), ("_cameraPerform_mag", perform));

        // The clear explanation's last page is the select page that leads on to the boss.
        Add<TutrialClearUI>(clearPanel, ("uiEx", clear), ("tutrialClearCam", clearCam), ("player", player),
            ("bossPos", BossPos), ("selectUI", clearPanel.transform.GetChild(2).gameObject), ("quitUI", Obj("QuitUI", ui.transform, default, false)), ("pauseUI", pause), ("kc", kc),
            ("mochiHeart", heart), ("fb", fallBack), ("uise", uise));

        // The set-piece wall: its start button flies the player along five points to it.
        var wall = Obj("TutrialBreakWall", null, new Vector3(0, 1, 40));
        var pieces = Obj("WallPieces", wall.transform);
        for (int i = 0; i < 3; i++)
        {
            // The three pieces sit at local x -1, 0 and 1. Physics does not move them while their
            // constraints stay FreezeAll.
            var piece = Obj("WallPiece" + i, pieces.transform, new Vector3(i - 1, 0, 0));
            piece.AddComponent<BoxCollider>();
            piece.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }
        var routes = new Transform[5];
        // Even route points are at x 0 and odd ones at x 3, all at height 3. Their z steps by 8
        // from 8 to 40, so the fifth point reaches the wall's z.
        for (int i = 0; i < 5; i++) routes[i] = Obj("Route" + i, null, new Vector3(i % 2 == 0 ? 0 : 3, 3, 8 * (i + 1))).transform;
        var tutrialBreak = Add<TutrialBreak>(wall, ("player", player), ("wallParent", pieces), ("routes", routes), ("breakCam", Cam("CM BreakCam", 0)));
        Button("BreakStartButton", ui.transform, tutrialBreak.StartButton);
    }

    // A TH chip with its wire, glow and particles, its pick-up UI with locks, and its sound.
    static GameObject Chip(string name, Vector3 at, GameObject sound, Transform playPanel, BreakFloor breakS)
    {
        var chip = Obj(name, null, at);
        // The sphere collider is a trigger. The CriAtomSource added here is fetched again with
        // GetComponent so that ChipGet receives the same instance.
        chip.AddComponent<SphereCollider>().isTrigger = true;
        chip.AddComponent<CriAtomSource>();
        var thUI = Obj(name + "UI", playPanel);
        var thRect = Rect(name + "Icon", thUI.transform);
        thRect.localScale = Vector3.zero;
        var lockBox = Obj(name + "LockBox", thUI.transform);
        Add<THchipUIAnimation>(thUI, ("thRect", thRect), ("lockBox", lockBox),
            ("lockObjs", new[] { Obj(name + "Lock0", lockBox.transform), Obj(name + "Lock1", lockBox.transform) }), ("breakS", breakS));
        // The get-particle is a root object at the chip's position rather than a child, and the
        // glow is a root created with no position. Of the chip's own parts, only the body is
        // created with false.
        var getParticle = Obj(name + "GetParticle", null, at);
        getParticle.AddComponent<ParticleSystem>();
        Add<ChipGet>(chip, ("chip", Obj(name + "Body", chip.transform, default, false)), ("wireChip", Obj(name + "Wire", chip.transform)),
            ("defParticle", Obj(name + "DefParticle", chip.transform)), ("getParticle", getParticle), ("THhikari", Obj(name + "Glow")),
            ("soundManager", sound), ("cas", chip.GetComponent<CriAtomSource>()), ("thUI", thUI));
        return chip;
    }
}
