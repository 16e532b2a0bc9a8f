/*
 * Builds a test floor at height 95 and places the prototype stage pieces on it. Each piece is a
 * box or body given its behaviour component, plus the objects it refers to, passed as name–value
 * pairs. The player is a Prototype.Body tagged "Player" with playermove, and the boss and speed
 * particles take it as a value. The orbs refer to each other and share one lift.
 */
using UnityEngine;

/// <summary>
/// The prototype stage parts on a floor at height 95, as the scripts' numbers place them: moving
/// platforms, the button and its gate, the two orbs and their lift, the key gate, the sinking
/// step, the boss that shoves toward the player, foot smoke, speed particles, the key table and a
/// block enemy (EnemyManager).
/// The player is the prototype body tagged "Player" with playermove.
/// </summary>
public static class StagePartsScene
{
    public const string Name = "StageParts";

    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        var go = PlayerRig.Box(name, position, size);
        // Every part made through Box gets a MeshRenderer added on top of what PlayerRig.Box
        // returns.
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// Each call creates a fresh Material, so no two parts share a material object even when the
    /// names are equal.
    /// </summary>
    static Material Mat(string name) => new Material { name = name };

    public static void Build()
    {
        // The ground's centre is at y 94.5 with thickness 1, so its top is at 95. That is why
        // unit-sized bodies are placed at 95.5, resting half a unit above it.
        PlayerRig.Ground("Ground", new Vector3(90, 94.5f, 120), new Vector3(100, 1, 80));
        var player = Prototype.Body("Player", new Vector3(90, 95.5f, 100), "Player", Vector3.one);
        player.AddComponent<playermove>();
        var sparks = PlayerRig.Obj("SpeedParticles", player.transform);
        PlayerRig.Add<ParticleTest>(sparks, ("ps", sparks.AddComponent<ParticleSystem>()), ("rb", player.GetComponent<Rigidbody>()));

        Box("LiftA", new Vector3(60, 97, 100), new Vector3(3, 0.5f, 3)).AddComponent<boxmove>();
        Box("LiftB", new Vector3(65, 97, 100), new Vector3(3, 0.5f, 3)).AddComponent<boxmove2>();
        Box("SwingA", new Vector3(100, 100, 150), new Vector3(3, 0.5f, 3)).AddComponent<swingmove>();
        Box("SwingB", new Vector3(100, 103, 150), new Vector3(3, 0.5f, 3)).AddComponent<swingmove2>();

        PlayerRig.Add<buttonmove>(Box("Button", new Vector3(80, 95.25f, 110), new Vector3(2, 0.5f, 2)),
            ("target", Box("Gate", new Vector3(75, 97, 115), new Vector3(1, 4, 4))), ("mat1", Mat("mat1")), ("mat2", Mat("mat2")));

        var lift = Box("OrbLift", new Vector3(100, 100, 120), new Vector3(3, 0.5f, 3));
        var orbA = Box("OrbA", new Vector3(95, 95.5f, 110), Vector3.one);
        var orbB = Box("OrbB", new Vector3(98, 95.5f, 110), Vector3.one);
        // The tuple array runs the same setup twice, with roles swapped. Each orb gets the other
        // as anotherorb and its own three materials, while both share the single OrbLift as
        // target.
        foreach (var (orb, other) in new[] { (orbA, orbB), (orbB, orbA) })
            PlayerRig.Add<orbmove>(orb, ("mat1", Mat("mat1")), ("mat2", Mat("mat2")), ("mat3", Mat("mat3")), ("anotherorb", other), ("target", lift));

        var keys = new[] { Prototype.Body("Key1", new Vector3(90, 95.5f, 126), "Untagged", Vector3.one), Prototype.Body("Key2", new Vector3(90, 95.5f, 128), "Untagged", Vector3.one) };
        PlayerRig.Add<gatemove>(Box("KeyGate", new Vector3(90, 97, 135), new Vector3(4, 4, 1)), ("key1", keys[0]), ("key2", keys[1]));

        var step = Box("Step", new Vector3(90, 97.5f, 90), new Vector3(2, 1, 2));
        // The step object is passed to its own stepmove as its step value.
        PlayerRig.Add<stepmove>(step, ("step", step));

        PlayerRig.Add<bossmove>(Prototype.Body("Boss", new Vector3(90, 96, 150), "Untagged", new Vector3(2, 2, 2)), ("target", player));

        var runner = Prototype.Body("SmokeRunner", new Vector3(130, 95.5f, 90), "Untagged", Vector3.one);
        PlayerRig.Add<foot_Smoke>(runner, ("footSmoke", PlayerRig.Obj("FootSmoke", runner.transform).AddComponent<ParticleSystem>()));

        var block = Prototype.Body("EnemyBlock", new Vector3(110, 95.5f, 100), "Untagged", Vector3.one);
        block.AddComponent<EnemyManager>();

        var table = new[] { ("ジャンプ", KeyCode.Space), ("ヒップドロップ", KeyCode.LeftShift) };
        var collection = new BrivariaKey.UseKey[table.Length];
        // Each table row becomes one UseKey, with keyName from the first item and key from the
        // second, so the collection always has as many entries as the table.
        for (int i = 0; i < table.Length; i++) collection[i] = new BrivariaKey.UseKey { keyName = table[i].Item1, key = table[i].Item2 };
        PlayerRig.Add<BrivariaKey>(PlayerRig.Obj("KeyTable"), ("keyCollection", collection), ("canvas", PlayerRig.Obj("KeyCanvas")));
    }
}
