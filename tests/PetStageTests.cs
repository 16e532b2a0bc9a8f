/*
 * Drives the PET prototype scene, where one Pet object carries petCtrl flags for its form. Run
 * reloads the scene on each call, optionally presses a form key, and places the pet. It then holds
 * up for some frames and returns the distance moved along x, so speeds and slowdowns are read as
 * distances. Other tests read flags, colour, gravity and scene objects after key holds.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The PET prototype: form keys, each form's movement and hazards, the bolt and its door, magnet gravity, the switch, the bolt spheres.</summary>
public class PetStageTests
{
    static GameObject Pet => GameObject.Find("Pet");
    static petCtrl Flags => Pet.GetComponent<petCtrl>();

    static float Run(string form, Vector3 from, int frames = 25)
    {
        Play.Load(PetStageScene.Name);
        // A null form keeps the default pet form.
        if (form != null) Play.Hold(form, 1);
        Pet.transform.position = from;
        Engine.Step();
        Play.Hold("up", frames);
        return Pet.transform.position.x - from.x;
    }

    [Fact]
    public void TheFormKeysSwitchFlagsAndColourAndSetTheSpeed()
    {
        Play.Load(PetStageScene.Name);
        Play.Hold("m", 1);
        Assert.True(Flags.metal && !Flags.pet && !Flags.ice);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Pet.GetComponent<Renderer>().material.color);
        Play.Hold("i", 1);
        Assert.True(Flags.ice && !Flags.metal);
        // Bolt and upward gravity are set by hand to show that p clears the bolt and restores
        // gravity to -9.8.
        Flags.bolt = true;
        Physics.gravity = new Vector3(0, 9.8f, 0);
        Play.Hold("p", 1);
        Assert.True(Flags.pet && !Flags.bolt);
        Assert.Equal(-9.8f, Physics.gravity.y);

        // In 25 steps the pet and ice forms cover 2.5 along x and metal covers 1.
        Assert.Equal(2.5f, Run(null, new Vector3(13, 1, 0), 25), 1);
        Assert.Equal(1f, Run("m", new Vector3(13, 1, 0), 25), 1);
        Assert.Equal(2.5f, Run("i", new Vector3(13, 1, 0), 25), 1);
    }

    [Fact]
    public void SpaceLiftsThePetOffTheGround()
    {
        Play.Load(PetStageScene.Name);
        Engine.Step(10);
        Play.Hold("space", 1);
        Engine.Step(10);
        Assert.True(Pet.transform.position.y > 1.5f);
    }

    [Fact]
    public void WaterSlowsThePetIceSlowsTheMetalWater1SinksItAndAFallRespawns()
    {
        // In water at (16, 1, 5) the pet covers 1.5 instead of 2.5. Metal on ice at (17, 1, 10)
        // covers 0.5 instead of 1.
        Assert.Equal(1.5f, Run(null, new Vector3(16, 1, 5), 25), 1);
        Assert.Equal(0.5f, Run("m", new Vector3(17, 1, 10), 25), 1);

        // Metal at z = 15 is back at x = 13, z = 0 after 60 steps, with its collider on. A fall
        // from x = -40 also returns it to x = 13.
        Run("m", new Vector3(15.5f, 1, 15), 10);
        Engine.Step(60);
        Assert.Equal((13f, 0f), (Pet.transform.position.x, Pet.transform.position.z));
        Assert.True(Pet.GetComponent<Collider>().enabled);

        Play.Load(PetStageScene.Name);
        Pet.transform.position = new Vector3(-40, 1, 0);
        Engine.Step(60);
        Assert.Equal(13f, Pet.transform.position.x);
    }

    [Fact]
    public void TheIceFormRevealsPostersAndTheMetalFormCarriesABoltThatOpensTheDoor()
    {
        // Ice at z = 10 reveals Poster1. Metal at z = -5 picks up the bolt, and 150 steps of down
        // remove the door, clear the flag and turn the socket yellow.
        Run("i", new Vector3(16, 1, 10), 10);
        Assert.NotNull(GameObject.Find("Poster1"));

        Run("m", new Vector3(15f, 1, -5), 10);
        Assert.True(Flags.bolt);
        Play.Hold("down", 150);
        Assert.Null(GameObject.Find("BoltDoor"));
        Assert.False(Flags.bolt);
        Assert.Equal(Color.yellow, GameObject.Find("BoltSocket").GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void ThePetPushesTheMetalCubeOverTheGroundSwitchAndNearTheMagnetBallWhichTurnsGravityUp()
    {
        Play.Load(PetStageScene.Name);
        var lamp = GameObject.Find("SwitchLamp").GetComponent<MeshRenderer>();
        // After 160 steps of up the lamp is on while gravity still points down. After 60 more it
        // is off and gravity is (0, 9.8, 0).
        Play.Hold("up", 160);
        Assert.Equal("on", lamp.material.name);
        Assert.True(Physics.gravity.y < 0);
        Play.Hold("up", 60);
        Assert.Equal("off", lamp.material.name);
        Assert.Equal(new Vector3(0, 9.8f, 0), Physics.gravity);
    }

    [Fact]
    public void TheSpawnerMakesBoltSpheresThatPulseShrinkAndVanish()
    {
        Play.Load(PetStageScene.Name);
        // After 52 steps exactly one sphere exists. Its first child changes scale within 5 steps
        // while the sphere is below scale 1, and within 100 more the sphere is destroyed, as the
        // Unity null comparison shows.
        Engine.Step(52);
        var spheres = GameObject.FindObjectsOfType<BoltWphereControl>();
        Assert.Single(spheres);
        var pulse = spheres[0].transform.GetChild(0);
        float size = pulse.localScale.x;
        Engine.Step(5);
        Assert.NotEqual(size, pulse.localScale.x);
        Assert.True(spheres[0].transform.localScale.x < 1f);
        Engine.Step(100);
        Assert.False(spheres[0] != null);
    }
}
