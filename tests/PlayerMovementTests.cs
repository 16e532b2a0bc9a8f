/*
 * Checks the player's movement on the first stage in two ways: by typing commands into
 * Program.Main, and by driving the Play and Engine helpers directly. The checks cover walking
 * relative to the camera, walk speed and jump height for each form, the priority swap between the
 * mouse and pad FreeLook cameras, and the walk-speed boost from a high camera. Every test except
 * the first opens with Play.Load on the stage scene.
 */
using System;
using System.IO;
using Cinemachine;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The start, walking, jumping and the camera switch on the first stage.</summary>
public class PlayerMovementTests
{
    /// <summary>
    /// Takes the third number from the first "pos=(x, y, z)" group in a status line. For example,
    /// "pos=(0, 1.5, 7.25)" gives 7.25. Parsing uses the invariant culture, so a comma-decimal
    /// locale cannot misread the value.
    /// </summary>
    static float Z(string statusLine)
    {
        var pos = statusLine.Substring(statusLine.IndexOf("pos=(") + 5).Split(')')[0].Split(", ");
        return float.Parse(pos[2], System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs Program.Main with the given text as standard input and captures what it prints, keeping
    /// only the lines that start with "frame=". The finally block puts the real console streams
    /// back even when Main throws or the exit-code assertion fails, so later tests print normally.
    /// </summary>
    static string[] RunHost(string input)
    {
        var output = new StringWriter();
        var (oldIn, oldOut) = (Console.In, Console.Out);
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        try { Assert.Equal(0, Program.Main(new string[0])); }
        finally { Console.SetIn(oldIn); Console.SetOut(oldOut); }
        return Array.FindAll(output.ToString().Split('\n'), l => l.StartsWith("frame="));
    }

    [Fact]
    public void TheStartMovesThePlayerAlongTheCameraForwardOnTypedCommands()
    {
        // Three commands give three frame lines. The third, from status, must show the player more
        // than 3 units past the start along z and still tagged METAL.
        var lines = RunHost("click StartButton\nhold W 50\nstatus\n");
        Assert.Equal(3, lines.Length);
        Assert.True(Z(lines[2]) > StageScene.Start.z + 3f, lines[2]);
        Assert.Contains("tag=METAL", lines[2]);

        // Empty input still runs Main to a clean exit, and its last frame line reports the Stage
        // scene.
        var walk = RunHost("");
        Assert.NotEmpty(walk);
        Assert.Contains("scene=Stage", walk[walk.Length - 1]);
    }

    /// <summary>
    /// Sets the form tag and steps once so the form is in effect before the start point is taken.
    /// Then it returns the straight-line distance covered while w is held.
    /// </summary>
    static float Walk(string form, string key)
    {
        Play.Load(StageScene.Name);
        Play.Player.tag = form;
        Engine.Step();
        var start = Play.Player.transform.position;
        Play.Hold(key, 40);
        return Vector3.Distance(start, Play.Player.transform.position);
    }

    [Fact]
    public void WalkingFollowsTheCameraAndTheFormSpeedAndTurnsThePlayer()
    {
        Play.Load(StageScene.Name);
        var camera = GameObject.Find("Main Camera").transform;
        Play.Hold("d", 40);
        var player = Play.Player.transform;
        var moved = player.position - StageScene.Start;
        // Dot products above 0.99 put both the movement and the facing within about 8 degrees of
        // the camera's right vector.
        Assert.True(Vector3.Dot(moved.normalized, camera.right) > 0.99f, moved.ToString());
        Assert.True(Vector3.Dot(player.forward, camera.right) > 0.99f, player.forward.ToString());
        // The height must match the start to two decimals, so walking never lifts or sinks the
        // player.
        Assert.Equal(StageScene.Start.y, player.position.y, 2);
        // Flattens the camera's forward onto the ground, because the camera may pitch while the
        // player only turns about y.
        var ahead = new Vector3(camera.forward.x, 0, camera.forward.z).normalized;
        Play.Hold("s", 25);
        Assert.True(Vector3.Dot(player.forward, -ahead) > 0.99f, player.forward.ToString());
        Play.Hold("w", 25);
        Assert.True(Vector3.Dot(player.forward, ahead) > 0.99f, player.forward.ToString());

        float metal = Walk("METAL", "w"), rubber = Walk("RUBBER", "w"), glass = Walk("GLASS", "w");
        // Distance ratios match the form speed factors to one decimal. RUBBER 1.2 over METAL 0.8
        // gives 1.5, and GLASS 1 over 0.8 gives 1.25.
        Assert.Equal(1.2f / 0.8f, rubber / metal, 1);
        Assert.Equal(1f / 0.8f, glass / metal, 1);
    }

    /// <summary>
    /// Keeps the highest y over 120 steps after a one-step space press and returns it as a rise
    /// above the start height. The player must be back at the start height by the end. When
    /// pressAgainAt is set, space is pressed again on that step while airborne.
    /// </summary>
    static float JumpHeight(string form, int pressAgainAt = -1)
    {
        Play.Load(StageScene.Name);
        Play.Player.tag = form;
        Engine.Step();
        Play.Hold("space", 1);
        float top = 0f;
        for (int i = 0; i < 120; i++)
        {
            if (i == pressAgainAt) Engine.Hold("space");
            Engine.Step();
            // Release runs every step and does nothing when space is up, so a press at
            // pressAgainAt lasts exactly one step.
            Engine.Release("space");
            top = Math.Max(top, Play.Player.transform.position.y);
        }
        Assert.Equal(StageScene.Start.y, Play.Player.transform.position.y, 2);
        return top - StageScene.Start.y;
    }

    [Fact]
    public void JumpingLiftsByTheFormAndGravityLandsThePlayer()
    {
        float metal = JumpHeight("METAL"), rubber = JumpHeight("RUBBER");
        Assert.True(metal > 1f, metal.ToString());
        Assert.True(rubber > metal * 1.5f, rubber + " vs " + metal);
        // A second press at step 8, in the air, must leave the peak unchanged to three decimals,
        // which rules out a double jump.
        Assert.Equal(metal, JumpHeight("METAL", 8), 3);
    }

    [Fact]
    public void MouseMotionMakesTheMouseCameraLiveAndThePadTakesItBack()
    {
        Play.Load(StageScene.Name);
        var mouse = GameObject.Find("CM FreeLook Mouse").GetComponent<CinemachineFreeLook>();
        var pad = GameObject.Find("CM FreeLook Pad").GetComponent<CinemachineFreeLook>();
        var brain = GameObject.Find("Main Camera").transform;

        // Mouse motion raises the mouse rig to priority 10 and lowers the pad to 1. The brain
        // camera then sits exactly at the live rig.
        Play.Axis("Mouse X", 1f, 10);
        Assert.Equal((10, 1), (mouse.Priority, pad.Priority));
        Assert.Equal(mouse.transform.position, brain.position);

        Play.Axis("RStickLR", 0.5f, 3);
        Assert.Equal((1, 10), (mouse.Priority, pad.Priority));
        Assert.Equal(pad.transform.position, brain.position);

        // Mouse Y and a pad button on their own must not hand control back to the mouse rig.
        Play.Axis("Mouse Y", -0.5f, 2);
        Play.Hold("joystick button 3", 2);
        Assert.Equal((1, 10), (mouse.Priority, pad.Priority));
    }

    [Fact]
    public void AHighCameraIsCappedBelowTheTopRigAndDoublesTheWalkSpeed()
    {
        Play.Load(StageScene.Name);
        Play.Hold("d", 30);
        float normal = Play.Player.transform.position.x;

        Play.Load(StageScene.Name);
        var pad = GameObject.Find("CM FreeLook Pad").GetComponent<CinemachineFreeLook>();
        // Pushes the pad rig's Y axis to its top. The rig caps it at 0.9, and the x reached by the
        // same d hold is about twice the plain walk.
        pad.m_YAxis.Value = 1f;
        Play.Hold("d", 30);
        Assert.Equal(0.9f, pad.m_YAxis.Value, 3);
        Assert.Equal(2f, Play.Player.transform.position.x / normal, 1);
    }
}
