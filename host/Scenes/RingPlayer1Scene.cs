/*
 * Builds a test scene with a large ground slab, a main camera, the ring UI pieces and one player
 * object. The player gets a rigidbody locked against all rotation and a capsule collider.
 * RingComand_Manager1 and then Player_Manager1 are added to it with named settings.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The older ring-menu player: Player_Manager1 with RingComand_Manager1, E for the material's action.
/// </summary>
public static class RingPlayer1Scene
{
    public const string Name = "RingPlayer1";

    public static void Build()
    {
        PlayerRig.Ground("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        Prototype.MainCamera(new Vector3(0, 4, -8), new Vector3(15, 0, 0));
        var (prefab, rings, icons) = Prototype.RingUi();
        var player = PlayerRig.Obj("Player", null, new Vector3(0, 0.5f, 0));
        player.tag = "METAL";
        var rb = player.AddComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        var capsule = player.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 0.5f, 0);
        capsule.radius = 1f;
        // The form models and particles from Prototype.Forms are wrapped into a
        // RingComand_Manager1.Materials folder, which the ring manager receives as materialFolder.
        var (models, particles) = Prototype.Forms(player);
        PlayerRig.Add<RingComand_Manager1>(player, ("materialFolder", Prototype.Folder<RingComand_Manager1.Materials>(models, particles)),
            ("ringPartsPrefab", prefab), ("ringpartsParent", rings), ("iconParent", icons));
        // Each material action gets a single new UnityEvent, and this scene adds no listener to
        // any of them. The arrays still hold exactly one entry each for iron, rubber and glass.
        var special = new Player_Manager1.Specialbehavior
        {
            ironAction = new[] { new UnityEvent() }, rubberAction = new[] { new UnityEvent() }, glassAction = new[] { new UnityEvent() },
        };
        PlayerRig.Add<Player_Manager1>(player, ("rgb", rb), ("MoveSpeed", 6f), ("Jump", 7f), ("RUBBERBoundSpeed", -5f), ("RotateSpeed", 10f),
            ("SpecialAction", special));
    }
}
