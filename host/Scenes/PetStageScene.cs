using UnityEngine;

/// <summary>
/// The PET prototype stage: the pet body (petCtrl, metalCtrl, iceCtrl, ChangeMat, tagged "metal"
/// as BoltOutCtrl looks for) at its respawn point, lanes with water, water1, ice and a bolt, the
/// bolt socket and door, a METAL cube ahead of the pet, a ground switch (CheckGS) flush with the
/// ground and a magnet ball beyond it, so the pet can push the cube over both, and a bolt sphere
/// spawner.
/// </summary>
public static class PetStageScene
{
    public const string Name = "PetStage";

    static GameObject Zone(string name, string tag, Vector3 center, Vector3 size)
    {
        var go = PlayerRig.Obj(name, null, center);
        go.tag = tag;
        go.transform.localScale = size;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    static Material Colour(string name, Color color) => new Material { name = name, color = color };

    public static void Build()
    {
        PlayerRig.Ground("Ground", new Vector3(30, -0.5f, 0), new Vector3(100, 1, 60));
        var pet = Prototype.Body("Pet", new Vector3(13, 1, 0), "metal", Vector3.one);
        pet.AddComponent<MeshRenderer>();
        var posters = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            posters[i] = PlayerRig.Obj("Poster" + (i + 1), null, new Vector3(20, 3, 12 + i), false);
            Zone("Ice" + (i + 1), "ice" + (i + 1), new Vector3(20 + 10 * i, 1, 10), new Vector3(6, 2, 2));
        }
        PlayerRig.Add<petCtrl>(pet, ("_material", new Material[0]));
        pet.AddComponent<metalCtrl>();
        PlayerRig.Add<iceCtrl>(pet, ("ice1", posters[0]), ("ice2", posters[1]), ("ice3", posters[2]), ("ice4", posters[3]), ("ice5", posters[4]));
        PlayerRig.Add<ChangeMat>(pet, ("metal", Colour("metal", new Color(0.5f, 0.5f, 0.5f))), ("pet", Colour("pet", new Color(0.8f, 0.9f, 1f, 0.5f))),
            ("ice", Colour("ice", new Color(0.6f, 1f, 1f))));

        Zone("Water", "water", new Vector3(20, 1, 5), new Vector3(10, 2, 2));
        Zone("Water1", "water1", new Vector3(17, 1, 15), new Vector3(2, 2, 2));
        Zone("Bolt", "Bolt", new Vector3(16, 1, -5), new Vector3(1, 2, 2));
        var socket = PlayerRig.Obj("BoltSocket", null, new Vector3(10, 1, -5));
        socket.AddComponent<BoxCollider>();
        socket.AddComponent<MeshRenderer>();
        PlayerRig.Add<BoltOutCtrl>(socket, ("metal", pet), ("target", PlayerRig.Obj("BoltDoor", null, new Vector3(8, 1, -5))), ("bolt", Colour("bolt", Color.yellow)));

        var ball = Prototype.Body("MagnetBall", new Vector3(32, 0.5f, 0), "Untagged", Vector3.one);
        var cube = Prototype.Body("MetalCube", new Vector3(20, 0.5f, 0), "METAL", Vector3.one);
        PlayerRig.Add<magnetCtrl>(ball, ("cube", cube));

        var pad = PlayerRig.Obj("GroundSwitch", null, new Vector3(25, -1.5f, 0));
        var lamp = PlayerRig.Obj("SwitchLamp", pad.transform, Vector3.up);
        lamp.AddComponent<BoxCollider>();
        lamp.AddComponent<MeshRenderer>();
        PlayerRig.Add<CheckGS>(lamp, ("mats", new[] { Colour("on", Color.green), Colour("off", Color.red) }));

        var sphere = PlayerRig.Obj("BoltSphere");
        var pulses = new GameObject[3];
        for (int i = 0; i < 3; i++) pulses[i] = PlayerRig.Obj("Pulse" + i, sphere.transform);
        PlayerRig.Add<BoltWphereControl>(sphere, ("sphere", pulses), ("speed", 1f), ("mainSize", 2f), ("time", 2f));
        StandIn.Engine.Prefab(sphere);
        PlayerRig.Add<BoltCreate>(PlayerRig.Obj("BoltSpawner", null, new Vector3(60, 3, 0)), ("sphere", sphere), ("coolDown", 1f));
    }
}
