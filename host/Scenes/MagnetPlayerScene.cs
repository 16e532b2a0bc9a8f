using UnityEngine;

/// <summary>
/// The ring variant MaterialChange with MgnetA: a player facing a wall tagged "Magnet", which the
/// iron form ("鉄") sticks to and climbs, up to an untagged ledge on the wall above the player.
/// </summary>
public static class MagnetPlayerScene
{
    public const string Name = "MagnetPlayer";

    public static void Build()
    {
        PlayerRig.Ground("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        var (prefab, rings, icons) = Prototype.RingUi();
        var player = PlayerRig.Obj("Player", null, new Vector3(0, 1, 0.2f));
        player.tag = "METAL";
        player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        player.AddComponent<CapsuleCollider>().radius = 0.4f;
        var (models, particles) = Prototype.Forms(player);
        var material = PlayerRig.Add<MaterialChange>(player, ("materialFolder", Prototype.Folder<MaterialChange.Materials>(models, particles, "鉄", "ゴム", "ガラス")),
            ("ringPartsPrefab", prefab), ("ringpartsParent", rings), ("iconParent", icons));
        PlayerRig.Add<MgnetA>(player, ("asi", new Vector3(0, -0.5f, 0)), ("material", material));
        var wall = PlayerRig.Obj("MagnetWall", null, new Vector3(0, 5, 1.5f));
        wall.tag = "Magnet";
        wall.transform.localScale = new Vector3(4, 10, 1);
        wall.AddComponent<BoxCollider>();
        var ledge = PlayerRig.Obj("Ledge", null, new Vector3(0, 4, 0.5f));
        ledge.transform.localScale = new Vector3(4, 1, 1);
        ledge.AddComponent<BoxCollider>();
    }
}
