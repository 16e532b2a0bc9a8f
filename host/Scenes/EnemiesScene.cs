/*
 * Builds the enemy test ground: one wide ground, the player rig, then each enemy at its own x,
 * mostly on z 0. Join must run first, because every builder reads the shared player, heart, sound
 * object, Damage_Manager and life orb prefab from static fields. AnimCan refills those fields, so
 * other stages can reuse the Animator enemies. Unity components are added directly, while game
 * components get their fields through PlayerRig.Add or StandIn.Engine.Set by name. Objects spawned
 * at run time are turned into prefabs with StandIn.Engine.Prefab.
 */
using System.Collections.Generic;
using CriWare;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The enemies on one wide ground with the player rig: each enemy stands at its own x, far from the
/// others, with the prefabs it spawns (life orbs, squashed remains, bullets, bomb copies) as assets.
/// </summary>
public static class EnemiesScene
{
    public const string Name = "Enemies";

    static GameObject player, heart, sound;
    static GameObject orb;
    static Damage_Manager damage;

    public static void Build()
    {
        // Centred at x 200 and 600 wide, the ground spans x -100 to 500 and z -100 to 100, with
        // its top at y 0.
        PlayerRig.Ground("Ground", new Vector3(200, -0.5f, 0), new Vector3(600, 1, 200));
        Join(PlayerRig.Build(new Vector3(0, 1.3f, 0)));

        Roller<CanMove, CanHit>("Can", 40);
        Roller<DrumMove, DrumHit>("Drum", 80);
        // The corner pair sits one unit inside the ground's edges: EdgeCan at (499, 99) and
        // EdgeDrum at (-99, -99).
        Roller<CanMove, CanHit>("EdgeCan", 499, 99);
        Roller<DrumMove, DrumHit>("EdgeDrum", -99, -99);
        AnimCan("AnimCan", new Vector3(120, 0.5f, 0), player, damage);
        Animated<EnemyDrum_Dalmemex>("AnimDrum", new Vector3(135, 0.5f, 0), new[] { "Eye" }, new[] { "AngryEye" }, "DrumArmature", "pressDrum");
        Bird(160);
        Bombei(200);
        // The gate is built before both Trabasami, which take it as their mouth entry.
        var gate = MouthGate(300);
        Trabasami("Trabasami", new Vector3(240, 1, 0), false, gate);
        var fire = Trabasami("ToraFire", new Vector3(280, 1, 0), true, gate);
        // A second full ToraFire, built at the same point and made into a prefab, becomes the
        // first one's instObj; building it runs Orbs and adds all its parts again.
        StandIn.Engine.Set(fire.GetComponent<TrabasamiNav>(), "instObj", StandIn.Engine.Prefab(Trabasami("ToraFire", new Vector3(280, 1, 0), true, gate)));
        Others(340);
        Brivaria(400);
        Slime(-40);
    }

    // The slime patrols its two points and chases the player near it; a landing on it beats it.
    static void Slime(float x)
    {
        // The patrol points lie 10 units each way along z; the LifeResource keeps its default HP.
        var slime = PlayerRig.Obj("Slime", null, new Vector3(x, 0.5f, 0));
        slime.layer = PlayerRig.GroundLayer;
        slime.AddComponent<BoxCollider>().isTrigger = true;
        slime.AddComponent<LifeResource>();
        PlayerRig.Add<SlimeController>(slime, ("points", new[] { PlayerRig.Obj("SlimePointA", null, new Vector3(x, 0.5f, 10)).transform,
            PlayerRig.Obj("SlimePointB", null, new Vector3(x, 0.5f, -10)).transform }));
    }

    /// <summary>Takes the player rig the enemies are wired to, with the Damage_Manager and the life orb they share.</summary>
    public static void Join(GameObject rig)
    {
        // Every builder after this reads these statics, so Join has to run before any of them.
        player = rig;
        heart = player.transform.Find("MochiHeart").gameObject;
        sound = GameObject.Find("CRIWARE");
        var ui = GameObject.Find("PauseUI");
        // The Damage_Manager goes on the PauseUI object with a one-second CoolTime;
        // GameObject.Find needs that object to be active.
        damage = PlayerRig.Add<Damage_Manager>(ui, ("CoolTime", 1f), ("_pauseUI", ui.GetComponent<PauseUI>()));
        // Every later Orbs and Grass call uses the orb prefab made here.
        orb = OrbPrefab();
    }

    // The Brivaria creatures: the roller, the jaws, the biting tiger, the gear and the pair of poles.
    static void Brivaria(float x)
    {
        PlayerRig.Add<PlayerChaseBrivaria>(PlayerRig.Obj("BrivariaRoller", null, new Vector3(x, 1, 10)), ("player", player), ("walkTime", 0.2f));
        // There are two jaws: On with numa 150, and Under, which leaves numa at its own default.
        PlayerRig.Add<MouthMoveBrivaria>(PlayerRig.Obj("BrivariaMouthOn", null, new Vector3(x + 5, 2, 10)), ("myStatus", MouthMoveBrivaria.status.On), ("numa", 150f));
        PlayerRig.Add<MouthMoveBrivaria>(PlayerRig.Obj("BrivariaMouthUnder", null, new Vector3(x + 5, 1, 10)), ("myStatus", MouthMoveBrivaria.status.Under));
        PlayerRig.Obj("BrivariaGear", null, new Vector3(x + 10, 1, 10)).AddComponent<GearMoveBrivaria>();

        var tora = PlayerRig.Obj("BrivariaTora", null, new Vector3(x + 20, 1, 0));
        // Scaled to 3 by 2 by 3 with a trigger collider; the gear and jaw objects are its
        // children, so they take on the scale.
        tora.transform.localScale = new Vector3(3, 2, 3);
        tora.AddComponent<BoxCollider>().isTrigger = true;
        PlayerRig.Add<BrivariaToraAttack>(tora, ("forFloorHeight", -0.5f), ("higher", 2f), ("Gear", PlayerRig.Obj("BrivariaToraGear", tora.transform)),
            ("MouseOn", PlayerRig.Obj("BrivariaToraJawOn", tora.transform)), ("MouseUnder", PlayerRig.Obj("BrivariaToraJawUnder", tora.transform)),
            ("beforeTime", 0.3f), ("beforeWaitTime", 0.2f), ("biteTime", 0.3f), ("afterWaitTime", 0.5f), ("backTime", 0.5f),
            ("playerCol", player.GetComponent<CharacterController>()));

        // One PoleSegment with its five named parts is made a prefab and passed to both poles as
        // mainBody.
        var segment = PlayerRig.Obj("PoleSegment");
        var parts = new GameObject[5];
        string[] names = { "Body", "TopNeedle", "SideNeedle", "Mark", "Eye" };
        for (int i = 0; i < 5; i++) parts[i] = PlayerRig.Obj(names[i], segment.transform);
        PlayerRig.Add<BrivariaPoleNeedleControl>(segment, ("body", parts[0]), ("topNeedle", parts[1]), ("sideNeedle", parts[2]), ("mark", parts[3]), ("eye", parts[4]));
        StandIn.Engine.Prefab(segment);
        var poles = new BrivariaPoleMaster[2];
        for (int i = 0; i < 2; i++)
        {
            var pole = PlayerRig.Obj("BrivariaPole" + (i == 0 ? "A" : "B"), null, new Vector3(x + 40 + 10 * i, 0, 0));
            pole.layer = PlayerRig.GroundLayer;
            pole.AddComponent<BoxCollider>();
            pole.AddComponent<LifeResource>().HP = 99;
            // Each pole starts at step 1 of 2 with two body statuses, and only the first has a
            // needle.
            poles[i] = PlayerRig.Add<BrivariaPoleMaster>(pole, ("Mstatus", new[] { new BrivariaPoleMaster.BodyStatus { needle = true }, new BrivariaPoleMaster.BodyStatus() }),
                ("mainBody", segment), ("nowStep", 1), ("maxStep", 2));
        }
        // The pair is linked after the loop, because neither pole exists while the other one is
        // being built.
        poles[0].pearPole = poles[1].gameObject;
        poles[1].pearPole = poles[0].gameObject;
    }

    // The LifeResource targets of the METAL landing: the hip-drop ground and its walker, the damage dummy, the bin, the grass.
    static void Others(float x)
    {
        // Half a unit tall and centred at y 0.25, so it rests on the ground's top at y 0.
        var patch = PlayerRig.Ground("HipDropGround", new Vector3(x, 0.25f, 0), new Vector3(4, 0.5f, 4));
        patch.AddComponent<LifeResource>().HP = 99;
        PlayerRig.Add<HipDropGroundA>(patch, ("Player", player));
        var walker = PlayerRig.Obj("GroundWalker", null, new Vector3(x + 6, 1, 0));
        walker.AddComponent<NavMeshAgent>();
        PlayerRig.Add<NvmeshTest>(walker, ("hipDropGroundA", patch));

        var dummy = PlayerRig.Ground("DamageDummy", new Vector3(x + 12, 1, 0), new Vector3(1, 2, 1));
        // The dummy is heavy at mass 100, has its rotation frozen and has HP 2.
        var dummyBody = dummy.AddComponent<Rigidbody>();
        dummyBody.constraints = RigidbodyConstraints.FreezeRotation;
        dummyBody.mass = 100f;
        dummy.AddComponent<LifeResource>().HP = 2;
        PlayerRig.Add<DamageTest>(dummy, ("effect", PlayerRig.Prefab("DamageEffect")));

        var bin = PlayerRig.Ground("Gomibako", new Vector3(x + 18, 0.5f, 0), Vector3.one);
        bin.AddComponent<Rigidbody>();
        bin.AddComponent<LifeResource>().HP = 99;
        PlayerRig.Add<Gomibako>(bin, ("Player", player));

        var grass = PlayerRig.Obj("Grass", null, new Vector3(x + 24, 0.5f, 0));
        grass.transform.localScale = new Vector3(4, 1, 4);
        grass.AddComponent<BoxCollider>().isTrigger = true;
        // The grass spawns the same shared orb prefab as the generators.
        PlayerRig.Add<Grass>(grass, ("LifeOrb", orb));
    }

    static void Bombei(float x)
    {
        var bombei = PlayerRig.Obj("Bombei", null, new Vector3(x, 1, 0));
        bombei.layer = PlayerRig.GroundLayer;
        bombei.AddComponent<BoxCollider>().isTrigger = true;
        var life = bombei.AddComponent<LifeResource>();
        life.HP = 1;
        var parts = new[] { PlayerRig.Obj("BombeiShell", bombei.transform, new Vector3(0, 0.5f, 0)), PlayerRig.Obj("BombeiFuse", bombei.transform, new Vector3(0, 1, 0)) };
        // The mask holds only the ground layer's bit; if GroundLayer were 8, the mask would be 1
        // << 8 = 256.
        PlayerRig.Add<BombeiAction>(bombei, ("parts", parts), ("lr", life), ("mask", (LayerMask)(1 << PlayerRig.GroundLayer)), ("pow", 300f));
        PlayerRig.Add<BombeiEye>(PlayerRig.Obj("BombeiEye", bombei.transform, new Vector3(0, 0.5f, 0.5f)), ("parent", bombei), ("player", player));
        // A LifeResource with HP 3, placed 10 along x and 5 along z from Bombei, about 11.2 units
        // away.
        var neighbour = PlayerRig.Ground("BombeiNeighbour", new Vector3(x + 10, 0.5f, 5), Vector3.one);
        neighbour.AddComponent<LifeResource>().HP = 3;
    }

    // A tiger-mouth gate: the mouth swings until a bomb breaks it, and the wall behind it goes.
    static GameObject MouthGate(float x)
    {
        var gate = PlayerRig.Obj("ToraMouth", null, new Vector3(x, 1, 0));
        // The source is added before ToraMouthBreak so that its cas can fetch it back.
        gate.AddComponent<CriAtomSource>();
        var mouth = PlayerRig.Obj("ToraMouthJaw", gate.transform, new Vector3(0, 1, 0));
        var wall = PlayerRig.Obj("ToraMouthWall", gate.transform);
        // The wall is 1 thick, 3 high and 6 wide, with a solid collider.
        wall.transform.localScale = new Vector3(1, 3, 6);
        wall.AddComponent<BoxCollider>();
        PlayerRig.Add<ToraMouthBreak>(gate, ("mouthObj", mouth), ("wallObj", wall), ("dir", 30f), ("cas", gate.GetComponent<CriAtomSource>()));
        return gate;
    }

    // The biting trap: model (TrabasamiAnime with gear and mouth) first, then star, parts and sources.
    public static GameObject Trabasami(string name, Vector3 at, bool bomb, GameObject gate)
    {
        var root = PlayerRig.Obj(name, null, at);
        root.layer = PlayerRig.GroundLayer;
        root.AddComponent<NavMeshAgent>().speed = 3f;
        root.AddComponent<BoxCollider>().isTrigger = true;
        root.AddComponent<LifeResource>().HP = 99;
        // Orbs reads the static orb, so Join or AnimCan must have run before this.
        Orbs(root, 2);
        var model = PlayerRig.Obj(name + "Model", root.transform);
        var gear = PlayerRig.Obj(name + "Gear", model.transform);
        var jaw = PlayerRig.Obj(name + "Jaw", model.transform);
        PlayerRig.Add<TrabasamiAnime>(model, ("gear", gear), ("mouth", jaw), ("gearAnime", true), ("eatAnime", true));
        var parts = new[] { PlayerRig.Obj(name + "Top", root.transform, new Vector3(0, 0.5f, 0)), PlayerRig.Obj(name + "Bottom", root.transform, new Vector3(0, -0.5f, 0)) };
        foreach (var part in parts) part.AddComponent<MeshRenderer>();
        // Three child sources: index 0 is both casObj and cas, index 1 is gearS and index 2 is
        // staS.
        var sources = new CriAtomSource[3];
        for (int i = 0; i < 3; i++) sources[i] = PlayerRig.Obj(name + "Source" + i, root.transform).AddComponent<CriAtomSource>();
        // The effect prefabs are named after the trap, for example ToraFireSpawnEffect and
        // ToraFireBlastEffect.
        var effects = new[] { PlayerRig.Prefab(name + "SpawnEffect"), PlayerRig.Prefab(name + "BlastEffect") };
        // Only a bomb trap gets its parts as bombParts; the others get an empty array, not null.
        PlayerRig.Add<TrabasamiNav>(root, ("target", player), ("searchTimeTarget", PlayerRig.Obj(name + "Home", null, at)),
            ("star", PlayerRig.Obj(name + "Star", null, at + new Vector3(0, 2, 0), false)), ("MochiHeart", heart), ("distance", 8f), ("parts", parts),
            ("_damage_mag", damage), ("_characont_mag", player.GetComponent<CharaCont_Manager>()), ("soundManager", sound),
            ("casObj", sources[0].gameObject), ("cas", sources[0]), ("gearS", sources[1]), ("staS", sources[2]), ("bomb", bomb),
            ("mats", new[] { new Material { name = "fire" }, new Material { name = "fire" } }), ("bombParts", bomb ? parts : new GameObject[0]),
            ("mouth", new[] { gate }), ("effect", effects));
        return root;
    }

    /// <summary>
    /// The Animator can, here and on other stages: it chases the target and reports its hits to the
    /// Damage_Manager. Its controller leads each trigger to a state; a hit leaves it confused.
    /// </summary>
    public static GameObject AnimCan(string name, Vector3 at, GameObject target, Damage_Manager hits)
    {
        (player, damage, orb) = (target, hits, OrbPrefab());
        // The tuple line above replaces the shared player, Damage_Manager and orb prefab, so every
        // enemy built after this call, here or on the calling stage, uses them.
        return Animated<EnemyCan_Dalmemex>(name, at, new[] { "LeftEye", "RightEye" }, new[] { "LeftAngryEye", "RightAngryEye" }, "CanArmature", "pressCan");
    }

    // The Animator can and drum: the animation events (StartChase, OnConfuse, Death, ...) are the scene's to call;
    // the controller leads each trigger to its state: Hit into the confusion, EndConfuse to its end.
    static GameObject Animated<T>(string name, Vector3 at, string[] eyes, string[] angry, string armature, string remainsField) where T : Component
    {
        var root = PlayerRig.Obj(name, null, at);
        root.layer = PlayerRig.GroundLayer;
        // Maps each trigger to a state. With CanArmature, Hit leads to CanArmature_ConfuseStart
        // and EndConfuse to CanArmature_ConfuseEnd, while Awake, Exit, Death, Damage_1 and
        // Damage_2 lead to CanArmature_ followed by their own name.
        var controller = new Dictionary<string, string> { ["Hit"] = armature + "_ConfuseStart", ["EndConfuse"] = armature + "_ConfuseEnd" };
        foreach (var trigger in new[] { "Awake", "Exit", "Death", "Damage_1", "Damage_2" }) controller[trigger] = armature + "_" + trigger;
        // StandIn.Engine.Set puts the map into the Animator's m_Controller.
        StandIn.Engine.Set(root.AddComponent<Animator>(), "m_Controller", controller);
        var rb = root.AddComponent<Rigidbody>();
        // With rotation frozen, collisions push the mass-50 body without turning it.
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        rb.mass = 50f;
        root.AddComponent<BoxCollider>();
        root.AddComponent<LifeResource>().HP = 99;
        Orbs(root, 2);
        root.AddComponent<CriAtomSource>();
        foreach (var eye in eyes) PlayerRig.Obj(eye, root.transform);
        // The angry eyes are made with false as the last argument; the normal eyes are not.
        foreach (var eye in angry) PlayerRig.Obj(eye, root.transform, default, false);
        var arm = PlayerRig.Obj(armature, root.transform);
        arm.AddComponent<CriAtomSource>();
        var stars = PlayerRig.Obj(name + "Stars", root.transform, new Vector3(0, 1, 0));
        stars.AddComponent<CriAtomSource>();
        var confuse = PlayerRig.Obj(name + "Confuse", root.transform, new Vector3(0, 1, 0), false);
        // The remains prefab is passed under remainsField, which is pressCan or pressDrum.
        var remains = PlayerRig.Obj(name + "Remains");
        remains.AddComponent<EnemyDeath_Dalmemex>();
        StandIn.Engine.Prefab(remains);
        // The armature goes in twice, under its own name and with a lowercase first letter, for
        // example CanArmature and canArmature.
        var mover = PlayerRig.Add<T>(root, ("player", player), ("findArea", 8f), ("chasePower", 1000f), ("chaseTime", 5f), ("confuseTime", 2f),
            ("confuseObj", confuse), (armature, arm), ("ConfuseStars", stars), (char.ToLower(armature[0]) + armature.Substring(1), arm),
            (remainsField, remains), ("_damage_mag", damage));
        // Only the drum gets the sound object, set through its soundManeger field after Add.
        if (mover is EnemyDrum_Dalmemex) StandIn.Engine.Set(mover, "soundManeger", sound);
        return root;
    }

    // The bird: it patrols two points (EnemyPatrolA), takes off when the patrol spots the player and shoots.
    static void Bird(float x)
    {
        var bullet = PlayerRig.Obj("BirdBullet");
        // The bullet has no gravity, a 0.2 radius and speed 8, and is made a prefab before
        // BirdEnemy receives it as bullet.
        bullet.AddComponent<Rigidbody>().useGravity = false;
        bullet.AddComponent<SphereCollider>().radius = 0.2f;
        PlayerRig.Add<BirdBullet>(bullet, ("speed", 8f));
        StandIn.Engine.Prefab(bullet);

        var bird = PlayerRig.Obj("Bird", null, new Vector3(x, 1, 0));
        bird.layer = PlayerRig.GroundLayer;
        bird.AddComponent<BoxCollider>().isTrigger = true;
        bird.AddComponent<Animator>();
        bird.AddComponent<LifeResource>().HP = 1;
        // The route points lie 5 units each way along z.
        var route = new[] { PlayerRig.Obj("BirdRouteA", null, new Vector3(x, 1, 5)).transform, PlayerRig.Obj("BirdRouteB", null, new Vector3(x, 1, -5)).transform };
        var patrol = PlayerRig.Add<EnemyPatrolA>(bird, ("Player", player), ("PatrolRoute", route), ("enemySeachDirection", 10f),
            ("runSpeed", 4f), ("walkSpeed", 2f));
        // The muzzle, one unit forward along z, is passed as both muzzle and Gun; the patrol above
        // goes to BirdEnemy as enemyPatrol.
        var muzzle = PlayerRig.Obj("BirdMuzzle", bird.transform, new Vector3(0, 0, 1));
        PlayerRig.Add<BirdEnemy>(bird, ("player", player), ("bullet", bullet), ("muzzle", muzzle.transform), ("Gun", muzzle),
            ("eyes", PlayerRig.Obj("BirdEyes", bird.transform, default, false)), ("enemyPatrol", patrol));
    }

    /// <summary>The life orb prefab that LifeOrbGenerator and Grass spawn.</summary>
    public static GameObject OrbPrefab()
    {
        var orb = PlayerRig.Obj("LifeOrb");
        orb.AddComponent<Rigidbody>();
        // The orb starts with its SphereCollider switched off.
        orb.AddComponent<SphereCollider>().enabled = false;
        PlayerRig.Add<LifeOrb>(orb, ("wait", 1f), ("addedSpeed", 0.5f), ("maxSpeed", 20f), ("dist", 1f));
        // Returns what Prefab gives back; callers store that value and hand it to the spawners.
        return StandIn.Engine.Prefab(orb);
    }

    /// <summary>
    /// Two entries: count orbs of size 0.3 with score 1, then one orb of size 0.5 with score 3.
    /// Roller asks for a count of 3, while Trabasami and the Animator enemies ask for 2.
    /// </summary>
    static LifeOrbGenerator Orbs(GameObject go, int count) =>
        PlayerRig.Add<LifeOrbGenerator>(go, ("orbObj", orb), ("pow", 300f), ("highLow", new Vector2(0.8f, 1.2f)),
            ("oagn", new[] { new LifeOrbGenerator.OrbAndGeneratNum { count = count, size = 0.3f, score = 1 },
                new LifeOrbGenerator.OrbAndGeneratNum { count = 1, size = 0.5f, score = 3 } }));

    // The rolling can and drum (and a pair at the ground's corners): root (agent, mover, orbs, own source) > dir > scale > body (LifeResource, hit trigger).
    static GameObject Roller<TMove, THit>(string name, float x, float z = 0) where TMove : Component where THit : Component
    {
        // The root stands at y 1.05, and dir, scale and body nest under it in that order.
        var root = PlayerRig.Obj(name, null, new Vector3(x, 1.05f, z));
        root.AddComponent<NavMeshAgent>();
        root.AddComponent<CriAtomSource>();
        Orbs(root, 3);
        var dir = PlayerRig.Obj(name + "Dir", root.transform);
        var scale = PlayerRig.Obj(name + "Scale", dir.transform);
        var body = PlayerRig.Obj(name + "Body", scale.transform);
        body.layer = PlayerRig.GroundLayer;
        body.AddComponent<BoxCollider>().isTrigger = true;
        // Only the body is scaled, to 1.5, so its trigger grows with it.
        body.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        body.AddComponent<LifeResource>().HP = 99;
        var stars = PlayerRig.Obj(name + "Stars", root.transform, new Vector3(0, 1.5f, 0), false);
        stars.AddComponent<CriAtomSource>();
        var chaser = PlayerRig.Obj(name + "Chaser", root.transform);
        var eyes = new GameObject[3][];
        // Three one-eye groups for normal, angry and confused; only the first is made active (i ==
        // 0).
        for (int i = 0; i < 3; i++) eyes[i] = new[] { PlayerRig.Obj(name + "Eye" + i, body.transform, default, i == 0) };
        PlayerRig.Add<TMove>(root, ("searchSize", 10f), ("lostSize", 15f), ("player", player), ("playerHeart", heart), ("dirObj", dir),
            ("scaleObj", scale), ("bodyObj", body), ("confuseObj", stars), ("normalEyes", eyes[0]), ("angryEyes", eyes[1]), ("confuseEyes", eyes[2]),
            ("audio", root.GetComponent<CriAtomSource>()), ("chasers", chaser.AddComponent<CriAtomSource>()));
        // A DrumMove is given the sound object after Add; a CanMove is not.
        if (root.GetComponent<DrumMove>() != null) StandIn.Engine.Set(root.GetComponent<DrumMove>(), "soundManeger", sound);
        // THit sits on the body and gets the root back as parentObj; the player object fills both
        // player and playerCollider.
        PlayerRig.Add<THit>(body, ("parentObj", root), ("player", player), ("playerCollider", player));
        return root;
    }
}
