using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a host scene fresh and drives its input, as a player would.</summary>
public static class Play
{
    public static void Load(string scene)
    {
        Engine.Reset();
        Scenes.RegisterAll();
        SceneManager.LoadScene(scene);
        Engine.Step(2);
    }

    public static void Hold(string key, int frames)
    {
        Engine.Hold(key);
        Engine.Step(frames);
        Engine.Release(key);
    }

    public static void Axis(string axis, float value, int frames)
    {
        Engine.SetAxis(axis, value);
        Engine.Step(frames);
        Engine.SetAxis(axis, 0f);
    }

    public static GameObject Player => GameObject.Find("Matel");
}
