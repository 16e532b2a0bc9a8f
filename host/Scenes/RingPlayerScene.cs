/*
 * Builds the full ring-menu player test: ground, camera and ring UI, a player with Player_Manager
 * and its helpers, and an enemy. The enemy carries two heart images, a hit effect and a
 * MetalActionDebug that points back at the player. The helpers MetalAction, ScaleChange_Manager
 * and GlassActionA take the manager or the player object as a value. The manager's links back to
 * MetalAction and ScaleChange_Manager, and the event listeners, can only be set after those
 * helpers exist, so that wiring comes last.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The ring-menu player (Player_Manager with RingComand_Manager, MetalAction, ScaleChange_Manager
/// and GlassActionA) on ground, with an enemy that carries EnemyHP_Manager and its hearts.
/// </summary>
public static class RingPlayerScene
{
    public const string Name = "RingPlayer";

    public static void Build()
    {
        PlayerRig.Ground("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        Prototype.MainCamera(new Vector3(0, 4, -8), new Vector3(15, 0, 0));
        var (prefab, rings, icons) = Prototype.RingUi();

        var player = PlayerRig.Obj("Player", null, new Vector3(0, 0.5f, 0));
        player.tag = "METAL";
        // The player goes on its own layer. The following line turns off collisions between the
        // player layer and the heart layer for the whole physics world, not only for this object.
        player.layer = PlayerRig.PlayerLayer;
        Physics.IgnoreLayerCollision(PlayerRig.PlayerLayer, PlayerRig.HeartLayer);
        var rb = player.AddComponent<Rigidbody>();
        // Only X and Z rotation are frozen here, so the body can still turn about Y. The other two
        // ring scenes freeze all rotation.
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        var capsule = player.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 0.5f, 0);
        capsule.radius = 1f;
        var sphere = player.AddComponent<SphereCollider>();
        sphere.center = new Vector3(0, 0.5f, 0);
        // A second sphere collider shares the capsule's centre but is created disabled.
        sphere.enabled = false;
        var (models, particles) = Prototype.Forms(player);
        var folder = Prototype.Folder<RingComand_Manager.Materials>(models, particles);
        PlayerRig.Add<RingComand_Manager>(player, ("materialFolder", folder), ("ringPartsPrefab", prefab), ("ringpartsParent", rings), ("iconParent", icons));

        var dropEffect = PlayerRig.Obj("DropEffect", player.transform, default, false);
        var powerMetal = PlayerRig.Obj("Power_Metal", player.transform, default, false);
        // Power_Metal starts with zero X and Z scale, so it has no width until its scale is
        // changed.
        powerMetal.transform.localScale = new Vector3(0, 1, 0);
        var special = new Player_Manager.Specialbehavior
        {
            ironAction = new[] { new UnityEvent() }, rubberAction = new[] { new UnityEvent() }, glassAction = new[] { new UnityEvent() },
        };
        // The layer mask holds a single bit for the enemy layer; for example, an EnemyLayer of 8
        // would give 1 << 8 = 256.
        var manager = PlayerRig.Add<Player_Manager>(player, ("rgb", rb), ("MoveSpeed", 6f), ("Jump", 7f), ("RotateSpeed", 10f),
            ("RUBBERBoundSpeed", -5f), ("layermask", (LayerMask)(1 << Prototype.EnemyLayer)), ("SpecialAction", special), ("DropEffect", dropEffect));
        var metal = PlayerRig.Add<MetalAction>(player, ("Player", player), ("Impact", PlayerRig.Prefab("Impact")),
            ("HipDropTime", 0.3f), ("power_Metal", powerMetal));
        var scale = PlayerRig.Add<ScaleChange_Manager>(player, ("player", manager), ("NormalMoveSpeed", 6f), ("MoveSpeedChangeAmount", 3f),
            ("JumpChangeAmount", 6f), ("HipDropTime", 0.3f));
        var (body, eye, broke, particle) = Prototype.Glass(player);
        PlayerRig.Add<GlassActionA>(player, ("player", manager), ("breakModel", broke), ("playerGlass", models[2]), ("BreakSpeed", 10f),
            ("body_Glass", body), ("eye_Glass", eye), ("Broke_Glass", broke), ("Particle_Glass", particle), ("PlayerGlass", models[2]), ("HipDropTime", 0.3f));
        // The manager's links to MetalAction and ScaleChange_Manager are set directly here. Only
        // the iron and rubber events get listeners, so the glass event keeps no listener in this
        // scene.
        manager.MetalAction = metal;
        manager.scalechange_mag = scale;
        special.ironAction[0].AddListener(metal.METALAction);
        special.rubberAction[0].AddListener(scale.ScaleChange_Cont_Rubber);

        var enemy = PlayerRig.Obj("Enemy", null, new Vector3(3, 0.5f, 0));
        enemy.layer = Prototype.EnemyLayer;
        enemy.AddComponent<BoxCollider>();
        enemy.AddComponent<MeshRenderer>();
        // The heart array has two images and Enemy_HP is also given as 2.
        var hearts = new Image[2];
        for (int i = 0; i < 2; i++) hearts[i] = PlayerRig.Obj("EnemyHeart" + i, enemy.transform).AddComponent<Image>();
        PlayerRig.Add<EnemyHP_Manager>(enemy, ("Enemy_HP", 2), ("Enemy_Hearts", hearts));
        PlayerRig.Add<Damage_Effect_Manager>(enemy, ("effect", PlayerRig.Prefab("HitEffect")));
        PlayerRig.Add<MetalActionDebug>(enemy, ("Player", player));
    }
}
