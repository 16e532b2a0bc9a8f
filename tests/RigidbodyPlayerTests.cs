/*
 * Checks the Rigidbody player on its stage and the stage parts that act on it: form changes
 * through the right-button ring, walking and jumping per form, the hip drop and its effects per
 * form, knockback with blinking, the elevator, and the zone's can enemies. Load, Ring, WalkTo and
 * HipDrop are internal so that the Dalmemex and gimmick classes further down can reuse them. Every
 * test begins by loading the stage. Many checks depend on exact step counts, so a change to speeds
 * or physics timing moves where assertions fail.
 */
using System;
using CriWare;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The Rigidbody player PlayerMove and the parts that act on it.</summary>
public class RigidbodyPlayerTests
{
    static PlayerMove Move => Play.Player.GetComponent<PlayerMove>();
    static Rigidbody Body => Play.Player.GetComponent<Rigidbody>();
    static Vector3 Pos => Play.Player.transform.position;

    /// <summary>
    /// The player starts as METAL, so the ring runs only for other forms. The two steps let the
    /// ring's release take effect. Teleporting to at happens last, so those steps cannot move the
    /// player away from it.
    /// </summary>
    internal static void Load(string form = "METAL", Vector3? at = null)
    {
        Play.Load(RigidbodyStage.Name);
        if (form != "METAL") Ring(form);
        Engine.Step(2);
        if (at != null) Play.Player.transform.position = at.Value;
    }

    // The ring: the right button held with the mouse on the form's slice (METAL right, RUBBER below, GLASS left), released the frame after.
    internal static void Ring(string form)
    {
        // The screen points are x 500 for GLASS, y 100 for RUBBER, and x 1400 for anything else.
        Engine.SetMousePosition(form == "GLASS" ? new Vector3(500, 450, 0) : form == "RUBBER" ? new Vector3(800, 100, 0) : new Vector3(1400, 450, 0));
        Play.Hold("mouse 1", 2);
    }

    // Walks by the keys until the target is within the distance across the ground.
    internal static void WalkTo(Transform target, float distance)
    {
        // Each round presses the single key for the larger ground gap and then measures again. For
        // example, a gap of (3, 0, -1) presses d. It stops inside distance on the x-z plane, or
        // after 500 presses.
        for (var (d, i) = (target.position - Pos, 0); new Vector2(d.x, d.z).magnitude >= distance && i < 500; d = target.position - Pos, i++)
            Play.Hold(Toward(d), 1);
    }

    static string Toward(Vector3 d) => Math.Abs(d.x) > Math.Abs(d.z) ? (d.x > 0 ? "d" : "a") : (d.z > 0 ? "w" : "s");

    // From beside the target, once it rests, a jump and a step over it in the air, onto its top.
    static void HopOnto(Transform target)
    {
        // Stops 2.5 away and waits 30 steps for the target to settle. The direction is read before
        // the jump, so the air step aims from ground level. Eight steps after space the player is
        // up, it steps over for 10, and 30 more steps let it land.
        WalkTo(target, 2.5f);
        Engine.Step(30);
        var d = target.position - Pos;
        Play.Hold("space", 1);
        Engine.Step(8);
        Play.Hold(Toward(d), 10);
        Engine.Step(30);
    }

    // A jump and, once in the air, the hip drop, until well after the landing.
    internal static void HipDrop()
    {
        // The second space press, 30 steps into the jump while still airborne, is the hip drop.
        // The 40 steps cover the fall and the landing.
        Play.Hold("space", 1);
        Engine.Step(30);
        Play.Hold("space", 1);
        Engine.Step(40);
    }

    static float Walk(string form)
    {
        Load(form);
        // Returns z after the w hold. The start z is 0, as the axis check below shows, so the
        // value is the distance walked.
        Play.Hold("w", 30);
        return Pos.z;
    }

    static float JumpTop(string form)
    {
        Load(form);
        Play.Hold("space", 1);
        float top = 0f;
        for (int i = 0; i < 150; i++)
        {
            Engine.Step();
            // Measured from the start height, so the peak is a pure rise.
            top = Math.Max(top, Pos.y - RigidbodyStage.Start.y);
        }
        return top;
    }

    [Fact]
    public void WalkAndJumpFollowTheFormsSpeedJumpAndMass()
    {
        Assert.Equal(1.2f / 0.8f, Walk("RUBBER") / Walk("METAL"), 1);
        // Walk("METAL") runs last in the line above, so the mass read here is METAL's. After the
        // jumps below, RUBBER is loaded last, so its mass of 1 is read.
        Assert.Equal(3f, Body.mass);
        Play.Hold("d", 40);
        Assert.True(Vector3.Dot(Play.Player.transform.forward, Vector3.right) > 0.95f);

        Load();
        // A Vertical axis of 0.4 for 10 steps moves nothing, while 0.6 does, so small axis values
        // are ignored.
        Engine.SetAxis("Vertical", 0.4f);
        Engine.Step(10);
        Assert.Equal(0f, Pos.z, 2);
        Play.Axis("Vertical", 0.6f, 10);
        Assert.True(Pos.z > 0.5f);

        float metal = JumpTop("METAL"), rubber = JumpTop("RUBBER");
        Assert.Equal(1f, Body.mass);
        Assert.InRange(metal, 2.5f, 3.5f);
        Assert.InRange(rubber / metal, 2.5f, 2.8f);
    }

    [Fact]
    public void TheHipDropRunsTheFormsAttackAndTheMetalSkillStrikesBelow()
    {
        // Starts at y 8 and x 30 and gets 20 steps before space. Space then acts as the hip drop,
        // and on the next step the body falls faster than 10.
        Load("METAL", new Vector3(30, 8, 0));
        Engine.Step(20);
        Play.Hold("space", 1);
        Engine.Step();
        Assert.True(Body.velocity.y < -10f);
        Engine.Step(40);
        // After landing, the METAL cue is the last sound played. The LifeResource found records a
        // direct hit and is left at 2 HP.
        Assert.Equal("Metal_SFX/3", Play.Player.GetComponent<CriAtomSource>().LastPlayed);
        var target = UnityEngine.Object.FindObjectOfType<LifeResource>();
        Assert.True(target.direct);
        Assert.Equal(2f, target.HP);
    }

    [Fact]
    public void FastRubberAndGlassLandingsSquashAndBreak()
    {
        // Dropped from y 30 as RUBBER with space held. The loop waits at most 200 steps for the
        // landing to set flag_Rubber.
        Load("RUBBER", new Vector3(0, 30, 0));
        Engine.Hold("space");
        for (int i = 0; i < 200 && !Move.flag_Rubber; i++) Engine.Step();
        Engine.Step(15);
        // While space stays held, the body stays at half height. Releasing it clears the flag and
        // springs the player above 3.
        Assert.Equal(0.5f, Play.Player.transform.localScale.y, 2);
        Engine.Release("space");
        Engine.Step(20);
        Assert.False(Move.flag_Rubber);
        Assert.True(Pos.y > 3f);

        // GLASS dropped from 30 breaks on landing. After 60 steps, LeftShift rebuilds it exactly 2
        // above MochiHeart's position, read just before the press.
        Load("GLASS", new Vector3(0, 30, 0));
        for (int i = 0; i < 200 && !Move.flag_Glass; i++) Engine.Step();
        Assert.True(Move.flag_Glass);
        Engine.Step(60);
        var heart = GameObject.Find("MochiHeart").transform.position;
        Play.Hold("LeftShift", 1);
        Assert.False(Move.flag_Glass);
        Assert.Equal(heart + new Vector3(0, 2, 0), Pos);
    }

    [Fact]
    public void TouchingAnAttackingPartKnocksBackAndBlinksForTheInvulnerableTime()
    {
        // Placed at x -8 on an attacking part. Within 3 steps the mesh is hidden and the body
        // knocked upward. Back at the start, more than 10 visibility changes over 250 steps count
        // as the blinking, and the mesh must end visible.
        Load("METAL", new Vector3(-8, 1.25f, 0));
        var mesh = GameObject.Find("Body").GetComponent<SkinnedMeshRenderer>();
        Engine.Step(3);
        Assert.False(mesh.enabled);
        Assert.True(Body.velocity.y > 1f);
        Play.Player.transform.position = RigidbodyStage.Start;
        int blinks = 0;
        bool last = mesh.enabled;
        for (int i = 0; i < 250; i++)
        {
            Engine.Step();
            if (mesh.enabled != last) blinks++;
            last = mesh.enabled;
        }
        Assert.True(blinks > 10, blinks.ToString());
        Assert.True(mesh.enabled);
    }

    [Fact]
    public void TheElevatorComesDownInTwoStepsReturnsAndTurnsBackOverAPlayer()
    {
        // The player first waits at x 10 and is moved to x 0 after 2 steps. The box pauses between
        // 5.2 and 5.4 with its trigger off, goes down to 0, then returns to 6 and turns the
        // trigger back on.
        Load("METAL", new Vector3(10, 1.25f, 0));
        var box = GameObject.Find("ElevatorBox").transform;
        var trigger = GameObject.Find("Elevator").GetComponent<BoxCollider>();
        Engine.Step(2);
        Play.Player.transform.position = new Vector3(0, 1.25f, 0);
        Engine.Step(60);
        Assert.InRange(box.position.y, 5.2f, 5.4f);
        Assert.False(trigger.enabled);
        Engine.Step(90);
        Assert.Equal(0f, box.position.y, 1);
        Engine.Step(330);
        Assert.Equal(6f, box.position.y, 1);
        Assert.True(trigger.enabled);

        // With a GLASS player at x 10, the box's lowest point over 300 steps must stay above 3,
        // and the player ends broken.
        Load("GLASS", new Vector3(10, 1.25f, 0));
        box = GameObject.Find("ElevatorBox").transform;
        float lowest = 10f;
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            lowest = Math.Min(lowest, box.position.y);
        }
        Assert.True(lowest > 3f, lowest.ToString());
        Assert.True(Move.flag_Glass);
    }

    [Fact]
    public void TheRingChangesTheFormOnReleaseAndTheGlassPressBreaksAWholeGlassPlayerOnly()
    {
        Load();
        // Walking into the press as METAL does not break the player. The ring then slows time to
        // 0.2 and shows the GLASS slice, but the tag, model, collider material and the press break
        // all change only on the step after release.
        Play.Hold("w", 30);
        WalkTo(GameObject.Find("GlassPress").transform, 1f);
        Engine.Step(5);
        Assert.False(Move.flag_Glass);

        Ring("GLASS");
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(GameObject.Find("SelectArea_GLASS") != null);
        Assert.Equal("METAL", Play.Player.tag);
        Engine.Step();
        Assert.Equal("GLASS", Play.Player.tag);
        Assert.True(GameObject.Find("Model_GLASS") != null && GameObject.Find("Model_METAL") == null);
        Assert.Equal("GLASS", Play.Player.GetComponent<Collider>().material.name);
        Assert.True(Move.flag_Glass);
    }

    [Fact]
    public void TheRingTakesTheSliceAroundTheScreenCentre()
    {
        Load();
        // A point near the middle of the screen and left of it still picks GLASS.
        Engine.SetMousePosition(new Vector3(900, 540, 0));
        Play.Hold("mouse 1", 2);
        Engine.Step();
        Assert.Equal("GLASS", Play.Player.tag);
    }

    [Fact]
    public void AfterTheRubberSpringsUpAndLandsAJumpStillLifts()
    {
        // A RUBBER hip drop springs the player up. After switching to METAL and 250 steps to land,
        // a jump must still rise above 1.5.
        Load("RUBBER");
        HipDrop();
        Ring("METAL");
        Engine.Step(250);
        Play.Hold("space", 1);
        Engine.Step(20);
        Assert.True(Pos.y - RigidbodyStage.Start.y > 1.5f);
    }

    [Fact]
    public void TheZonesCansCostHpWhenTheyBumpDieFromALandingWhileConfusedAndTheirOrbsFillTheHealBar()
    {
        // Walking into the zone scales BattleWall to (8, 4, 1). The run ends at 2 HP with an empty
        // heal bar, the Rewards object present, and the wall inactive.
        Load();
        var hp = UnityEngine.Object.FindObjectOfType<PlayerHP_Manager>();
        var bar = GameObject.Find("Heal_Item_HPBar").GetComponent<UnityEngine.UI.Image>();
        Play.Hold("s", 8);
        Play.Hold("a", 150);
        var wall = GameObject.Find("BattleWall");
        Assert.Equal(new Vector3(8, 4, 1), wall.transform.localScale);
        // Each entry pairs a can with the HP count expected after its bump: 2, then 1.
        foreach (var (name, left) in new[] { ("CanRight", 2), ("CanLeft", 1) })
        {
            var can = GameObject.Find(name).transform;
            WalkTo(can, 5f);
            Assert.True(can.GetComponent<Animator>().GetBool("Awake"));
            Program.Run("event " + name + " StartChase");
            // Allows at most 100 steps for the chase to land a bump.
            for (int i = 0; i < 100 && hp.HPCount > left; i++) Engine.Step();
            Assert.Equal(left, hp.HPCount);
            var hit = Pos;
            Engine.Step(12);
            // Only the first bump is also checked for a sideways knockback of more than one unit
            // within 12 steps.
            if (left == 2) Assert.True(new Vector2(Pos.x - hit.x, Pos.z - hit.z).magnitude > 1f, (Pos - hit).ToString());
            Program.Run("event " + name + " EndChase");
            // The can is ended and confused before the hop, so the hip drop lands on it while it
            // is confused. The attack sound cue it last played shows the hit registered.
            Program.Run("event " + name + " OnConfuse");
            HopOnto(can);
            HipDrop();
            Assert.Equal("Enemy_SFX/7", can.GetComponent<CriAtomSource>().LastPlayed);
            Program.Run("event " + name + " Death");
            Engine.Step(150);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<LifeOrb>());
            // After the first can, its orbs are gone and have filled the heal bar to exactly half.
            if (left == 2) Assert.Equal(0.5f, bar.fillAmount, 3);
        }
        Assert.Equal((2, 0f), (hp.HPCount, bar.fillAmount));
        Assert.True(GameObject.Find("Rewards") != null);
        Assert.False(wall.activeSelf);
    }
}

/// <summary>The Dalmemex fan and radar, which act on the Rigidbody player.</summary>
public class DalmemexTests
{
    [Fact]
    public void EachHitTurnsTheFanAnotherSixtyDegreesAndItPushesThePlayerWhereItBlows()
    {
        Play.Load(RigidbodyStage.Name);
        var fan = GameObject.Find("DalmemexFan").transform;
        Play.Player.transform.position = new Vector3(0, 1.25f, -30);
        Engine.Step(5);
        Assert.True(Play.Player.transform.position.z > -28.5f);

        Play.Player.transform.position = new Vector3(0, 1.25f, -60);
        fan.GetComponent<LifeResource>().Attacked(false);
        Engine.Step(50);
        Assert.Equal(60f, fan.eulerAngles.y, 1);
        fan.GetComponent<LifeResource>().Unlock();
        fan.GetComponent<LifeResource>().Attacked(false);
        Engine.Step(50);
        Assert.Equal(120f, fan.eulerAngles.y, 1);
        Play.Player.transform.position = new Vector3(0, 1.25f, -30);
        Engine.Step(3);
        Assert.True(Play.Player.transform.position.x > 0.5f && Play.Player.transform.position.z < -30f);
    }

    [Fact]
    public void AMetalLandingBesideTheRadarLaunchesIt()
    {
        Play.Load(RigidbodyStage.Name);
        var radar = GameObject.Find("DalmemexRadar");
        // Walks back, then to the radar. Launch is still false after walking up to it and true
        // only after the hip drop beside it.
        Play.Hold("s", 100);
        RigidbodyPlayerTests.WalkTo(radar.transform, 3f);
        Assert.False(radar.GetComponent<Animator>().GetBool("Launch"));
        RigidbodyPlayerTests.HipDrop();
        Assert.True(radar.GetComponent<Animator>().GetBool("Launch"));
    }
}

/// <summary>The jointed wall that a fast METAL body breaks, the washing machine and the pools.</summary>
public class RigidbodyGimmickTests
{
    /// <summary>
    /// The null-conditional lets Find return null for a missing object, which the overlay check
    /// needs.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static Vector3 Pos => Play.Player.transform.position;
    /// <summary>
    /// Counts the FixedJoints under JointWall: 3 while whole, 0 once broken.
    /// </summary>
    static int Joints => Find("JointWall").GetComponentsInChildren<FixedJoint>().Length;

    [Fact]
    public void AMetalBodyFallingOntoTheJointedWallBreaksItButOneWalkingIntoItDoesNot()
    {
        RigidbodyPlayerTests.Load();
        // This path ends pressed against the wall at z between 13.2 and 13.4, and walking into the
        // wall leaves all 3 joints.
        Play.Hold("w", 60);
        Play.Hold("a", 78);
        Play.Hold("w", 60);
        Assert.InRange(Pos.z, 13.2f, 13.4f);
        Assert.Equal(3, Joints);

        // A RUBBER jump beside it, over it in the air, and METAL for the fall.
        RigidbodyPlayerTests.Load("RUBBER");
        Play.Hold("w", 40);
        Play.Hold("a", 52);
        Play.Hold("w", 17);
        Play.Hold("space", 1);
        Engine.Step(14);
        Play.Hold("w", 20);
        // The ring runs while the player is over the wall, so the METAL form is already set for
        // the landing.
        RigidbodyPlayerTests.Ring("METAL");
        Engine.Step(100);
        Assert.Equal("METAL", Play.Player.tag);
        Assert.Equal(0, Joints);
    }

    [Fact]
    public void TheWashingMachineSpinsThePlayerForTwoSecondsThenThrowsIt()
    {
        Play.Load(RigidbodyStage.Name);
        // Set inside the machine. Within 10 steps it holds the player within 0.3 of (10, 1, 15),
        // and 100 steps later it has thrown the player above 2.
        Play.Player.transform.position = new Vector3(10, 1.25f, 15);
        Engine.Step(10);
        Assert.True(Vector3.Distance(new Vector3(10, 1, 15), Play.Player.transform.position) < 0.3f);
        Engine.Step(100);
        Assert.True(Play.Player.transform.position.y > 2f, Play.Player.transform.position.ToString());
    }

    [Fact]
    public void ThePoolsLiftTheirRubberAndIceCargoAndTheOverlayShowsUnderwater()
    {
        Play.Load(RigidbodyStage.Name);
        Engine.Step(30);
        Assert.True(Find("RubberFloat").position.y > 1.5f);
        // IceFloat counts as lifted if it is either rising or already above 1.
        Assert.True(Find("IceFloat").GetComponent<Rigidbody>().velocity.y > 0f || Find("IceFloat").position.y > 1f);
        // The brain is turned off so the camera stays where it is placed by hand. At (10, 1, 40)
        // the overlay appears, and at height 10 it is removed.
        Find("Main Camera").GetComponent<Cinemachine.CinemachineBrain>().enabled = false;
        Find("Main Camera").position = new Vector3(10, 1, 40);
        Engine.Step(2);
        Assert.NotNull(Find("WaterOverlay"));
        Find("Main Camera").position = new Vector3(0, 10, 0);
        Engine.Step(2);
        Assert.Null(Find("WaterOverlay"));
    }

    [Fact]
    public void AMetalPlayerWhoWalksIntoTheWaterStaysDownAndFloatsUpAsRubber()
    {
        RigidbodyPlayerTests.Load();
        // As METAL in the pool, the player stays at the start height. As RUBBER, it rises above 4
        // within 100 steps.
        RigidbodyPlayerTests.WalkTo(Find("WaterPool"), 2.5f);
        Engine.Step(30);
        Assert.Equal(RigidbodyStage.Start.y, Pos.y, 2);
        RigidbodyPlayerTests.Ring("RUBBER");
        Engine.Step(100);
        Assert.True(Pos.y > 4f, Pos.ToString());
    }
}
