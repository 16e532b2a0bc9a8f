/*
 * Drives the tutorial scene by placing the player with Go or walking with Play.WalkTo, then checks
 * floors, hint and explanation UI, cutscene cameras, collected items and cue names. Cue reads the
 * last cue of a named object's CriAtomSource, Perform finds the CameraPaform_Manager, and Priority
 * reads a virtual camera's priority. ReadAndClose expects an explanation open on its first page.
 * Collect visits the nuts of a floor by the names Nut_ plus the floor name plus an index, with
 * counts taken from TutorialScene. Floor entry points are 20 apart in x, starting at 11.
 */
using Cinemachine;
using CriWare;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tutorial: floors, hint boxes, explanations, cutscenes, nuts, chips, the screw, the clear screen, the wall and coins.</summary>
public class TutorialTests
{
    static GameObject Find(string name) => GameObject.Find(name);
    static Transform Player => Play.Player.transform;
    static string Cue(string name) => Find(name).GetComponent<CriAtomSource>().LastPlayed;
    static CameraPaform_Manager Perform => Object.FindObjectOfType<CameraPaform_Manager>();
    static int Priority(string cam) => Find(cam).GetComponent<CinemachineVirtualCamera>().Priority;

    static void Go(Vector3 at, int frames = 1)
    {
        Player.position = at;
        Engine.Step(frames);
    }

    static void Press(string key)
    {
        Play.Hold(key, 1);
        Engine.Step();
    }

    // Pages to the end of the open explanation and closes it with jump.
    static void ReadAndClose(int pages)
    {
        // For example, three pages take two mouse 0 presses to reach the last, then jump closes
        // it. The 15 steps give the panel time to go before the next check.
        for (int i = 1; i < pages; i++) Press("mouse 0");
        Press("space");
        Engine.Step(15);
    }

    static void Collect(int floor)
    {
        for (int i = 0; i < TutorialScene.NutCounts[floor]; i++)
        {
            var nut = Find("Nut_" + TutorialScene.Floors[floor] + i);
            // Nuts already taken are no longer found and are skipped. Each remaining nut is
            // touched from 0.3 above, with 2 steps.
            if (nut != null) Go(nut.transform.position + new Vector3(0, 0.3f, 0), 2);
        }
    }

    [Fact]
    public void EnteringAFloorShowsItsBannerThenItsExplanationAndRearmsTheOthers()
    {
        Play.Load(TutorialScene.Name);
        var uise = Find("UISE").GetComponent<UISE>();
        Go(new Vector3(11, 1.3f, 0));
        var banner = Find("Banner_METAL");
        Assert.True(Find("floor_1_area").GetComponent<FloorUI>().now);
        // Entering at x 11 marks floor 1 as current, turns the wind flag on and the pipe flag off,
        // and plays MATEL_MUSIC/0.
        Assert.Equal((true, false, "MATEL_MUSIC/0"), (uise.windAisacPassIn, uise.pipeAisac, Cue("UISE")));
        // The banner reaches alpha 1 by step 50. By step 170 it is half size and anchored at
        // (0.86, 0.88), and the METAL explanation is open with time stopped.
        Engine.Step(50);
        Assert.Equal(1f, banner.GetComponent<CanvasGroup>().alpha, 2);
        Engine.Step(120);
        var rect = banner.GetComponent<RectTransform>();
        Assert.Equal((new Vector2(0.86f, 0.88f), new Vector2(0.86f, 0.88f)), (rect.anchorMin, rect.anchorMax));
        Assert.Equal(0.5f, rect.localScale.x, 3);
        Assert.NotNull(Find("Explanation_METALPanel"));
        Assert.Equal(0f, Time.timeScale);
        ReadAndClose(3);

        Go(new Vector3(31, 1.3f, 0), 2);
        // At x 31, floor 1 is marked by enableScript and the RUBBER banner replaces METAL's. Going
        // back to x 11 makes floor 1 current again.
        Assert.Equal((true, true), (Find("floor_1_area").GetComponent<FloorUI>().enableScript, Find("Banner_RUBBER") != null));
        Assert.Null(Find("Banner_METAL"));
        Go(new Vector3(11, 1.3f, 0), 2);
        Assert.True(Find("floor_1_area").GetComponent<FloorUI>().now);
    }

    [Fact]
    public void TheLastFloorFadesOutAndBringsTheClearExplanationWithItsCamera()
    {
        Play.Load(TutorialScene.Name);
        // After 170 steps the METAL explanation is open, and CannotOut exists while on that floor.
        Go(new Vector3(11, 1.3f, 0), 170);
        Assert.NotNull(Find("CannotOut"));
        ReadAndClose(3);
        Go(new Vector3(91, 1.3f, 0), 55);
        // At x 91, after 55 steps, CannotOut is gone, the wind flag is off and the clear camera
        // has priority 10. After 130 more steps the clear explanation is open.
        Assert.Equal((false, false), (Find("CannotOut") != null, Find("UISE").GetComponent<UISE>().windAisacPassIn));
        Assert.Equal(10, Priority("CM TutrialClearCam"));
        Engine.Step(130);
        Assert.NotNull(Find("ClearExplanationPanel"));
    }

    [Fact]
    public void AHintAreaShowsItsObjectAndSlidesTheTextInUnlessABannerIsUp()
    {
        Play.Load(TutorialScene.Name);
        var panel = Find("TextPanel").GetComponent<RectTransform>();
        Play.WalkTo(0, 8);
        Engine.Step(30);
        Assert.True(Find("HintObject") != null);
        // At (0, 8) the hint shows and the text panel slides to y -330. Walking to floor 1 hides
        // the hint. On coming back with METAL's banner still up, the hint shows again but the
        // panel stays at -700.
        Assert.Equal(-330f, panel.anchoredPosition.y, 0);
        Play.WalkTo(11, 8);
        Assert.False(Find("HintObject") != null);
        Play.WalkTo(0, 8);
        Engine.Step(30);
        Assert.True(Find("Banner_METAL") != null && Find("HintObject") != null);
        Assert.Equal(-700f, panel.anchoredPosition.y, 0);
    }

    [Fact]
    public void AnExplanationGrowsStopsTimeTurnsItsPagesAndClosesAfterTheLast()
    {
        Play.Load(TutorialScene.Name);
        var explanation = Find("Explanation_RUBBER").GetComponent<UI_Explanation>();
        explanation.DisplayExplanation();
        Engine.Step(15);
        var panel = Find("Explanation_RUBBERPanel");
        // DisplayExplanation grows the panel to 1.15 within 15 steps and stops time. Jump on the
        // first page does not close it.
        Assert.Equal((1.15f, 0f), (panel.transform.localScale.x, Time.timeScale));
        Press("space");
        Assert.NotNull(Find("Explanation_RUBBERPage0"));
        Press("mouse 0");
        // Mouse 0 turns forward and hides Page0, mouse 1 turns back, and button 5 turns forward
        // twice to page 2. Jump there closes the panel, restores time and leaves no pause.
        Assert.Equal((1, false), (explanation.nowPage, Find("Explanation_RUBBERPage0") != null));
        Press("mouse 1");
        Assert.Equal(0, explanation.nowPage);
        foreach (var key in new[] { "joystick button 5", "joystick button 5" }) Press(key);
        Assert.Equal(2, explanation.nowPage);
        Press("space");
        Engine.Step(15);
        Assert.Equal((1f, null), (Time.timeScale, Find("Explanation_RUBBERPanel")));
        Assert.False(Object.FindObjectOfType<PauseUI>().OnPause);
    }

    [Fact]
    public void CollectingTheNutsRunsTheCutsceneUnlocksTheChipAndThePlayerPicksItUp()
    {
        Play.Load(TutorialScene.Name);
        var nut = Find("Nut_METAL0").transform;
        var spin = nut.rotation;
        Engine.Step(5);
        Assert.NotEqual(spin, nut.rotation);
        Go(nut.position + new Vector3(0, 0.3f, 0), 2);
        Assert.Null(Find("Nut_METAL0"));
        // Touching the nut removes it, detaches its particle object and plays MATEL_SFX/1. After
        // 100 steps the first slot is at full scale, the second is still 0, and the particle is
        // gone.
        Assert.Equal((true, null, "MATEL_SFX/1"), (Find("NutParticle_METAL0") != null, Find("NutParticle_METAL0").transform.parent, Cue("Matel")));
        Engine.Step(100);
        Assert.Equal((1f, 0f), (Find("NutSlot_METAL0").transform.localScale.x, Find("NutSlot_METAL1").transform.localScale.x));
        Assert.Null(Find("NutParticle_METAL0"));

        Collect(0);
        Engine.Step(5);
        var chara = Play.Player.GetComponent<CharaCont_Manager>();
        // With all METAL nuts taken, GameUI hides and feed_out is set. The perform camera then
        // goes live at priority 100, and the chip reaches phase 1 with body and glow but no wire.
        // After 60 more steps the performance ends, the camera drops to 1 and GameUI returns.
        Assert.Equal((false, true), (Find("GameUI") != null, Perform.feed_out));
        Engine.Step(55);
        Assert.Equal((true, 100), (chara.isPerform, Priority("CM METAL_Perform")));
        Assert.Equal("CM METAL_Perform", Object.FindObjectOfType<CinemachineBrain>().ActiveVirtualCamera.name);
        Engine.Step(80);
        Assert.True(Perform.ON_Chip);
        var chip = Find("THChip_METAL").GetComponent<ChipGet>();
        Assert.Equal((1, "MATEL_SFX/14"), (chip.phase, Cue("THChip_METAL")));
        Assert.Equal((true, false, true), (Find("THChip_METALBody") != null, Find("THChip_METALWire") != null, Find("THChip_METALGlow") != null));
        Engine.Step(60);
        Assert.Equal((false, 1, true), (chara.isPerform, Priority("CM METAL_Perform"), Find("GameUI") != null));

        Assert.False(Find("BreakFloor").GetComponent<BreakFloor>().canBreak);
        Go(chip.transform.position, 2);
        // Touching the chip sets phase 2, the count to × 1 and the score to 1/4, and lets
        // BreakFloor break. After 100 steps the lock box is gone and the icon is at full scale.
        Assert.Equal((2, "MATEL_SFX/2"), (chip.phase, Cue("THChip_METAL")));
        Assert.Equal("× 1", Find("ChipCountText").GetComponent<Text>().text);
        Assert.Contains("1/4", Find("FeedScoreText").GetComponent<Text>().text);
        Assert.True(Find("BreakFloor").GetComponent<BreakFloor>().canBreak);
        Engine.Step(100);
        Assert.Equal((null, 1f), (Find("THChip_METALLockBox"), Find("THChip_METALIcon").transform.localScale.x));
    }

    [Fact]
    public void BeatingBothTrapsRaisesTheScrewAndAMetalPoundOnItLiftsTheLastChip()
    {
        Play.Load(TutorialScene.Name);
        for (int f = 0; f < 4; f++)
        {
            // Each of the four floors is entered, its explanation waited for and closed, and its
            // nuts walked to at (20f + 16, 5i + 3).
            Play.WalkTo(20f * f + 11, 0);
            Engine.Step(170);
            ReadAndClose(3);
            for (int i = 0; i < TutorialScene.NutCounts[f]; i++) Play.WalkTo(20f * f + 16, 5 * i + 3);
        }
        Play.WalkTo(73.5f, 0);
        Engine.Step(30);
        // A hip drop at x 73.5 makes Trap0Star appear, and a hip drop on Trap0 removes it. Trap1
        // follows the same pattern. Then the screw rises to 1.8, and 60 steps later its two-page
        // explanation opens.
        Play.HipDrop();
        Assert.NotNull(Find("Trap0Star"));
        Play.WalkTo(Find("Trap0").transform.position.x, Find("Trap0").transform.position.z);
        Play.HipDrop();
        Assert.Null(Find("Trap0"));
        Play.HipDrop();
        Assert.NotNull(Find("Trap1Star"));
        Play.WalkTo(Find("Trap1").transform.position.x, Find("Trap1").transform.position.z);
        Play.HipDrop();
        Assert.Null(Find("Trap1"));
        Engine.Step(170);
        Assert.Equal(1.8f, Find("TutrialScrew").transform.position.y, 2);
        Engine.Step(60);
        Assert.NotNull(Find("Explanation_ScrewPanel"));
        ReadAndClose(2);

        // The raised screw is out of METAL's jump: a RUBBER jump over it, METAL again at the top, and a hip drop.
        Play.WalkTo(85, 4);
        Play.Axis("Mouse ScrollWheel", 0.2f, 1);
        Engine.Step(5);
        Press("space");
        Play.Hold("s", 20);
        Engine.Step(15);
        Play.Axis("Mouse ScrollWheel", -0.2f, 1);
        Press("LeftShift");
        Engine.Step(60);
        // The pound drives the screw down to 0.4 and raises the platform to 3. The last chip
        // reaches phase 1 with MATEL_SFX/14.
        Assert.Equal(0.4f, Find("TutrialScrew").transform.position.y, 2);
        Assert.Equal(3f, Find("ScrewPlatform").transform.position.y, 2);
        Assert.Equal((1, "MATEL_SFX/14"), (Find("THChip_Last").GetComponent<ChipGet>().phase, Cue("THChip_Last")));
    }

    [Fact]
    public void SubmitOnTheSelectPageSendsThePlayerToTheBossWithItsMusic()
    {
        Play.Load(TutorialScene.Name);
        Go(new Vector3(91, 1.3f, 0), 200);
        var clear = Find("ClearExplanation").GetComponent<UI_Explanation>();
        Press("mouse 0");
        Press("mouse 0");
        Assert.NotNull(Find("ClearExplanationPage2"));
        // Jump on Page2 does not submit: it returns to page index 1, with Page1 shown. Mouse 0
        // goes forward again, and return submits, restoring time and dropping the clear camera to
        // 0.
        Press("space");
        Engine.Step();
        Assert.Equal((1, true), (clear.nowPage, Find("ClearExplanationPage1") != null));
        Press("mouse 0");
        Press("return");
        Assert.Equal((1f, 0), (Time.timeScale, Priority("CM TutrialClearCam")));
        Engine.Step(55);
        // 55 steps later the boss music plays, the player stands at BossPos, the panel is gone and
        // nothing is paused. Walking forward moves more than 5 in z at the same height.
        Assert.Equal("MATEL_MUSIC/5", Cue("UISE"));
        Assert.Equal(TutorialScene.BossPos, Player.position);
        Assert.Null(Find("ClearExplanationPanel"));
        Assert.False(Object.FindObjectOfType<PauseUI>().OnPause);
        Play.Hold("w", 60);
        Assert.True(Player.position.z > TutorialScene.BossPos.z + 5);
        Assert.Equal(TutorialScene.BossPos.y, Player.position.y, 2);
    }

    [Fact]
    public void TheStartButtonFliesThePlayerToTheWallWhichBreaks()
    {
        Play.Load(TutorialScene.Name);
        Find("BreakStartButton").GetComponent<Button>().onClick.Invoke();
        Engine.Step();
        // The button raises BreakCam to 50. The loop waits up to 300 steps for the TutrialBreak
        // object to go, after which the camera is back at 0, MATEL_SFX/12 has played and the
        // player is within 5 of the wall.
        Assert.Equal(50, Priority("CM BreakCam"));
        for (int i = 0; i < 300 && Object.FindObjectOfType<TutrialBreak>() != null; i++) Engine.Step();
        Assert.Equal((0, "MATEL_SFX/12"), (Priority("CM BreakCam"), Cue("Matel")));
        Assert.True(Vector3.Distance(Player.position, Find("TutrialBreakWall").transform.position) < 5);
        Engine.Step(100);
        Assert.Null(Find("WallPiece0"));
        var at = Player.position;
        // After the wall breaks, a second press moves neither the camera nor the player.
        Find("BreakStartButton").GetComponent<Button>().onClick.Invoke();
        Engine.Step(50);
        Assert.Equal((0, at), (Priority("CM BreakCam"), Player.position));
    }

    [Fact]
    public void CoinsSpinAndAreCountedAndTheCollectableGoesOnTouch()
    {
        Play.Load(TutorialScene.Name);
        var coin = Find("Coin").transform.rotation;
        Engine.Step();
        Assert.NotEqual(coin, Find("Coin").transform.rotation);
        Go(new Vector3(-10, 1.3f, 0), 2);
        // The coin turns every step. Touching it at (-10, 1.3, 0) removes it and shows a count of
        // 1, and touching (-10, 1.3, 5) removes CollectItem.
        Assert.Equal((null, "1"), (Find("Coin"), Find("CoinCountText").GetComponent<Text>().text));
        Go(new Vector3(-10, 1.3f, 5), 2);
        Assert.Null(Find("CollectItem"));
    }
}
