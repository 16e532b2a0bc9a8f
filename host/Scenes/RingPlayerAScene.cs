/*
 * Builds the scene for the MaterialChangeA and PlayerMoveA pair: a ground tagged "Ground", a main
 * camera handed to the mover and the ring UI. The player has a rotation-locked rigidbody and a
 * default capsule. Each of the three material actions is wired to the mover's DebugAction.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The ring variant PlayerMoveA with MaterialChangeA: walk, mouse yaw with the orbiting camera,
/// jump from "Ground", and E for the selected material's action.
/// </summary>
public static class RingPlayerAScene
{
    public const string Name = "RingPlayerA";

    public static void Build()
    {
        // Only this ring scene sets the "Ground" tag on the ground; the other two keep whatever
        // PlayerRig.Ground returns.
        PlayerRig.Ground("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200)).tag = "Ground";
        var camera = Prototype.MainCamera(new Vector3(0, 3, -6), new Vector3(15, 0, 0));
        var (prefab, rings, icons) = Prototype.RingUi();
        var player = PlayerRig.Obj("Player", null, new Vector3(0, 1, 0));
        player.tag = "METAL";
        player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        player.AddComponent<CapsuleCollider>();
        var (models, particles) = Prototype.Forms(player);
        PlayerRig.Add<MaterialChangeA>(player, ("materialFolder", Prototype.Folder<MaterialChangeA.Materials>(models, particles)),
            ("ringPartsPrefab", prefab), ("ringpartsParent", rings), ("iconParent", icons));
        var action = new PlayerMoveA.Action
        {
            ironAction = new[] { new UnityEvent() }, rubberAction = new[] { new UnityEvent() }, glassAction = new[] { new UnityEvent() },
        };
        var move = PlayerRig.Add<PlayerMoveA>(player, ("camera", camera), ("materialAction", action));
        // Listeners go on the first UnityEvent of each list, and only after PlayerMoveA has been
        // added, because DebugAction belongs to that component instance.
        foreach (var list in new[] { action.ironAction, action.rubberAction, action.glassAction }) list[0].AddListener(move.DebugAction);
    }
}
