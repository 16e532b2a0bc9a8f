/*
 * Drives the enemies scene and checks how each enemy reacts to the player: the rollers, the
 * Animator enemies and the bird, the traps, the other LifeResource targets, and the Brivaria
 * creatures. Each test loads the scene fresh, moves the player by setting Player.position, and
 * waits either a fixed number of frames or in a bounded polling loop until a condition holds.
 * OtherEnemyTests.Land is the shared METAL hip-drop helper, and the other classes call it too. The
 * Animator enemies do not wait for clips to fire their events. Program.Run sends each event by
 * name, so the tests choose the order of EndChase, OnConfuse and Death.
 */
using CriWare;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The enemies scene: can, drum, and the life orbs they drop.</summary>
public class EnemyTests
{
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static Transform Player => Find("Matel");
    static string Cue(string name) => Find(name).GetComponent<CriAtomSource>().LastPlayed;

    /// <summary>
    /// Puts the player dx along x from the enemy's Body child, at height 1.3 and on the same z.
    /// With -6 the player stands 6 units on the negative x side.
    /// </summary>
    static void Near(string name, float dx)
    {
        var body = Find(name + "Body").position;
        Player.position = new Vector3(body.x + dx, 1.3f, body.z);
    }

    // Brings the player near a roller and steps until it is dizzy from bumping into the player.
    static void Dizzy(string name, int mode)
    {
        Near(name, -6);
        // Polls for at most 400 frames and stops early once the mode matches. The assertion after
        // it turns a timeout into a failure.
        for (int i = 0; i < 400 && Mode(name) != mode; i++) Engine.Step();
        Assert.Equal(mode, Mode(name));
    }

    /// <summary>
    /// Only the name "Can" reads CanMove, and every other name is assumed to carry DrumMove, so
    /// this works only for "Can" and "Drum".
    /// </summary>
    static int Mode(string name) => name == "Can" ? Find(name).GetComponent<CanMove>().mode : Find(name).GetComponent<DrumMove>().mode;

    // A METAL landing straight onto the roller's body.
    static void Slam(string name)
    {
        var body = Find(name + "Body").position;
        // The player is dropped from y 20 straight above the body. After one step it waits up to
        // 100 frames for exGround, plus two frames for the landing reactions.
        Player.position = new Vector3(body.x, 20, body.z);
        Engine.Step();
        for (int i = 0; i < 100 && !Player.GetComponent<CharaCont_Manager>().exGround; i++) Engine.Step();
        Engine.Step(2);
    }

    [Fact]
    public void TheCanHopsChasesBumpsThePlayerAndDiesFromALandingWhileDizzy()
    {
        Play.Load(EnemiesScene.Name);
        var start = Find("Can").position;
        // During 200 frames with no player nearby the can must move more than one unit, which
        // shows it hops by itself.
        Engine.Step(200);
        Assert.True(Vector3.Distance(start, Find("Can").position) > 1f);
        Assert.Equal("Enemy_SFX/13", Cue("Can"));

        Near("Can", -6);
        // Standing 6 units away puts the can into mode 2 within 70 frames.
        Engine.Step(70);
        Assert.Equal(2, Mode("Can"));
        Assert.NotNull(Find("CanEye1"));
        // The position is saved before the bump so the test can show the player was pushed more
        // than 3 units.
        var before = Player.position;
        Dizzy("Can", 4);
        Assert.True(Vector3.Distance(before, Player.position) > 3f);
        Assert.NotNull(Find("CanStars"));

        // The 130-frame wait keeps the can dizzy, and the landing then kills it and drops four
        // orbs. The can is removed 150 frames later.
        Engine.Step(130);
        Slam("Can");
        Assert.Equal("Enemy_SFX/7", Cue("Can"));
        Assert.Equal("MATEL_SFX/5", Player.GetComponent<CriAtomSource>().LastPlayed);
        Assert.Equal(4, Object.FindObjectsOfType<LifeOrb>().Length);
        Engine.Step(150);
        Assert.Null(Find("Can"));
    }

    [Fact]
    public void TheDrumIsSquashedOnEachLandingWhileDizzyAndDiesAtTheLast()
    {
        Play.Load(EnemiesScene.Name);
        for (int squash = 1; squash <= 3; squash++)
        {
            Dizzy("Drum", 4);
            Slam("Drum");
            Assert.Equal(squash < 3 ? "Enemy_SFX/9" : "Enemy_SFX/10", Cue("Drum"));
            // The player moves back to the origin between rounds so the drum can recover and start
            // chasing again.
            Player.position = new Vector3(0, 1.3f, 0);
            Engine.Step(20);
            // After squash n the y scale is (3 - n) / 3: 0.67 after the first and 0.33 after the
            // second. The third squash kills the drum, so no scale is checked.
            if (squash < 3) Assert.Equal((3f - squash) / 3f, Find("DrumScale").localScale.y, 2);
        }
        Engine.Step(150);
        Assert.Null(Find("Drum"));
    }

    [Fact]
    public void AChasingRollerThatLosesThePlayerGoesBackToHopping()
    {
        Play.Load(EnemiesScene.Name);
        Near("Can", -8);
        Engine.Step(60);
        Assert.Equal(2, Mode("Can"));
        // Moving the player to the origin from beside the chasing can returns it to mode 0 within
        // 40 frames.
        Player.position = new Vector3(0, 1.3f, 0);
        Engine.Step(40);
        Assert.Equal(0, Mode("Can"));
    }

    [Fact]
    public void RollersAtTheEdgeOfTheGroundHopOnlyOntoGround()
    {
        Play.Load(EnemiesScene.Name);
        Engine.Step(800);
        // The sum x + z measures each roller's position along one diagonal. After 800 frames it
        // must still lie in the stated band, so the roller stayed on its ground.
        Assert.InRange(Find("EdgeCan").position.x + Find("EdgeCan").position.z, 560f, 600f);
        Assert.InRange(Find("EdgeDrum").position.x + Find("EdgeDrum").position.z, -200f, -160f);
    }

    [Fact]
    public void LifeOrbsPopOutWaitAndAreCollectedByThePlayer()
    {
        Play.Load(EnemiesScene.Name);
        // OrbGen is called directly with a point 3 units to the side of the player, without
        // killing an enemy.
        Find("Can").GetComponent<LifeOrbGenerator>().OrbGen(Player.position + new Vector3(3, 0, 0));
        Engine.Step(10);
        var orbs = Object.FindObjectsOfType<LifeOrb>();
        Assert.Equal(4, orbs.Length);
        // Ten frames after the spawn the first orb is already more than 0.5 above the player. By
        // 200 frames all orbs are collected.
        Assert.True(orbs[0].transform.position.y > Player.position.y + 0.5f);
        Engine.Step(200);
        Assert.Empty(Object.FindObjectsOfType<LifeOrb>());
        Assert.Equal("MATEL_SFX/3", Player.GetComponent<CriAtomSource>().LastPlayed);
    }
}

/// <summary>The Animator can and drum, and the bird with its patrol.</summary>
public class AnimatedEnemyTests
{
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static Transform Player => Find("Matel");

    // Steps until the chase ends in the confusion, then plays its animation events.
    static void Confuse(Transform enemy, string state)
    {
        // Waits up to 300 frames for the named Animator state on layer 0. It then fires EndChase
        // and OnConfuse by hand, in that order, whether or not the state was reached.
        for (int i = 0; i < 300 && !enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); i++) Engine.Step();
        Program.Run("event " + enemy.name + " EndChase");
        Program.Run("event " + enemy.name + " OnConfuse");
    }

    [Fact]
    public void TheAnimatorCanWakesChasesHurtsThePlayerAndDiesWhenLandedOnWhileConfused()
    {
        Play.Load(EnemiesScene.Name);
        var can = Find("AnimCan");
        var animator = can.GetComponent<Animator>();
        Engine.Step(50);
        // After 50 frames, placing the player at x 114 sets Awake within a single frame. The chase
        // itself is started by the StartChase event.
        Player.position = new Vector3(114, 1.3f, 0);
        Engine.Step();
        Assert.True(animator.GetBool("Awake"));
        Program.Run("event AnimCan StartChase");
        Confuse(can, "CanArmature_ConfuseStart");
        // The player's HP must be down to 2 once the chase ends, showing that the can hurt the
        // player.
        Assert.Equal(2, Object.FindObjectOfType<PlayerHP_Manager>().HPCount);
        Assert.NotNull(Find("AnimCanConfuse"));

        OtherEnemyTests.Land(can.position);
        Assert.Equal("Enemy_SFX/7", can.GetComponent<CriAtomSource>().LastPlayed);
        Assert.Equal(3, Object.FindObjectsOfType<LifeOrb>().Length);
        // The Death event removes the can at once and leaves a remains clone, which is gone 70
        // frames later.
        Program.Run("event AnimCan Death");
        Assert.Null(Find("AnimCan"));
        Assert.NotNull(Find("AnimCanRemains(Clone)"));
        Engine.Step(70);
        Assert.Null(Find("AnimCanRemains(Clone)"));
    }

    [Fact]
    public void TheAnimatorDrumTakesTwoDamagesBeforeItsDeath()
    {
        Play.Load(EnemiesScene.Name);
        var drum = Find("AnimDrum");
        Player.position = new Vector3(129, 1.3f, 0);
        Engine.Step(2);
        var cues = new System.Collections.Generic.List<string>();
        // Each of the three rounds is chase, confusion and landing. The collected cues show that
        // the first two landings give damage and the third gives the death cue.
        for (int i = 0; i < 3; i++)
        {
            Program.Run("event AnimDrum StartChase");
            Confuse(drum, "DrumArmature_ConfuseStart");
            OtherEnemyTests.Land(drum.position);
            cues.Add(drum.GetComponent<CriAtomSource>().LastPlayed);
        }
        Assert.Equal(new[] { "Enemy_SFX/9", "Enemy_SFX/9", "Enemy_SFX/10" }, cues);
        Program.Run("event AnimDrum Death");
        Assert.Null(Find("AnimDrum"));
        Assert.NotNull(Find("AnimDrumRemains(Clone)"));
    }

    [Fact]
    public void ThePatrolSpotsThePlayerAndTheBirdRisesAndShoots()
    {
        Play.Load(EnemiesScene.Name);
        var bird = Find("Bird");
        Engine.Step(100);
        Assert.NotEqual(0f, bird.position.z);
        // Five units along -right puts the player beside the bird, outside what it spots. Five
        // units along forward puts the player in front, which starts the chase.
        Player.position = bird.position - bird.right * 5 + Vector3.up * 0.3f;
        Engine.Step(2);
        Assert.False(bird.GetComponent<EnemyPatrolA>().isChase);
        Player.position = bird.position + bird.forward * 5 + Vector3.up * 0.3f;
        Engine.Step(2);
        Assert.True(bird.GetComponent<EnemyPatrolA>().isChase);
        Assert.NotNull(Find("BirdEyes"));
        Engine.Step(70);
        // Seventy frames after spotting the player, the bird is in FLY and above y 9.
        Assert.Equal(BirdEnemy.EnemyStatus.FLY, bird.GetComponent<BirdEnemy>().enemyStatus);
        Assert.True(bird.position.y > 9f);
        BirdBullet shot = null;
        // Polls for at most 200 frames until a BirdBullet exists.
        for (int i = 0; i < 200 && shot == null; i++)
        {
            Engine.Step();
            shot = Object.FindObjectOfType<BirdBullet>();
        }
        Assert.NotNull(shot);
        Engine.Step(150);
        // Unity's overloaded == treats a destroyed object as null, and Assert.Null would not, so
        // this checks that the bullet was destroyed within 150 frames.
        Assert.True(shot == null);
    }

    [Fact]
    public void ALandingOnTheBirdBeforeItTakesOffKillsIt()
    {
        Play.Load(EnemiesScene.Name);
        Engine.Step(30);
        // The landing point is 1.4 units ahead of the bird, taken 30 frames after load, while it
        // is still on the ground.
        OtherEnemyTests.Land(Find("Bird").position + Find("Bird").forward * 1.4f);
        Assert.True(Find("Bird").GetComponent<Animator>().GetBool("Death"));
        Program.Run("event Bird DeathEnemy");
        Assert.Null(Find("Bird"));
    }
}

/// <summary>Bombei and the Trabasami traps with the tiger-mouth gate.</summary>
public class TrapEnemyTests
{
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static Transform Player => Find("Matel");

    [Fact]
    public void AHitSetsOffBombeisMegaBombItsPartsFlyAndItIsGone()
    {
        Play.Load(EnemiesScene.Name);
        Player.position = new Vector3(195, 1.3f, 3);
        Engine.Step(2);
        // With the player at (195, 1.3, 3), the eye's local x turns negative within two frames.
        Assert.True(Find("BombeiEye").localPosition.x < 0f);
        OtherEnemyTests.Land(Find("Bombei").position);
        Engine.Step(3);
        var neighbour = Find("BombeiNeighbour").GetComponent<LifeResource>();
        // The blast reaches the nearby target: its responce flag is set and its HP reads 2.
        Assert.True(neighbour.responce);
        Assert.Equal(2f, neighbour.HP);
        Assert.NotNull(Find("BombeiShell").GetComponent<Rigidbody>());
        Engine.Step(100);
        Assert.Null(Find("Bombei"));
    }

    [Fact]
    public void TheTrabasamiChasesBitesIsStunnedByAHitAndShattersOnADirectHit()
    {
        Play.Load(EnemiesScene.Name);
        var tora = Find("Trabasami");
        // The gear rotation is captured first so the test can show that the gear turns while the
        // Trabasami moves toward the player.
        var gear = Find("TrabasamiGear").localRotation;
        Player.position = new Vector3(234, 1.3f, 0);
        Engine.Step(40);
        Assert.NotEqual(gear, Find("TrabasamiGear").localRotation);
        Assert.True(tora.position.x < 238f);
        // Polls for up to 200 frames until the player plays the hit cue, which is the bite.
        for (int i = 0; i < 200 && Player.GetComponent<CriAtomSource>().LastPlayed != "MATEL_SFX/5"; i++) Engine.Step();
        Assert.Equal("MATEL_SFX/5", Player.GetComponent<CriAtomSource>().LastPlayed);

        Player.position = new Vector3(200, 1.3f, -20);
        Engine.Step(100);
        // Landing 2.5 units to the side stuns it: a star appears and it is flipped so its up
        // points almost straight down.
        OtherEnemyTests.Land(tora.position + new Vector3(-2.5f, 0, 0));
        Engine.Step(30);
        Assert.NotNull(Find("TrabasamiStar"));
        Assert.True(Vector3.Dot(tora.up, Vector3.down) > 0.9f);
        // A landing on its centre while stunned destroys it, detaches its top, and leaves three
        // orbs in total.
        OtherEnemyTests.Land(tora.position);
        Assert.Null(Find("Trabasami"));
        Assert.Null(Find("TrabasamiTop").parent);
        Assert.Equal(2 + 1, Object.FindObjectsOfType<LifeOrb>().Length);
    }

    [Fact]
    public void TheBombTrabasamiExplodesAfterItsStunBreaksTheGateAndComesBack()
    {
        Play.Load(EnemiesScene.Name);
        var fire = Find("ToraFire");
        // The side landing stuns the bomb Trabasami but does not set bombed at once.
        OtherEnemyTests.Land(fire.position + new Vector3(-2.5f, 0, 0));
        Assert.NotNull(Find("ToraFireStar"));
        Assert.True(fire.GetComponent<TrabasamiNav>().bombed == false);
        Player.position = new Vector3(200, 1.3f, -20);
        // After 260 frames it has bombed, the gate wall is gone and the jaw falls loose with a
        // Rigidbody.
        Engine.Step(260);
        Assert.True(fire.GetComponent<TrabasamiNav>().bombed);
        Assert.Null(Find("ToraMouthWall"));
        Assert.NotNull(Find("ToraMouthJaw").GetComponent<Rigidbody>());
        Assert.Equal("Enemy_SFX/15", Find("ToraMouth").GetComponent<CriAtomSource>().LastPlayed);
        // Another 210 frames later a clone stands at x 280 and the original is gone.
        Engine.Step(210);
        var clone = Find("ToraFireClone");
        Assert.NotNull(clone);
        Assert.Equal(280f, clone.position.x, 0);
        Assert.Null(Find("ToraFire"));
    }
}

/// <summary>The other LifeResource targets and the prototype slime and block enemy.</summary>
public class OtherEnemyTests
{
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static Transform Player => Find("Matel");

    // A METAL hip drop onto the point: the player falls from above it and presses the hip-drop key.
    internal static void Land(Vector3 at)
    {
        // The player starts 14 units above the point and falls for 16 frames before the hip-drop
        // key. It then waits up to 100 frames for ground contact, plus two more frames.
        Player.position = at + new Vector3(0, 14, 0);
        Engine.Step(16);
        Play.Hold("LeftShift", 1);
        for (int i = 0; i < 100 && !Player.GetComponent<CharaCont_Manager>().exGround; i++) Engine.Step();
        Engine.Step(2);
    }

    [Fact]
    public void ALandingOnTheHipDropGroundCallsItsWalkerThere()
    {
        Play.Load(EnemiesScene.Name);
        Land(new Vector3(339, 0, 1));
        var walker = Find("GroundWalker");
        float nearest = float.MaxValue;
        // The walker is tracked every frame for 150 frames by its smallest horizontal distance to
        // the player, because it may pass through the player's spot instead of stopping there.
        for (int i = 0; i < 150; i++)
        {
            Engine.Step();
            nearest = System.Math.Min(nearest, Vector3.Distance(new Vector3(walker.position.x, 0, walker.position.z), new Vector3(Player.position.x, 0, Player.position.z)));
        }
        Assert.True(nearest < 0.2f, nearest.ToString());
        Player.position = new Vector3(300, 1.3f, -20);
        Engine.Step(200);
        // Once the player leaves, the walker goes back to x 346 within 200 frames.
        Assert.Equal(346f, walker.position.x, 1);
    }

    [Fact]
    public void TheDummyShrinksOnDirectHitsIsPushedByOthersAndGoesAtZero()
    {
        Play.Load(EnemiesScene.Name);
        var dummy = Find("DamageDummy");
        // The first landing, at x 349.5, throws the dummy upward and leaves its y scale at 2 along
        // with a damage effect. A landing at x 352 after 150 frames removes it.
        Land(new Vector3(349.5f, 0, 0));
        Assert.True(dummy.GetComponent<Rigidbody>().velocity.y > 1f);
        Assert.Equal(2f, dummy.localScale.y);
        Assert.NotNull(Find("DamageEffect(Clone)"));
        Engine.Step(150);
        Land(new Vector3(352, 0, 0));
        Assert.Null(Find("DamageDummy"));
    }

    [Fact]
    public void TheBinIsFlungAwayFromThePlayerAndBrokenGlassScattersOrbsFromTheGrass()
    {
        Play.Load(EnemiesScene.Name);
        var bin = Find("Gomibako");
        // The landing at x 355.5 flings the bin toward +x and lifts it above y 0.6.
        Land(new Vector3(355.5f, 0, 0));
        Assert.True(bin.GetComponent<Rigidbody>().velocity.x > 1f);
        Assert.True(bin.position.y > 0.6f);

        // The player is tagged GLASS before falling from y 25 onto the grass. The loop polls until
        // orbs appear, and then exactly 20 must exist with the grass's GlassFlag cleared.
        Player.tag = "GLASS";
        Player.position = new Vector3(364, 25, 0);
        for (int i = 0; i < 200 && Object.FindObjectsOfType<LifeOrb>().Length == 0; i++) Engine.Step();
        Assert.True(Player.GetComponent<CharaCont_Manager>().flag_Glass);
        Assert.Equal(20, Object.FindObjectsOfType<LifeOrb>().Length);
        Assert.False(Find("Grass").GetComponent<Grass>().GlassFlag);
    }

    [Fact]
    public void TheSlimePatrolsChasesNearbyGivesUpFarAwayAndDiesWhenLandedOn()
    {
        Play.Load(EnemiesScene.Name);
        var slime = Find("Slime");
        Engine.Step(100);
        // The slime's z has drifted from 0 within 100 frames, so it patrols without the player.
        Assert.NotEqual(0f, slime.position.z, 1);
        Player.position = slime.position + new Vector3(2, 0.8f, 0);
        Engine.Step(20);
        // The slime closes to within 1.5 units of a player standing 2 units away. With the player
        // 20 units away, it is still more than 18 units off after 23 frames.
        Assert.True(Vector3.Distance(slime.position, Player.position) < 1.5f);
        Player.position = slime.position + new Vector3(20, 0.8f, 0);
        Engine.Step(23);
        Assert.True(Vector3.Distance(slime.position, Player.position) > 18f);
        Land(slime.position);
        Assert.Null(Find("Slime"));
    }

    [Fact]
    public void TheBlockEnemyLosesItsHpWhenLandedOn()
    {
        Play.Load(StagePartsScene.Name);
        // This test uses the stage-parts scene, and the player object there is named "Player", not
        // "Matel". The player is dropped 2 units above the block.
        Find("Player").position = Find("EnemyBlock").position + new Vector3(0, 2, 0);
        Engine.Step(30);
        Assert.Null(Find("EnemyBlock"));
    }
}

/// <summary>The Brivaria creatures.</summary>
public class BrivariaTests
{
    static Transform Find(string name) => GameObject.Find(name)?.transform;
    static Transform Player => Find("Matel");

    // The roller's axis lines up with the player across the ground, off to one side as the player stands.
    [Fact]
    public void TheRollerTurnsOnTheGroundTowardThePlayer()
    {
        Play.Load(EnemiesScene.Name);
        Engine.Step(160);
        var roller = Find("BrivariaRoller");
        // The away vector is flattened to y 0 so only the heading on the ground is compared with
        // the roller's right axis, within half a degree.
        var away = roller.position - Player.position;
        away.y = 0;
        Assert.InRange(Vector3.Angle(roller.right, away), 0f, 0.5f);
    }

    [Fact]
    public void TheRollerTurnsThenRollsToThePlayerAndTheJawsAndGearMoveInCycles()
    {
        Play.Load(EnemiesScene.Name);
        Player.position = new Vector3(390, 1.3f, 10);
        var roller = Find("BrivariaRoller");
        var mouth = Find("BrivariaMouthOn").localEulerAngles.y;
        var gear = Find("BrivariaGear").localRotation;
        Engine.Step(100);
        // After 100 frames the roller is still at x 400. After 250 more it has rolled below x 395.
        Assert.Equal(400f, roller.position.x, 1);
        Engine.Step(250);
        Assert.True(roller.position.x < 395f, roller.position.ToString());
        Assert.NotEqual(gear, Find("BrivariaGear").localRotation);
        bool moved = false;
        // Checks the mouth angle in chunks of 50 frames, for at most 20 chunks, until it differs
        // from its start by more than one degree.
        for (int i = 0; i < 20 && !moved; i++)
        {
            Engine.Step(50);
            moved = System.Math.Abs(Find("BrivariaMouthOn").localEulerAngles.y - mouth) > 1f;
        }
        Assert.True(moved);
    }

    [Fact]
    public void TheTigerRisesBitesAndSettlesWhenThePlayerEnters()
    {
        Play.Load(EnemiesScene.Name);
        var tora = Find("BrivariaTora");
        Player.position = new Vector3(420, 1.3f, 0);
        Engine.Step(2);
        // The tiger's BoxCollider is off while it rises to y 3. It is on again once the tiger
        // settles at y 1 after the player leaves.
        Assert.False(tora.GetComponent<BoxCollider>().enabled);
        Engine.Step(50);
        Assert.Equal(3f, tora.position.y, 1);
        Player.position = new Vector3(400, 1.3f, -20);
        Engine.Step(80);
        Assert.Equal(1f, tora.position.y, 2);
        Assert.True(tora.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void ThePolesAreBuiltAndAMetalLandingSwapsThemByOneStep()
    {
        Play.Load(EnemiesScene.Name);
        var a = Find("BrivariaPoleA");
        var b = Find("BrivariaPoleB");
        // Pole A is built with two segments. The first has both needles active and the second has
        // no side needle, and A starts at y 8.
        Assert.Equal(2, a.childCount);
        Assert.True(a.GetChild(0).Find("SideNeedle").gameObject.activeSelf && a.GetChild(0).Find("TopNeedle").gameObject.activeSelf);
        Assert.False(a.GetChild(1).Find("SideNeedle").gameObject.activeSelf);
        Assert.Equal(8f, a.position.y);
        Player.position = new Vector3(440, 40, 0);
        Engine.Step(120);
        // A player dropped from y 40 at x 440 leaves A at y 0 and B at y 16 after 120 frames, with
        // nowStep 0 and 2.
        Assert.Equal((0f, 16f), (a.position.y, b.position.y));
        Assert.Equal((0, 2), (a.GetComponent<BrivariaPoleMaster>().nowStep, b.GetComponent<BrivariaPoleMaster>().nowStep));
    }
}
