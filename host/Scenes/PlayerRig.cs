/*
 * Builds the player rig in code, creating each object by name and filling components' serialized
 * fields by name through Add and Set. Build and BuildRigidbody both start from Player, which makes
 * the tagged and layered root. Common then adds the body and glass parts, heart, cameras, key and
 * pad config, sound supervisor and pause UI, and returns them as Parts. Each builder then adds its
 * own controller and wires those Parts into it. Order matters: Common runs before the controller
 * because the controller's fields point at its objects, and skill listeners and Respawn_Manager
 * are added only after the controller exists. Scene builders reuse Obj, Box, Ground, Label, Rect
 * and Button.
 */
using Cinemachine;
using CriWare;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The player rig that every stage holds, built as its prefab would be: "Matel" with its parts and
/// effects, the heart "MochiHeart", the mouse and pad FreeLook cameras and the brain, KeyController,
/// the pause UI with PauseUI and PlayerHP_Manager, Respawn_Manager, TutrialChecker and the sound
/// supervisor.
/// </summary>
public static class PlayerRig
{
    /// <summary>
    /// The ground mask used throughout is 1 &lt;&lt; GroundLayer = 256.
    /// </summary>
    public const int PlayerLayer = 9;
    public const int GroundLayer = 8;
    public const int HeartLayer = 10;
    /// <summary>
    /// Index order is shared: index 0 (METAL) feeds attacks[0] and IronSkill, index 1 (RUBBER)
    /// feeds RubberSkill, and index 2 (GLASS) feeds GlassSkill. The same order names the form
    /// particles and materials.
    /// </summary>
    public static readonly string[] Forms = { "METAL", "RUBBER", "GLASS" };

    /// <summary>
    /// The parent is set with worldPositionStays false, so position is always local; with no
    /// parent, local is world. Deactivation comes last, so components added later to an inactive
    /// object wait for activation before Unity calls their Awake.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds the component, then fills its fields through Set; returns it for further wiring.
    /// </summary>
    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component => Set(go.AddComponent<T>(), fields);

    /// <summary>Sets serialized fields of a component, as the inspector would.</summary>
    public static T Set<T>(T c, params (string field, object value)[] fields) where T : Component
    {
        // Fields are set one by one in the given order, by their serialized field name.
        foreach (var (field, value) in fields) Engine.Set(c, field, value);
        return c;
    }

    /// <summary>A prefab asset: not in the scene, copied by Instantiate.</summary>
    public static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name));

    /// <summary>A box collider of the given size, solid or a trigger.</summary>
    public static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = false)
    {
        // Size becomes the transform scale over a unit BoxCollider, so children of a box inherit
        // that scale.
        var go = Obj(name, null, at);
        go.transform.localScale = size;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    /// <summary>A solid box on the ground layer, top face at the given height.</summary>
    public static GameObject Ground(string name, Vector3 center, Vector3 size)
    {
        // The center is the box's centre, so the top face is at center.y + size.y / 2; for
        // example, y −0.5 with height 1 gives a top at 0.
        var go = Box(name, center, size);
        go.layer = GroundLayer;
        return go;
    }

    public static Text Label(string name, Transform parent) => Obj(name, parent).AddComponent<Text>();

    /// <summary>
    /// Adding a RectTransform replaces the object's plain Transform.
    /// </summary>
    public static RectTransform Rect(string name, Transform parent, bool active = true) => Obj(name, parent, default, active).AddComponent<RectTransform>();

    /// <summary>A button whose onClick runs the call, as the scene's inspector wires it.</summary>
    public static Button Button(string name, Transform parent, UnityAction call)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        // A null call leaves onClick empty, so listeners can be added later, as Common does for
        // FirstButton and SecondButton once SelectButton_Manager exists.
        if (call != null) button.onClick.AddListener(call);
        return button;
    }

    /// <summary>The pause panel's buttons, in this order, also play a UI cue each through the scene's UISE.</summary>
    public static void ButtonSounds(UISE uise, PauseUI pause, params int[] cues)
    {
        // The names must match buttons Common places under PausePanel; more than five cues runs
        // past this array and throws.
        string[] buttons = { "FirstButton", "SecondButton", "SoundTabButton", "KeyConfigTabButton", "OtherSettingTabButton" };
        for (int i = 0; i < cues.Length; i++)
        {
            // Copying the cue into a loop-local variable gives each listener its own value; with
            // cues 0, 1, 2, 2, 2, SecondButton plays cue 1.
            int cue = cues[i];
            pause.transform.Find("PausePanel").Find(buttons[i]).GetComponent<Button>().onClick.AddListener(() => uise.UserInterfaceSE(cue));
        }
    }

    /// <summary>KeyController with its labels and the rebinding buttons on the key config panel.</summary>
    public static KeyController Keys(GameObject keyPanel)
    {
        // The six labels are created as children of the key panel and assigned in the same call.
        var keyController = Add<KeyController>(Obj("KeyController"),
            ("KeyConfigText", Label("KeyConfigText", keyPanel.transform)),
            ("JumpKeyText", Label("JumpKeyText", keyPanel.transform)),
            ("MoveFowordKeyText", Label("MoveFowordKeyText", keyPanel.transform)),
            ("MoveBackKeyText", Label("MoveBackKeyText", keyPanel.transform)),
            ("MoveRightKeyText", Label("MoveRightKeyText", keyPanel.transform)),
            ("MoveLeftKeyText", Label("MoveLeftKeyText", keyPanel.transform)));
        var keyButtons = new[] { ("JumpKeyButton", "ジャンプ"), ("HipDropKeyButton", "ヒップドロップ"), ("ForwardKeyButton", "前に移動"),
            ("BackKeyButton", "後ろに移動"), ("RightKeyButton", "右に移動"), ("LeftKeyButton", "左に移動") };
        // Each button passes its own binding string to KeyChange; the foreach variables are fresh
        // per iteration, so each lambda keeps its own binding.
        foreach (var (name, binding) in keyButtons) Button(name, keyPanel.transform, () => keyController.KeyChange(binding));
        Button("ResetKeyButton", keyPanel.transform, keyController.ResetKey);
        return keyController;
    }

    /// <summary>The sound tab: the BGM and SE sliders with their labels on the panel, BGM_Manager and SE_Manager on
    /// "BGM" and "SE" under the sound supervisor, active at the start so they load the saved volume, and SliderVolume.</summary>
    public static void Volume(Transform panel, GameObject sound)
    {
        Slider Slider(string name) => Obj(name + "Slider", panel).AddComponent<Slider>();
        var (bgm, se) = (Slider("BGM"), Slider("SE"));
        // BGM and SE are children of the sound object, created active so their components start at
        // once.
        Add<BGM_Manager>(Obj("BGM", sound.transform), ("BGMSlider", bgm), ("BGMVolumeText", Label("BGMVolumeText", panel)));
        Add<SE_Manager>(Obj("SE", sound.transform), ("SESlider", se), ("SEVolumeText", Label("SEVolumeText", panel)));
        // SliderVolume takes the CriOperater from the sound object, which must already carry one;
        // Common adds it just before calling Volume.
        Add<SliderVolume>(sound, ("BGMSlider", bgm), ("SESlider", se), ("criOperater", sound.GetComponent<CriOperater>()));
    }

    /// <summary>What both player controllers are wired to.</summary>
    public sealed class Parts
    {
        public GameObject player, body, heart, bodyGlass, eyeGlass, broke, brokeBody, brokeEye, particleGlass, dropEffect,
            powerMetal, stars, sand, mainCamera, mouseCam, padCam, sound, ui, playPanel;
        public KeyController keyController;
        public PauseUI pause;
    }

    /// <summary>
    /// The root's tag "METAL" equals Forms[0], and its layer 9 is the one that ignores the heart
    /// layer.
    /// </summary>
    static GameObject Player(Vector3 start)
    {
        var player = Obj("Matel", null, start);
        player.tag = "METAL";
        player.layer = PlayerLayer;
        return player;
    }

    // The body, glass and effect parts, the heart, the cameras, the keys, the sound supervisor and the pause UI.
    static Parts Common(GameObject player)
    {
        // The start is read first so the main camera can be placed relative to it.
        var start = player.transform.position;
        player.AddComponent<Animator>();
        player.AddComponent<CriAtomSource>();

        var body = Obj("Body", player.transform);
        body.AddComponent<SkinnedMeshRenderer>();
        var bodyGlass = Obj("Body_Glass", player.transform);
        var eyeGlass = Obj("Eye_Glass", player.transform);
        // The broken-glass group starts inactive, so its pieces' Rigidbodies do not simulate until
        // it is shown.
        var broke = Obj("Broke_Glass", player.transform, default, false);
        var brokeBody = Obj("MochiBreak", broke.transform, new Vector3(0, -0.3f, 0));
        var brokeEye = Obj("Broke_Glass_eye", broke.transform, new Vector3(0, 0.3f, 0.2f));
        foreach (var piece in new[] { brokeBody, brokeEye })
        {
            // The pieces use the heart layer, so the ignore rule below also keeps them from
            // colliding with the player's layer.
            piece.layer = HeartLayer;
            piece.AddComponent<Rigidbody>();
            piece.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        }
        Add<GlassBodyFirstPositions>(broke, ("parts", new[] { brokeBody, brokeEye }));
        var particleGlass = Prefab("Particle_Glass");
        var dropEffect = Obj("DropEffect", player.transform, default, false);
        dropEffect.AddComponent<CriAtomSource>();
        var powerMetal = Obj("Power_Metal", player.transform, default, false);
        // The scale starts at 0 in x and z, so the object has no width until something scales it.
        powerMetal.transform.localScale = new Vector3(0, 1, 0);
        var stars = Obj("ConfuseStars", player.transform, new Vector3(0, 1.5f, 0), false);
        stars.AddComponent<CriAtomSource>();
        var sand = Obj("SandParticle", player.transform, new Vector3(0, -1.3f, 0), false);

        // The collider by which the player is found by name, tagged as the goal and the text boxes look for it.
        var collider = Obj("Collider", player.transform);
        collider.tag = "Player";
        // A kinematic Rigidbody lets the trigger capsule report trigger contacts while staying
        // attached to the player.
        collider.AddComponent<Rigidbody>().isKinematic = true;
        collider.AddComponent<CapsuleCollider>().isTrigger = true;
        var heart = Obj("MochiHeart", player.transform);
        heart.layer = HeartLayer;
        // This changes the global layer collision matrix, not just this rig: layers 9 and 10 never
        // collide in any scene after this call.
        Physics.IgnoreLayerCollision(PlayerLayer, HeartLayer);
        heart.AddComponent<Rigidbody>().isKinematic = true;
        heart.AddComponent<CriAtomSource>();
        var heartCollider = heart.AddComponent<SphereCollider>();
        heartCollider.isTrigger = true;

        // The camera starts 2.5 up and 3 behind the start, and is tagged so Unity reports it as
        // the main camera.
        var mainCamera = Obj("Main Camera", null, start + new Vector3(0, 2.5f, -3f));
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CinemachineBrain>();
        var mouseCam = FreeLook("CM FreeLook Mouse", player.transform, "Mouse X", "Mouse Y", 1);
        // The pad camera's priority of 10 beats the mouse camera's 1, so the brain shows the pad
        // camera while both are live.
        var padCam = FreeLook("CM FreeLook Pad", player.transform, "RStickLR", "RStickUpDown", 10);

        var ui = Obj("PauseUI");
        GameObject Panel(string name) => Obj(name, ui.transform);
        var playPanel = Panel("PlayPanel");
        var pausePanel = Panel("PausePanel");
        var keyPanel = Panel("KeyConfigPanel");
        var padPanel = Panel("PadKeyConfigPanel");
        var soundPanel = Panel("SoundPanel");

        // KeyController builds its labels and rebinding buttons on the key config panel.
        var keyController = Keys(keyPanel);

        var padKeys = Add<PadKeyConfig>(Obj("PadKeyConfig"),
            ("KeyConfigText", Label("PadKeyConfigText", padPanel.transform)),
            ("JumpKeyText", Label("PadJumpKeyText", padPanel.transform)),
            ("NextModeText", Label("PadNextModeText", padPanel.transform)),
            ("BackModeText", Label("PadBackModeText", padPanel.transform)));
        var padButtons = new[] { ("PadJumpKeyButton", "ジャンプ"), ("PadHipDropKeyButton", "ヒップドロップ"),
            ("PadNextModeKeyButton", "次のモード"), ("PadBackModeKeyButton", "前のモード") };
        // Each pad button passes its own binding string to PadKeyConfig.KeyChange.
        foreach (var (name, binding) in padButtons) Button(name, padPanel.transform, () => padKeys.KeyChange(binding));
        Button("PadResetKeyButton", padPanel.transform, padKeys.ResetKey);

        // The name "CRIWARE" is what GimmicksScene looks up to find the sound object.
        var sound = Obj("CRIWARE");
        sound.AddComponent<CriAtom>();
        sound.AddComponent<CriOperater>();
        Volume(soundPanel.transform, sound);

        // PlayerHP_Manager shares the PauseUI object with PauseUI itself; it starts at 3 of a
        // maximum of 3.
        var hp = Add<PlayerHP_Manager>(ui,
            ("HP_ProgressBar", Obj("HP_ProgressBar", playPanel.transform).AddComponent<Image>()),
            ("Heal_Item_HPBar", Obj("Heal_Item_HPBar", playPanel.transform).AddComponent<Image>()),
            ("HP_Text", Label("HP_Text", playPanel.transform)),
            ("HealEnergy_Txet", Label("HealEnergy_Txet", playPanel.transform)),
            ("HPCountMax", 3), ("Initial_HP", 3), ("Lost_HealEnergy", 50), ("Add_HealEnergy", 10),
            ("HealItemNum_Max", 10f), ("Player", player));
        var checker = Add<TutrialChecker>(Obj("TutrialChecker"), ("UIs", new GameObject[0]));
        var deadPanel = Obj("DeadPanel", ui.transform, default, false);
        // Both buttons are made before PauseUI, which takes their objects, and get their listeners
        // once SelectButton_Manager exists.
        var first = Button("FirstButton", pausePanel.transform, null);
        var second = Button("SecondButton", pausePanel.transform, null);
        var pause = Add<PauseUI>(ui,
            ("PausePanel", pausePanel), ("SoundPanel", soundPanel), ("KeyConfigPanel", keyPanel),
            ("PadKeyConfigPanel", padPanel), ("OtherSettingPanel", Panel("OtherSettingPanel")),
            ("PlayPanel", playPanel), ("MedalPanel", Panel("MedalPanel")), ("DeadPanel", deadPanel),
            ("OnTitle", false), ("FirstButton", first.gameObject), ("SecondButton", second.gameObject), ("Player", player),
            ("tc", checker), ("Titles", new GameObject[0]));

        var select = ui.AddComponent<SelectButton_Manager>();
        first.onClick.AddListener(select.P_ResumeButton);
        second.onClick.AddListener(select.P_RestartButton);
        // These tab buttons are the ones ButtonSounds finds later by name.
        Button("SoundTabButton", pausePanel.transform, select.P_SoundSettingButton);
        Button("KeyConfigTabButton", pausePanel.transform, select.P_KeyConfigSettingButton);
        Button("OtherSettingTabButton", pausePanel.transform, select.P_OtherSettingButton);
        Button("RespawnButton", deadPanel.transform, select.RespawnButton);
        Button("DeadRestartButton", deadPanel.transform, select.P_RestartButton);
        return new Parts
        {
            player = player, body = body, heart = heart, bodyGlass = bodyGlass, eyeGlass = eyeGlass, broke = broke, brokeBody = brokeBody,
            brokeEye = brokeEye, particleGlass = particleGlass, dropEffect = dropEffect, powerMetal = powerMetal, stars = stars, sand = sand,
            mainCamera = mainCamera, mouseCam = mouseCam, padCam = padCam, sound = sound, ui = ui, playPanel = playPanel,
            keyController = keyController, pause = pause,
        };
    }

    /// <summary>The rig with the CharacterController player, CharaCont_Manager.</summary>
    public static GameObject Build(Vector3 start)
    {
        // The root is made first, then the CharacterController is added, so Common's children
        // attach under a root that already has its controller.
        var player = Player(start);
        var cc = Add<CharacterController>(player);
        cc.radius = 0.9f;
        // A height of 2.6 gives a half-height of 1.3, the offset used for StartObj and for the
        // scene starts.
        cc.height = 2.6f;
        var p = Common(player);
        var (body, heart, mainCamera, mouseCam, padCam, keyController, ui, pause, sound, playPanel) =
            (p.body, p.heart, p.mainCamera, p.mouseCam, p.padCam, p.keyController, p.ui, p.pause, p.sound, p.playPanel);

        // StartObj marks the feet: a start of (0, 1.3, 0) puts it at (0, 0, 0).
        var startObj = Obj("StartObj", null, start - new Vector3(0, 1.3f, 0));

        var attacks = new CharaCont_Manager.MatHipAtk[3];
        // Each form gets its own fresh UnityEvent; listeners are added only after the controller
        // exists, because the skill methods belong to it.
        for (int i = 0; i < 3; i++) attacks[i] = new CharaCont_Manager.MatHipAtk { matTag = Forms[i], action = new UnityEvent() };

        var chara = Add<CharaCont_Manager>(player,
            ("rubberJumpPoewr", 2f), ("Gravity", 20f), ("slipAngle", 50f), ("Speed", 10f),
            ("spchen", new[] { 0.8f, 1.2f, 1f }), ("jumpSpeed", 10f), ("jpchen", new[] { 0.8f, 1.3f, 1f }),
            ("MainCamera", mainCamera), ("cam", mouseCam), ("cam2", padCam),
            ("GroundLM", (LayerMask)(1 << GroundLayer)), ("Exclusion_BreakGrass_mask", (LayerMask)(1 << GroundLayer)),
            ("HipDropTime", 0.3f), ("FallSpeed", 25f), ("Body", body), ("Heart", heart), ("StartPos", start),
            ("attacks", attacks), ("dropEffect", p.dropEffect), ("power_Metal", p.powerMetal),
            ("body_Glass", p.bodyGlass), ("eye_Glass", p.eyeGlass), ("Broke_Glass", p.broke), ("Broke_Glass_body", p.brokeBody),
            ("Broke_Glass_eye", p.brokeEye), ("Particle_Glass", p.particleGlass), ("StartObj", startObj),
            ("keyController", keyController), ("_pauseUI", ui), ("_characont", cc), ("ConfuseStars", p.stars),
            ("sandParticle", p.sand), ("soundManeger", sound));

        // Respawn_Manager needs the controller, so it is made here and then set into the PauseUI
        // that Common already built.
        Engine.Set(pause, "_respawn_Manager", Add<Respawn_Manager>(Obj("Respawn_Manager"), ("_pauseUI", pause), ("_characont", chara)));
        attacks[0].action.AddListener(chara.IronSkill);
        attacks[1].action.AddListener(chara.RubberSkill);
        attacks[2].action.AddListener(chara.GlassSkill);

        var forms = new MaterialMochiMochi.Materials[3];
        for (int i = 0; i < 3; i++)
        {
            // The form particles are inactive children of the player, named by form.
            var particle = Obj("Particle_" + Forms[i], player.transform, default, false);
            particle.AddComponent<ParticleSystem>();
            // Icon, material, physic material and tag all take the form's name, and every mass is
            // 1.
            forms[i] = new MaterialMochiMochi.Materials
            {
                name = Forms[i], icon = new Sprite { name = Forms[i] }, mat = new Material { name = Forms[i] }, mass = 1f,
                bounces = new PhysicMaterial { name = Forms[i] }, tag = Forms[i], Particle = particle,
            };
        }
        var ringPrefab = Prefab("SelectArea");
        // The ring prefab carries a RectTransform and an Image before MaterialMochiMochi receives
        // it.
        ringPrefab.AddComponent<RectTransform>();
        ringPrefab.AddComponent<Image>();
        Add<MaterialMochiMochi>(player, ("materialFolder", forms), ("bodyParts", body), ("ringPartsPrefab", ringPrefab),
            ("ringpartsParent", Rect("RingParts", playPanel.transform).gameObject), ("iconParent", Rect("RingIcons", playPanel.transform).gameObject),
            ("keyController", keyController), ("_characont_mag", chara));

        var wheel = Rect("MaterialWheel", playPanel.transform).gameObject;
        var icons = new GameObject[3];
        var texts = new RectTransform[3];
        for (int i = 0; i < 3; i++)
        {
            icons[i] = Rect("WheelIcon_" + Forms[i], wheel.transform).gameObject;
            texts[i] = Rect("WheelText_" + Forms[i], wheel.transform);
        }
        // Icons and texts are index-aligned with Forms.
        Add<MaterialUI>(wheel, ("player", player), ("icons", icons), ("texts", texts));
        Add<CriMATELManager>(player, ("soundManeger", sound), ("matel", player), ("ccm", chara));
        player.AddComponent<BreakKnockBack>();
        return player;
    }

    /// <summary>The rig with the Rigidbody player, PlayerMove, the Damage_Manager that enemies report hits to and the ring form changer MaterialChange.</summary>
    public static GameObject BuildRigidbody(Vector3 start)
    {
        var player = Player(start);
        // FreezeRotation stops physics from tipping the capsule over; movement stays free.
        player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        var capsule = player.AddComponent<CapsuleCollider>();
        capsule.radius = 1.2f;
        capsule.height = 2.5f;
        var p = Common(player);
        var body = p.body;
        // A separate trigger capsule on the body carries DamageChecker, beside the solid capsule
        // on the root.
        body.AddComponent<CapsuleCollider>().isTrigger = true;
        body.AddComponent<DamageChecker>();

        var attacks = new PlayerMove.MatHipAtk[3];
        for (int i = 0; i < 3; i++) attacks[i] = new PlayerMove.MatHipAtk { matTag = Forms[i], action = new UnityEvent() };
        // The _mass values 3, 1 and 2 are index-aligned with Forms.
        var move = Add<PlayerMove>(player,
            ("speed", 8f), ("spchen", new[] { 0.8f, 1.2f, 1f }), ("jumpPow", 500f), ("jpchen", new[] { 0.8f, 1.3f, 1f }),
            ("_mass", new[] { 3f, 1f, 2f }), ("HipDropTime", 0.3f), ("FallSpeed", 15f), ("Body", body), ("Heart", p.heart),
            ("StartPos", start), ("cam", p.mouseCam), ("cam2", p.padCam), ("mask", (LayerMask)(1 << GroundLayer)),
            ("GroundLM", (LayerMask)(1 << GroundLayer)), ("attacks", attacks), ("dropEffect", p.dropEffect),
            ("power_Metal", p.powerMetal), ("body_Glass", p.bodyGlass), ("eye_Glass", p.eyeGlass), ("Broke_Glass", p.broke),
            ("Particle_Glass", p.particleGlass), ("_pauseUI", p.ui), ("keyController", p.keyController), ("soundManeger", p.sound));
        // As in Build, listeners go in the Forms order once PlayerMove exists.
        attacks[0].action.AddListener(move.IronSkill);
        attacks[1].action.AddListener(move.RubberSkill);
        attacks[2].action.AddListener(move.GlassSkill);
        // Damage_Manager is wired with a cool time of 1, the PlayerMove and the PauseUI.
        Add<Damage_Manager>(player, ("CoolTime", 1f), ("_playerMove", move), ("_pauseUI", p.pause));

        // The ring form changer: right button held, the mouse on a slice, released.
        var (ringPrefab, rings, icons) = Prototype.RingUi();
        var (models, particles) = Prototype.Forms(player);
        Add<MaterialChange>(player, ("materialFolder", Prototype.Folder<MaterialChange.Materials>(models, particles)),
            ("ringPartsPrefab", ringPrefab), ("ringpartsParent", rings), ("iconParent", icons));
        return player;
    }

    /// <summary>
    /// Both Follow and LookAt are the player; the axis names are Input Manager axes that the camera
    /// reads for orbiting.
    /// </summary>
    static GameObject FreeLook(string name, Transform target, string xAxis, string yAxis, int priority)
    {
        var go = Obj(name);
        var cam = go.AddComponent<CinemachineFreeLook>();
        cam.Follow = target;
        cam.LookAt = target;
        cam.m_XAxis.m_InputAxisName = xAxis;
        cam.m_YAxis.m_InputAxisName = yAxis;
        cam.Priority = priority;
        return go;
    }
}
