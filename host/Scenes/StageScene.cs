using UnityEngine;

/// <summary>
/// The first stage: the player rig on a wide ground box, play starting at StartObj, and two
/// blocks with a LifeResource that the METAL landing strikes.
/// </summary>
public static class StageScene
{
    public const string Name = "Stage";
    public static readonly Vector3 Start = new Vector3(0, 1.3f, 0);

    public static void Build()
    {
        PlayerRig.Ground("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        PlayerRig.Build(Start);
        foreach (var x in new[] { 20f, 23f })
        {
            var target = PlayerRig.Ground("Target", new Vector3(x, 0.5f, 0), new Vector3(2, 1, 2));
            target.AddComponent<LifeResource>().HP = 3;
        }
    }
}
