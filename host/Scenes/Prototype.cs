using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the prototype scenes share: a fixed main camera, the ring menu's canvas parts, per-form
/// models and particles, the glass shards, and bodies with a Rigidbody.
/// </summary>
public static class Prototype
{
    public const int EnemyLayer = 11;

    public static GameObject MainCamera(Vector3 position, Vector3 euler)
    {
        var cam = PlayerRig.Obj("Main Camera", null, position);
        cam.tag = "MainCamera";
        cam.transform.rotation = Quaternion.Euler(euler);
        cam.AddComponent<Camera>();
        return cam;
    }

    /// <summary>The ring slice prefab and the parents the ring menu fills.</summary>
    public static (GameObject prefab, GameObject rings, GameObject icons) RingUi()
    {
        var prefab = PlayerRig.Prefab("SelectArea");
        prefab.AddComponent<RectTransform>();
        prefab.AddComponent<Image>();
        var canvas = PlayerRig.Obj("Canvas");
        var rings = PlayerRig.Obj("RingParts", canvas.transform);
        rings.AddComponent<RectTransform>();
        var icons = PlayerRig.Obj("RingIcons", canvas.transform);
        icons.AddComponent<RectTransform>();
        return (prefab, rings, icons);
    }

    /// <summary>One model (with an Animator) and one particle per form, under the player.</summary>
    public static (GameObject[] models, GameObject[] particles) Forms(GameObject player)
    {
        var models = new GameObject[3];
        var particles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            models[i] = PlayerRig.Obj("Model_" + PlayerRig.Forms[i], player.transform, default, i == 0);
            models[i].AddComponent<Animator>();
            particles[i] = PlayerRig.Obj("Particle_" + PlayerRig.Forms[i], player.transform, default, false);
            particles[i].AddComponent<ParticleSystem>();
        }
        return (models, particles);
    }

    /// <summary>The glass body, eye and the shards that GlassBodyFirstPositions puts back.</summary>
    public static (GameObject body, GameObject eye, GameObject broke, GameObject particle) Glass(GameObject player)
    {
        var body = PlayerRig.Obj("Body_Glass", player.transform, new Vector3(0, 1, 0));
        var eye = PlayerRig.Obj("Eye_Glass", player.transform, new Vector3(0, 1.5f, 0.3f));
        var broke = PlayerRig.Obj("Broke_Glass", player.transform, default, false);
        var shards = new[] { PlayerRig.Obj("Shard_0", broke.transform, new Vector3(0, 0.5f, 0)), PlayerRig.Obj("Shard_1", broke.transform, new Vector3(0, 1.2f, 0)) };
        foreach (var shard in shards)
        {
            shard.layer = PlayerRig.HeartLayer;
            shard.AddComponent<Rigidbody>();
            shard.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        }
        PlayerRig.Add<GlassBodyFirstPositions>(broke, ("parts", shards));
        return (body, eye, broke, PlayerRig.Prefab("Particle_Glass"));
    }

    /// <summary>A ring menu's material entries, one per form, as its inspector lists them.</summary>
    public static T[] Folder<T>(GameObject[] models, GameObject[] particles, params string[] names) where T : new()
    {
        var folder = new T[3];
        float[] mass = { 3, 1, 2 };
        for (int i = 0; i < 3; i++)
        {
            folder[i] = new T();
            var form = PlayerRig.Forms[i];
            foreach (var (field, value) in new (string, object)[] { ("name", names.Length > 0 ? names[i] : form), ("icon", new Sprite()),
                ("mat", new Material { name = form }), ("mass", mass[i]), ("bounces", new PhysicMaterial { name = form }), ("tag", form),
                ("playerModel", models[i]), ("Particle", particles[i]) })
                StandIn.Engine.Set(folder[i], field, value);
        }
        return folder;
    }

    public static GameObject Body(string name, Vector3 position, string tag, Vector3 size)
    {
        var go = PlayerRig.Obj(name, null, position);
        go.tag = tag;
        go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }
}
