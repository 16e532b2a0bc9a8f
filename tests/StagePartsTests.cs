/*
 * Checks the prototype stage parts by loading their scene, moving the player by hand or with held
 * keys, and then reading positions, tags, material names and particle settings. Hit is the shared
 * way to touch a part: it sets the player 1.5 above the part, clears its velocity, waits 30 steps,
 * then parks the player at (90, 95.5, 100). Parking after every touch makes repeated Hit calls on
 * one part count as separate touches, which the orb test relies on. All asserted positions are
 * absolute scene coordinates, so they depend on where each part starts.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The prototype stage parts: platforms, button and gate, orbs and lift, key gate, step, boss, particles.</summary>
public class StagePartsTests
{
    static Transform Find(string name) => GameObject.Find(name).transform;
    static Transform Player => Find("Player");

    // Drops the player onto a part from just above it.
    static void Hit(string part)
    {
        Player.position = Find(part).position + new Vector3(0, 1.5f, 0);
        // Velocity is cleared so the drop onto the part starts from rest, whatever the player was
        // doing before.
        Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Engine.Step(30);
        Player.position = new Vector3(90, 95.5f, 100);
        Engine.Step(2);
    }

    [Fact]
    public void PlatformsBobAndSwingAroundWhereTheyStarted()
    {
        Play.Load(StagePartsScene.Name);
        Engine.Step(50);
        float t = Time.time;
        // Lifts move in y around 97 with amplitude 5, and swings move in x around 100 with
        // amplitude 50. A parts use Sin of Time.time and B parts use Cos. For example, when Sin(t)
        // is 0.5, LiftA is at 99.5 and SwingA is at 125.
        Assert.Equal(97f + Mathf.Sin(t) * 5, Find("LiftA").position.y, 2);
        Assert.Equal(97f + Mathf.Cos(t) * 5, Find("LiftB").position.y, 2);
        Assert.Equal(100f + Mathf.Sin(t) * 50, Find("SwingA").position.x, 1);
        Assert.Equal(100f + Mathf.Cos(t) * 50, Find("SwingB").position.x, 1);
    }

    [Fact]
    public void TheButtonAlternatesItsMaterialAndDrivesTheGateBothWays()
    {
        Play.Load(StagePartsScene.Name);
        Hit("Button");
        // The first touch gives tag mat1 and opens the gate past x 77. The second gives mat2, on
        // both the tag and the renderer's material, and the gate moves back by more than 1 within
        // 25 steps.
        Assert.Equal("mat1", Find("Button").tag);
        Engine.Step(50);
        Assert.True(Find("Gate").position.x > 77f);
        Hit("Button");
        Assert.Equal("mat2", Find("Button").tag);
        Assert.Equal("mat2", Find("Button").GetComponent<Renderer>().material.name);
        float x = Find("Gate").position.x;
        Engine.Step(25);
        Assert.True(Find("Gate").position.x < x - 1f);
    }

    [Fact]
    public void OrbsCycleTheirMaterialAndRaiseTheLiftForMat3AndMat2()
    {
        Play.Load(StagePartsScene.Name);
        // Three touches leave OrbA at mat3 and two leave OrbB at mat2. With that pair, the lift
        // rises by 1 within 50 steps.
        for (int i = 0; i < 3; i++) Hit("OrbA");
        Hit("OrbB");
        Hit("OrbB");
        Assert.Equal(("mat3", "mat2"), (Find("OrbA").tag, Find("OrbB").tag));
        float y = Find("OrbLift").position.y;
        Engine.Step(50);
        Assert.Equal(y + 1f, Find("OrbLift").position.y, 1);
    }

    [Fact]
    public void TheKeyGateOpensToX120OnceThePlayerHasPushedBothKeysPastZ130()
    {
        Play.Load(StagePartsScene.Name);
        // After 120 steps walking forward, Key2 is past z 130 but Key1 is not, and the gate must
        // still be at x 90. Only after 80 more steps, with both keys past, does the gate end
        // between 120 and 120.1.
        Play.Hold("w", 120);
        Assert.True(Find("Key2").position.z >= 130f && Find("Key1").position.z < 130f);
        Assert.Equal(90f, Find("KeyGate").position.x, 2);
        Play.Hold("w", 80);
        Assert.True(Find("Key1").position.z >= 130f);
        Engine.Step(520);
        Assert.InRange(Find("KeyGate").position.x, 120f, 120.1f);
    }

    [Fact]
    public void TheStepSinksWhenThePlayerLandsAndTheBossShovesTowardThePlayerPastZ140()
    {
        Play.Load(StagePartsScene.Name);
        float y = Find("Step").position.y;
        Hit("Step");
        // One landing sinks the step by at least 0.019, but never below 96.4.
        Assert.InRange(Find("Step").position.y, 96.4f, y - 0.019f);

        var boss = Find("Boss");
        // The boss stays at z 150 until the player is placed past z 140. Then it moves toward
        // lower z within 20 steps.
        Engine.Step(130);
        Assert.Equal(150f, boss.position.z, 2);
        Player.position = new Vector3(90, 95.5f, 141);
        Engine.Step(20);
        Assert.True(boss.position.z < 149.9f, boss.position.ToString());
    }

    [Fact]
    public void TheStepKeepsSinkingWhileThePlayerStandsOnIt()
    {
        Play.Load(StagePartsScene.Name);
        // A headbutt while running south carries the player up onto the step; W brakes on it.
        Engine.Hold("s");
        Play.Hold("e", 35);
        Engine.Release("s");
        Play.Hold("w", 35);
        // After 200 more steps the player is still near z 90 and the step has sunk to between 96.4
        // and 96.5.
        Engine.Step(200);
        Assert.InRange(Player.position.z, 89f, 91f);
        Assert.InRange(Find("Step").position.y, 96.4f, 96.5f);
    }

    [Fact]
    public void FootSmokePlaysAndSpeedParticlesFollowThePlayersSpeed()
    {
        Play.Load(StagePartsScene.Name);
        // The smoke runner rests where it stands, without smoke, until the player pushes it along.
        Engine.Step(50);
        Assert.Equal(130f, Find("SmokeRunner").position.x, 2);
        Assert.False(Find("FootSmoke").GetComponent<ParticleSystem>().isPlaying);
        // The s, w and d holds make up the route that brings the player to the runner. Smoke must
        // be playing after the first d hold.
        Play.Hold("s", 48);
        Play.Hold("w", 28);
        Play.Hold("d", 125);
        Assert.True(Find("FootSmoke").GetComponent<ParticleSystem>().isPlaying);
        Play.Hold("d", 10);
        float speed = Player.GetComponent<Rigidbody>().velocity.magnitude;
        Engine.Step();
        // Speed particles emit at three times the player's speed, capped at 300. For example, a
        // speed of 40 gives 120, and 120 gives 300. Both sides are read after the same step.
        Assert.Equal(System.Math.Min(Player.GetComponent<Rigidbody>().velocity.magnitude * 3, 300f),
            Find("SpeedParticles").GetComponent<ParticleSystem>().emission.rateOverTimeMultiplier, 1);
        Assert.True(speed > 1f);
    }
}
