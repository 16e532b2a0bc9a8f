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

    // Walks the player to (x, z) with the direction keys, both axes at once.
    public static void WalkTo(float x, float z)
    {
        for (int i = 0; i < 500; i++)
        {
            var d = new Vector3(x, 0, z) - Player.transform.position;
            var keys = new[] { d.x > 0.2f ? "d" : d.x < -0.2f ? "a" : null, d.z > 0.2f ? "w" : d.z < -0.2f ? "s" : null };
            if (keys[0] == null && keys[1] == null) return;
            foreach (var k in keys) if (k != null) Engine.Hold(k);
            Engine.Step();
            foreach (var k in keys) if (k != null) Engine.Release(k);
        }
    }

    // A jump and, near its top, a hip drop: a METAL landing strikes what is under and around the player.
    public static void HipDrop()
    {
        Hold("space", 1);
        Engine.Step(25);
        Hold("LeftShift", 1);
        Engine.Step(40);
    }

    public static GameObject Player => GameObject.Find("Matel");
}
