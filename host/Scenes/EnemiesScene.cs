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
        PlayerRig.Ground("Ground", new Vector3(200, -0.5f, 0), new Vector3(600, 1, 200));
        player = PlayerRig.Build(new Vector3(0, 1.3f, 0));
        heart = player.transform.Find("MochiHeart").gameObject;
        sound = GameObject.Find("CRIWARE");
        var ui = GameObject.Find("PauseUI");
        damage = PlayerRig.Add<Damage_Manager>(ui, ("CoolTime", 1f), ("_pauseUI", ui.GetComponent<PauseUI>()));

        orb = PlayerRig.Obj("LifeOrb");
        orb.AddComponent<Rigidbody>();
        orb.AddComponent<SphereCollider>().enabled = false;
        PlayerRig.Add<LifeOrb>(orb, ("wait", 1f), ("addedSpeed", 0.5f), ("maxSpeed", 20f), ("dist", 1f));
        StandIn.Engine.Prefab(orb);

        Roller<CanMove, CanHit>("Can", 40);
        Roller<DrumMove, DrumHit>("Drum", 80);
        Animated<EnemyCan_Dalmemex>("AnimCan", 120, new[] { "LeftEye", "RightEye" }, new[] { "LeftAngryEye", "RightAngryEye" }, "CanArmature", "pressCan");
        Animated<EnemyDrum_Dalmemex>("AnimDrum", 135, new[] { "Eye" }, new[] { "AngryEye" }, "DrumArmature", "pressDrum");
        Bird(160);
    }

    // The Animator can and drum: the animation events (StartChase, OnConfuse, Death, ...) are the scene's to call.
    static GameObject Animated<T>(string name, float x, string[] eyes, string[] angry, string armature, string remainsField) where T : Component
    {
        var root = PlayerRig.Obj(name, null, new Vector3(x, 0.5f, 0));
        root.layer = PlayerRig.GroundLayer;
        root.AddComponent<Animator>();
        var rb = root.AddComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        rb.mass = 50f;
        root.AddComponent<BoxCollider>();
        root.AddComponent<LifeResource>().HP = 99;
        Orbs(root, 2);
        root.AddComponent<CriAtomSource>();
        foreach (var eye in eyes) PlayerRig.Obj(eye, root.transform);
        foreach (var eye in angry) PlayerRig.Obj(eye, root.transform, default, false);
        var arm = PlayerRig.Obj(armature, root.transform);
        arm.AddComponent<CriAtomSource>();
        var stars = PlayerRig.Obj(name + "Stars", root.transform, new Vector3(0, 1, 0));
        stars.AddComponent<CriAtomSource>();
        var confuse = PlayerRig.Obj(name + "Confuse", root.transform, new Vector3(0, 1, 0), false);
        var remains = PlayerRig.Obj(name + "Remains");
        remains.AddComponent<EnemyDeath_Dalmemex>();
        StandIn.Engine.Prefab(remains);
        var mover = PlayerRig.Add<T>(root, ("player", player), ("findArea", 8f), ("chasePower", 1000f), ("chaseTime", 5f), ("confuseTime", 2f),
            ("confuseObj", confuse), (armature, arm), ("ConfuseStars", stars), (char.ToLower(armature[0]) + armature.Substring(1), arm),
            (remainsField, remains), ("_damage_mag", damage));
        if (mover is EnemyDrum_Dalmemex) StandIn.Engine.Set(mover, "soundManeger", sound);
        return root;
    }

    // The bird: it patrols two points (EnemyPatrolA), takes off when the patrol spots the player and shoots.
    static void Bird(float x)
    {
        var bullet = PlayerRig.Obj("BirdBullet");
        bullet.AddComponent<Rigidbody>().useGravity = false;
        bullet.AddComponent<SphereCollider>().radius = 0.2f;
        PlayerRig.Add<BirdBullet>(bullet, ("speed", 8f));
        StandIn.Engine.Prefab(bullet);

        var bird = PlayerRig.Obj("Bird", null, new Vector3(x, 1, 0));
        bird.layer = PlayerRig.GroundLayer;
        bird.AddComponent<BoxCollider>().isTrigger = true;
        bird.AddComponent<Animator>();
        bird.AddComponent<LifeResource>().HP = 1;
        var route = new[] { PlayerRig.Obj("BirdRouteA", null, new Vector3(x, 1, 5)).transform, PlayerRig.Obj("BirdRouteB", null, new Vector3(x, 1, -5)).transform };
        var patrol = PlayerRig.Add<EnemyPatrolA>(bird, ("Player", player), ("PatrolRoute", route), ("enemySeachDirection", 10f),
            ("runSpeed", 4f), ("walkSpeed", 2f));
        var muzzle = PlayerRig.Obj("BirdMuzzle", bird.transform, new Vector3(0, 0, 1));
        PlayerRig.Add<BirdEnemy>(bird, ("player", player), ("bullet", bullet), ("muzzle", muzzle.transform), ("Gun", muzzle),
            ("eyes", PlayerRig.Obj("BirdEyes", bird.transform, default, false)), ("enemyPatrol", patrol));
    }

    static LifeOrbGenerator Orbs(GameObject go, int count) =>
        PlayerRig.Add<LifeOrbGenerator>(go, ("orbObj", orb), ("pow", 300f), ("highLow", new Vector2(0.8f, 1.2f)),
            ("oagn", new[] { new LifeOrbGenerator.OrbAndGeneratNum { count = count, size = 0.3f, score = 1 },
                new LifeOrbGenerator.OrbAndGeneratNum { count = 1, size = 0.5f, score = 3 } }));

    // The rolling can and drum: root (agent, mover, orbs, own source) > dir > scale > body (LifeResource, hit trigger).
    static GameObject Roller<TMove, THit>(string name, float x) where TMove : Component where THit : Component
    {
        var root = PlayerRig.Obj(name, null, new Vector3(x, 1.05f, 0));
        root.AddComponent<NavMeshAgent>();
        root.AddComponent<CriAtomSource>();
        Orbs(root, 3);
        var dir = PlayerRig.Obj(name + "Dir", root.transform);
        var scale = PlayerRig.Obj(name + "Scale", dir.transform);
        var body = PlayerRig.Obj(name + "Body", scale.transform);
        body.layer = PlayerRig.GroundLayer;
        body.AddComponent<BoxCollider>().isTrigger = true;
        body.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        body.AddComponent<LifeResource>().HP = 99;
        var stars = PlayerRig.Obj(name + "Stars", root.transform, new Vector3(0, 1.5f, 0), false);
        stars.AddComponent<CriAtomSource>();
        var chaser = PlayerRig.Obj(name + "Chaser", root.transform);
        var eyes = new GameObject[3][];
        for (int i = 0; i < 3; i++) eyes[i] = new[] { PlayerRig.Obj(name + "Eye" + i, body.transform, default, i == 0) };
        PlayerRig.Add<TMove>(root, ("searchSize", 10f), ("lostSize", 15f), ("player", player), ("playerHeart", heart), ("dirObj", dir),
            ("scaleObj", scale), ("bodyObj", body), ("confuseObj", stars), ("normalEyes", eyes[0]), ("angryEyes", eyes[1]), ("confuseEyes", eyes[2]),
            ("audio", root.GetComponent<CriAtomSource>()), ("chasers", chaser.AddComponent<CriAtomSource>()));
        if (root.GetComponent<DrumMove>() != null) StandIn.Engine.Set(root.GetComponent<DrumMove>(), "soundManeger", sound);
        PlayerRig.Add<THit>(body, ("parentObj", root), ("player", player), ("playerCollider", player));
        return root;
    }
}
