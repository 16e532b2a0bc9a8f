using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The first stage: the player rig on a wide ground box, play starting at StartObj, two
/// blocks with a LifeResource that the METAL landing strikes, a checkpoint at the start and one
/// to the left, and a fall-back net below the ground that returns the player to the start.
/// </summary>
public static class StageScene
{
    public const string Name = "Stage";
    public static readonly Vector3 Start = new Vector3(0, 1.3f, 0);

    public static void Build()
    {
        PlayerRig.Ground("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        var player = PlayerRig.Build(Start);
        var respawn = Object.FindObjectOfType<Respawn_Manager>();
        foreach (var (name, x) in new[] { ("CheckPoint", 0f), ("CheckPointLeft", -10f) })
        {
            var check = PlayerRig.Obj(name, null, new Vector3(x, 1, 0));
            check.transform.localScale = new Vector3(2, 2, 2);
            check.AddComponent<BoxCollider>().isTrigger = true;
            PlayerRig.Add<CheckPoint_Manager>(check, ("CheckPoint", check.transform), ("_respawn_Manager", respawn));
        }
        PlayerRig.Add<FallBack>(PlayerRig.Obj("FallBackNet", null, new Vector3(0, -30, 0)), ("on", true), ("player", player), ("target", Start));
        foreach (var x in new[] { 20f, 23f })
        {
            var target = PlayerRig.Ground("Target", new Vector3(x, 0.5f, 0), new Vector3(2, 1, 2));
            target.AddComponent<LifeResource>().HP = 3;
        }
    }
}
