/*
 * Runs the scene where bodies named by material answer the same keys at once. The first test turns
 * Metal off, then checks that ten steps of w move each body to z = 1 and that jumps start only
 * from the floor. The second leaves Metal on and checks its pull toward the magnet.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The per-material controllers: WASD steps, a jump until the floor is touched, the magnet pull.</summary>
public class MaterialControllerTests
{
    static Transform Find(string name) => GameObject.Find(name).transform;

    [Fact]
    public void EachControllerStepsWithWasdAndJumpsOnlyFromTheFloor()
    {
        Play.Load(MaterialControllersScene.Name);
        Find("Metal").gameObject.SetActive(false);
        Play.Hold("w", 10);
        foreach (var name in new[] { "Ice", "Rubber", "Plastic", "Cotton" })
            Assert.Equal(1f, Find(name).position.z, 2);
        Play.Hold("space", 1);
        Engine.Step(5);
        float y = Find("Cotton").position.y;
        Assert.True(y > 1f);
        // A second space while Cotton is airborne adds no lift, so its vertical speed stays under
        // 5. After 80 steps Ice can jump again.
        Play.Hold("space", 1);
        Engine.Step(2);
        Assert.True(Find("Cotton").GetComponent<Rigidbody>().velocity.y < 5f);
        Engine.Step(80);
        Play.Hold("space", 1);
        Engine.Step(5);
        Assert.True(Find("Ice").position.y > 1f);
    }

    [Fact]
    public void TheMetalBodyIsPulledTowardTheMagnetInsideItsTrigger()
    {
        Play.Load(MaterialControllersScene.Name);
        var metal = Find("Metal");
        // After 20 steps Metal has moved toward the magnet, to below x = -1 and above y = 1.
        Engine.Step(20);
        Assert.True(metal.position.x < -1f, metal.position.ToString());
        Assert.True(metal.position.y > 1f, metal.position.ToString());
    }
}
