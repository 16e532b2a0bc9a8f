/*
 * Registers every buildable scene with the engine. Each scene class's Name constant is paired with
 * its static Build method, so the engine can construct that scene by name.
 */
using StandIn;

/// <summary>
/// The scenes the host can load, each registered under its name as the build settings list them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each call only hands over the name and a method group, so no scene is built here. A new
    /// scene class becomes loadable only once it gets its own line in this list.
    /// </summary>
    public static void RegisterAll()
    {
        Engine.RegisterScene(TitleScene.Name, TitleScene.Build);
        Engine.RegisterScene(StageScene.Name, StageScene.Build);
        Engine.RegisterScene(TitleStageScene.Name, TitleStageScene.Build);
        Engine.RegisterScene(CamerasScene.Name, CamerasScene.Build);
        Engine.RegisterScene(TutorialScene.Name, TutorialScene.Build);
        Engine.RegisterScene(RigidbodyStage.Name, RigidbodyStage.Build);
        Engine.RegisterScene(RingPlayerScene.Name, RingPlayerScene.Build);
        Engine.RegisterScene(RingPlayer1Scene.Name, RingPlayer1Scene.Build);
        Engine.RegisterScene(RingPlayerAScene.Name, RingPlayerAScene.Build);
        Engine.RegisterScene(MagnetPlayerScene.Name, MagnetPlayerScene.Build);
        Engine.RegisterScene(PrototypesScene.Name, PrototypesScene.Build);
        Engine.RegisterScene(MaterialControllersScene.Name, MaterialControllersScene.Build);
        Engine.RegisterScene(PetStageScene.Name, PetStageScene.Build);
        Engine.RegisterScene(StagePartsScene.Name, StagePartsScene.Build);
        Engine.RegisterScene(EnemiesScene.Name, EnemiesScene.Build);
        Engine.RegisterScene(BossScene.Name, BossScene.Build);
        Engine.RegisterScene(GimmicksScene.Name, GimmicksScene.Build);
    }
}
