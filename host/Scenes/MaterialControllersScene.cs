using UnityEngine;

/// <summary>
/// The per-material controllers side by side on a floor tagged "floor": Metal_Controller (with a
/// "Magnet" trigger beside it), Ice_Controller, Rubber_Controller, Plastic_Controller and
/// Cotton_Controller.
/// </summary>
public static class MaterialControllersScene
{
    public const string Name = "MaterialControllers";

    static GameObject Body<T>(string name, float x) where T : Component
    {
        var go = Prototype.Body(name, new Vector3(x, 0.5f, 0), "Untagged", Vector3.one);
        PlayerRig.Add<T>(go, (name, go), ("speed", 0.1f), ("jump", 300f));
        return go;
    }

    public static void Build()
    {
        PlayerRig.Ground("Ground", new Vector3(20, -0.5f, 0), new Vector3(200, 1, 200)).tag = "floor";
        var metal = Body<Metal_Controller>("Metal", 0);
        StandIn.Engine.Set(metal.GetComponent<Metal_Controller>(), "Mforce", 0.05f);
        var magnet = PlayerRig.Obj("Magnet", null, new Vector3(-3, 3, 0));
        magnet.tag = "Magnet";
        magnet.transform.localScale = new Vector3(8, 6, 4);
        magnet.AddComponent<BoxCollider>().isTrigger = true;
        Body<Ice_Controller>("Ice", 10);
        Body<Rubber_Controller>("Rubber", 20);
        Body<Plastic_Controller>("Plastic", 30);
        Body<Cotton_Controller>("Cotton", 40);
    }
}
