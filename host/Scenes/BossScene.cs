/*
 * Builds the final boss arena by creating objects through PlayerRig and wiring components to each
 * other through field-name and value pairs. The player rig comes first, because its heart and the
 * sound object, pause UI and UISE found or made after it go into nearly every later component. The
 * boss stands at the origin, with eight Razor walls on a ring of radius 8 and their Neji screws on
 * a ring of radius 14. The screw gadgets sit at negative x, the knock-back zone at positive x and
 * the two hearts far out at z 80. Bolt and Screw give every screw the same socket, height,
 * collider and life.
 */
using Cinemachine;
using CriWare;
using UnityEngine;

/// <summary>
/// The final boss arena: the boss (FinalBossMove, BossStan) with its mouth and CheckerPos in the
/// middle, eight Razor walls around it each raised by its Neji screw further out, the explosions,
/// the stun and screw cameras, UISE, and around the arena the screw gadgets (NejiMaster,
/// ScrewPush, waNeji with the fall-back net, BossWallInvisible), the BossKB zone, the battle camera
/// rig and the two hearts of the heart phase.
/// </summary>
public static class BossScene
{
    public const string Name = "Boss";
    /// <summary>
    /// Player spawn, 20 units back along z from the boss at the origin.
    /// </summary>
    public static readonly Vector3 Start = new Vector3(0, 1.3f, -20);

    static GameObject player;
    /// <summary>
    /// Each call adds a new CriAtomSource, so calling it twice on one object gives that object two
    /// sources.
    /// </summary>
    static CriAtomSource Source(GameObject go) => go.AddComponent<CriAtomSource>();
    static Material Mat(string name) => new Material { name = name };

    public static void Build()
    {
        // 200 by 200 and 1 thick, centred half a unit down, so its top face is at y 0, where the
        // sockets stand.
        PlayerRig.Ground("Ground", Vector3.zero + new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        player = PlayerRig.Build(Start);
        var heart = player.transform.Find("MochiHeart").gameObject;
        // GameObject.Find returns null when no CRIWARE object exists, and that null is what UISE
        // then receives as soundManager.
        var sound = GameObject.Find("CRIWARE");
        var pause = Object.FindObjectOfType<PauseUI>();

        var uiseObj = PlayerRig.Obj("UISE");
        var uise = PlayerRig.Add<UISE>(uiseObj, ("soundManager", sound), ("cas", Source(uiseObj)), ("pui", pause), ("bgmAisacFloat", 0.5f));
        PlayerRig.ButtonSounds(uise, pause, 0, 1, 2, 2, 2);

        var boss = PlayerRig.Obj("FinalBoss");
        var bossSource = Source(boss);
        var mouth = PlayerRig.Obj("BossMouth", boss.transform, new Vector3(0, 2, 4));
        var checker = PlayerRig.Obj("CheckerPos", boss.transform, new Vector3(0, 1, 8));
        var confuse = PlayerRig.Obj("BossConfuse", boss.transform, new Vector3(0, 5, 0), false);
        Source(confuse).cueSheet = "Enemy_SFX";
        var explodes = new BossExplode[2];
        // Two explosion points, both at local (0, 3, 0) on the boss with a bound size of 3;
        // BossStan receives them as bex.
        for (int i = 0; i < 2; i++)
            explodes[i] = PlayerRig.Add<BossExplode>(PlayerRig.Obj("BossExplode" + i, boss.transform, new Vector3(0, 3, 0)),
                ("ExplodeParticle", PlayerRig.Prefab("Explosion")), ("ExplodeParticle_L", PlayerRig.Prefab("ExplosionLarge")), ("boundSize", new Vector3(3, 3, 3)));
        var walls = new Transform[8];
        for (int i = 0; i < 8; i++)
        {
            // Eight directions 45 degrees apart, with the screw on radius 14 and its razor on
            // radius 8 in the same direction. For example, i = 2 gives a = 90 degrees, Neji2 at
            // (14, 0, 0) and Razor2 at (8, 0, 0).
            float a = i * 45f * Mathf.Deg2Rad;
            var neji = Screw("Neji" + i, new Vector3(14 * Mathf.Sin(a), 0, 14 * Mathf.Cos(a)), ("razor", true));
            var razor = PlayerRig.Obj("Razor" + i, null, new Vector3(8 * Mathf.Sin(a), 0, 8 * Mathf.Cos(a)));
            // The child Main gets its own source, separate from the razor's cas source added
            // below.
            Source(PlayerRig.Obj("Main", razor.transform));
            var shooter = PlayerRig.Obj("RazorShooter" + i, razor.transform);
            shooter.AddComponent<MeshRenderer>();
            var wall = PlayerRig.Obj("RazorWall" + i, razor.transform, new Vector3(0, 1.5f, 0), false);
            var ps = PlayerRig.Obj("RazorSparks" + i, razor.transform);
            ps.AddComponent<ParticleSystem>();
            PlayerRig.Add<Razor>(razor, ("neji", neji), ("time", 6f), ("shooter", new[] { shooter }), ("ps", ps), ("wall", wall),
                ("mats", new[] { Mat("razor"), Mat("razorUsed") }), ("cas", Source(razor)));
            // walls keeps index i, so BossStan's wallsPos follows the same angular order as Neji0
            // to Neji7.
            walls[i] = razor.transform;
        }
        // Negative priorities keep these virtual cameras below Cinemachine's default of 10, so a
        // camera with default priority wins while both are live.
        var stanCamera = Vcam("StanCamera", -5);
        var nejiCamera = Vcam("NejiCamera", -100);
        // FinalBossMove is added before BossStan so it can be passed in as fbm; the Outline for ol
        // is added inline on the boss as well.
        var fbm = boss.AddComponent<FinalBossMove>();
        PlayerRig.Add<BossStan>(boss, ("mouthObj", mouth), ("mouthMoveAngle", 30f), ("CheckerPos", checker.transform), ("wallsPos", walls),
            ("stanTime", 3f), ("fbm", fbm), ("moveSpeed", 20f), ("life", 3f), ("confuse", confuse), ("StanCamera", stanCamera),
            ("NejiCamera", nejiCamera), ("ol", boss.AddComponent<Outline>()), ("bex", explodes), ("cas", bossSource), ("uise", uise));

        // The knock-back zone stands at (40, 1, 0) with pow 60 along up and receives both the
        // player and its heart.
        var kb = PlayerRig.Obj("BossKBZone", null, new Vector3(40, 1, 0));
        PlayerRig.Add<BossKB>(kb, ("matel", player), ("heart", heart), ("ccm", player.GetComponent<CharaCont_Manager>()), ("pow", 60f),
            ("halfSize", new Vector3(2, 2, 2)), ("direction", Vector3.up), ("distance", 0.1f));

        var master = PlayerRig.Obj("NejiMaster", null, new Vector3(-40, 0, 20));
        // Only the plate gets a MeshCollider; the frame has none.
        var parts = new[] { PlayerRig.Obj("NejiMasterPlate", master.transform, new Vector3(0, 3, 0)), PlayerRig.Obj("NejiMasterFrame", master.transform, new Vector3(0, 4, 0)) };
        parts[0].AddComponent<MeshCollider>();
        PlayerRig.Add<NejiMaster>(master, ("nejis", new[] { Screw("MasterNejiA", new Vector3(-44, 0, 20)), Screw("MasterNejiB", new Vector3(-36, 0, 20)) }),
            ("parts", parts), ("cas", Source(master)));

        // This is a Bolt, not a Screw, so it has no Neji and ScrewPush reads its LifeResource.
        // bottom at y 0.4 and top at y 1.8 bracket the head's standing height.
        var push = Bolt("WarpScrew", new Vector3(-40, 0, -20));
        PlayerRig.Add<ScrewPush>(push, ("lr", push.GetComponent<LifeResource>()), ("warp", true), ("cas", Source(push)),
            ("bottom", PlayerRig.Obj("WarpScrewBottom", null, new Vector3(-40, 0.4f, -20))), ("top", PlayerRig.Obj("WarpScrewTop", null, new Vector3(-40, 1.8f, -20))));

        // Extra mode pairs appended after the Neji's shared fields.
        Screw("SubNeji", new Vector3(-50, 0, 0), ("sub", true));
        Screw("DropNeji", new Vector3(-55, 0, 0), ("warp", true));

        var fallBack = PlayerRig.Add<FallBack>(PlayerRig.Obj("FallBackNet", null, new Vector3(0, -30, 0)), ("player", player));
        var warp = PlayerRig.Obj("WarpGate", null, new Vector3(40, 0, 40));
        // Added before the waNeji, whose cas is this same source fetched back with GetComponent.
        Source(warp);
        // The two screws stand 6 units short of the gate along z and 4 to either side. The target
        // (0, 1.3, 60) and the fall-back net are handed over together with the player.
        PlayerRig.Add<waNeji>(warp, ("neji", new[] { Screw("WarpNejiA", new Vector3(36, 0, 34)), Screw("WarpNejiB", new Vector3(44, 0, 34)) }),
            ("gate", PlayerRig.Obj("WarpGateDoor", warp.transform)), ("player", player), ("pos", new Vector3(40, 0, 40)),
            ("target", new Vector3(0, 1.3f, 60)), ("fb", fallBack), ("cas", warp.GetComponent<CriAtomSource>()));

        var invisible = PlayerRig.Obj("BossWallInvisible", null, new Vector3(-40, 0, 50));
        var marks = new GameObject[3];
        // Three marks at local x -1, 0 and 1, 3 units up, each with a MeshRenderer.
        for (int i = 0; i < 3; i++) (marks[i] = PlayerRig.Obj("WallMark" + i, invisible.transform, new Vector3(i - 1, 3, 0))).AddComponent<MeshRenderer>();
        // The socket sits on BossWallInvisible itself at (-40, 0, 50), so after the next line the
        // head stands at (-40, 1.8, 44) in the world.
        var wallNeji = Screw("WallNeji", new Vector3(-40, 0, 50), ("sub", true));
        // At rest where BossWallInvisible returns it after its count.
        wallNeji.transform.localPosition = new Vector3(0, 1.8f, -6);
        PlayerRig.Add<BossWallInvisible>(invisible, ("wallObj", PlayerRig.Obj("InvisibleWall", invisible.transform, new Vector3(0, 1.5f, 2))),
            ("nejiObj", wallNeji.gameObject), ("neji", wallNeji), ("mats", new[] { Mat("markOff"), Mat("markOn") }), ("marks", marks));

        // enemy and centerObj are both the boss.
        PlayerRig.Add<BossBattleCameraPosition>(PlayerRig.Obj("BossBattleCameraRig"), ("player", player), ("enemy", boss), ("centerObj", boss),
            ("y", 10f), ("z", 25f));

        var heartCam = Vcam("HeartCamera", -10);
        // The two hearts stand 30 apart at z 80 and share HeartCamera as their cvc.
        var bossHeart = HeartObject("BossHeart", new Vector3(0, 1, 80));
        PlayerRig.Add<BossHeartMove>(bossHeart, ("scale", 1.2f));
        // hideObjects holds the heart itself, and the UISE goes into the field named player.
        PlayerRig.Add<BossDefeat>(bossHeart, ("lr", bossHeart.GetComponent<LifeResource>()), ("hideObjects", new[] { bossHeart }),
            ("burstObjects", new[] { PlayerRig.Obj("HeartShellA", bossHeart.transform, new Vector3(1, 0, 0)), PlayerRig.Obj("HeartShellB", bossHeart.transform, new Vector3(-1, 0, 0)) }),
            ("burstPower", 300f), ("cvc", heartCam), ("clearText", PlayerRig.Obj("ClearText", null, default, false)),
            ("cas", bossHeart.GetComponent<CriAtomSource>()), ("player", uise));
        var breakHeart = HeartObject("BreakHeart", new Vector3(30, 1, 80));
        PlayerRig.Add<BossHeartBreak>(breakHeart, ("lr", breakHeart.GetComponent<LifeResource>()),
            ("objs", new[] { PlayerRig.Obj("HeartPieceA", breakHeart.transform, new Vector3(1, 0, 0)), PlayerRig.Obj("HeartPieceB", breakHeart.transform, new Vector3(-1, 0, 0)) }),
            ("pow", 300f), ("cvc", heartCam), ("clearCanvas", PlayerRig.Obj("ClearCanvas", null, default, false)),
            ("charaCont", player.GetComponent<CharaCont_Manager>()), ("cas", breakHeart.GetComponent<CriAtomSource>()), ("uise", uise));
    }

    /// <summary>
    /// Every virtual camera starts at (0, 20, -30); only its priority differs.
    /// </summary>
    static CinemachineVirtualCamera Vcam(string name, int priority)
    {
        var cam = PlayerRig.Obj(name, null, new Vector3(0, 20, -30)).AddComponent<CinemachineVirtualCamera>();
        cam.Priority = priority;
        return cam;
    }

    static GameObject HeartObject(string name, Vector3 at)
    {
        // A one-unit Ground block with HP 1 and its own source, which BossDefeat and
        // BossHeartBreak read back as lr and cas.
        var heart = PlayerRig.Ground(name, at, Vector3.one);
        heart.AddComponent<LifeResource>().HP = 1;
        Source(heart);
        return heart;
    }

    // A screw head standing out of its socket (local y 1.8), struck by a METAL landing on its top.
    static GameObject Bolt(string name, Vector3 socket)
    {
        // The socket is the parent, so the head stands 1.8 above the socket point; a socket at
        // (-40, 0, -20) puts the head at (-40, 1.8, -20).
        var holder = PlayerRig.Obj(name + "Socket", null, socket);
        var screw = PlayerRig.Obj(name, holder.transform, new Vector3(0, 1.8f, 0));
        // Each head is on the ground layer, with a solid BoxCollider and HP 99.
        screw.layer = PlayerRig.GroundLayer;
        screw.AddComponent<BoxCollider>();
        screw.AddComponent<LifeResource>().HP = 99;
        return screw;
    }

    /// <summary>
    /// Builds a Bolt, then adds a Neji with the shared lr, ol and cas fields, followed by any mode
    /// pairs such as razor, sub or warp.
    /// </summary>
    static Neji Screw(string name, Vector3 socket, params (string, object)[] mode)
    {
        var screw = Bolt(name, socket);
        var fields = new System.Collections.Generic.List<(string, object)> { ("lr", screw.GetComponent<LifeResource>()), ("ol", screw.AddComponent<Outline>()), ("cas", Source(screw)) };
        fields.AddRange(mode);
        return PlayerRig.Add<Neji>(screw, fields.ToArray());
    }
}
