/*
 * Build places each single-player prototype ten units apart along x on one ground box, most on a
 * rotation-locked Rigidbody box, and shares one main camera between CameraA and Debug_Characon.
 */
using UnityEngine;

/// <summary>
/// The single player prototypes side by side on one ground, each on its own body: PlayerA with
/// the CameraA camera, ActionA, HipDropA, AnimationCtrl, MoveCharacter, playermove and
/// Debug_Characon.
/// </summary>
public static class PrototypesScene
{
    public const string Name = "Prototypes";

    /// <summary>
    /// The one-unit box is centred 0.5 up, so it rests on the ground's top face at y 0 (centre
    /// -0.5, height 1).
    /// </summary>
    static GameObject Body(string name, float x) => Prototype.Body(name, new Vector3(x, 0.5f, 0), "Untagged", Vector3.one);

    public static void Build()
    {
        PlayerRig.Ground("Ground", new Vector3(30, -0.5f, 0), new Vector3(200, 1, 200));
        var playerA = Body("PlayerA", 0);
        PlayerRig.Add<PlayerA>(playerA, ("jumpPawer", 300));
        // The camera sits 6 units behind and 3 above PlayerA at x 0, pitched 15 degrees down.
        var camera = Prototype.MainCamera(new Vector3(0, 3, -6), new Vector3(15, 0, 0));
        PlayerRig.Add<CameraA>(camera, ("player", playerA));

        var actionA = Body("ActionA", 10);
        actionA.AddComponent<LineRenderer>();
        actionA.AddComponent<ActionA>();
        PlayerRig.Add<HipDropA>(Body("HipDropA", 20), ("particleObject", PlayerRig.Prefab("HipImpact")));
        var anim = Body("AnimationCtrl", 30);
        anim.tag = "RUBBER";
        anim.AddComponent<Animator>();
        anim.AddComponent<AnimationCtrl>();
        Body("MoveCharacter", 40).AddComponent<MoveCharacter>();
        Body("playermove", 50).AddComponent<playermove>();

        // Unlike the others, this body moves by a CharacterController rather than a Rigidbody, so
        // it is built with Obj instead of Body.
        var characon = PlayerRig.Obj("Debug_Characon", null, new Vector3(60, 1, 0));
        var cc = characon.AddComponent<CharacterController>();
        PlayerRig.Add<Debug_Characon>(characon, ("Speed", 5f), ("jumpSpeed", 8f), ("Cam", camera), ("_characont", cc));
    }
}
