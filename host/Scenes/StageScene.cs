using UnityEngine;

/// <summary>
/// The first stage: the player rig on a wide ground box, play starting at StartObj.
/// </summary>
public static class StageScene
{
    public const string Name = "Stage";
    public static readonly Vector3 Start = new Vector3(0, 1.3f, 0);

    public static void Build()
    {
        PlayerRig.Ground("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        PlayerRig.Build(Start);
    }
}
