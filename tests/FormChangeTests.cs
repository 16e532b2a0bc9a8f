/*
 * Drives the stage and title scenes and checks how the player's form changes: by scroll wheel with
 * a wait between changes, by pad buttons only once a joystick name is listed, by the right-button
 * ring that slows time, and through the HUD wheel and its cue. Each test loads its own scene,
 * advances frames with Engine.Step and reads the result off the player. AssertForm is the shared
 * check that every part of a switch landed together.
 */
using CriWare;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Form change by wheel, pad and ring, and the HUD wheel.</summary>
public class FormChangeTests
{
    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// A form counts as applied only when four things agree: the player's tag, the Body renderer's
    /// material name, the collider's physics material name, and a playing particle system named
    /// Particle_ plus the form.
    /// </summary>
    static void AssertForm(string form)
    {
        var player = Play.Player;
        Assert.Equal(form, player.tag);
        Assert.Equal(form, Find("Body").GetComponent<SkinnedMeshRenderer>().material.name);
        Assert.Equal(form, player.GetComponent<Collider>().material.name);
        Assert.True(Find("Particle_" + form).GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void TheWheelCyclesTheFormsWithAWaitBetweenChanges()
    {
        Play.Load(StageScene.Name);
        // Eight steps pass before the first scroll. A +0.2 scroll moves METAL to RUBBER, and a
        // second scroll right after it is ignored. Only after 15 more steps does a scroll go on to
        // GLASS and then METAL, which shows the wheel wraps round; a negative scroll steps back
        // one form.
        Engine.Step(8);
        Play.Axis("Mouse ScrollWheel", 0.2f, 1);
        AssertForm("RUBBER");
        Play.Axis("Mouse ScrollWheel", 0.2f, 1);
        Assert.Equal("RUBBER", Play.Player.tag);
        Engine.Step(15);
        Play.Axis("Mouse ScrollWheel", 0.2f, 1);
        AssertForm("GLASS");
        Engine.Step(15);
        Play.Axis("Mouse ScrollWheel", 0.2f, 1);
        AssertForm("METAL");
        Play.Axis("Mouse ScrollWheel", -0.2f, 1);
        AssertForm("GLASS");
    }

    [Fact]
    public void PadModeKeysChangeTheFormOnlyWhenAPadIsListed()
    {
        Play.Load(StageScene.Name);
        // With no joystick name listed the pad button is ignored and the form stays METAL. After
        // SetJoysticks, button 5 moves forward to RUBBER, and two presses of button 4 with a step
        // between go back to GLASS.
        Play.Hold("joystick button 5", 1);
        Assert.Equal("METAL", Play.Player.tag);

        Engine.SetJoysticks("Wireless Controller");
        Engine.Step();
        Play.Hold("joystick button 5", 1);
        AssertForm("RUBBER");
        Play.Hold("joystick button 4", 1);
        Engine.Step();
        Play.Hold("joystick button 4", 1);
        AssertForm("GLASS");
    }

    [Fact]
    public void TheRingSlowsTimeHighlightsTheSliceAndChangesOnRelease()
    {
        Engine.Reset();
        Scenes.RegisterAll();
        SceneManager.LoadScene(StageScene.Name);
        // With the start object moved to x = 50 the ring does not open, so time scale stays 1 and
        // the form stays METAL. Moving it back to the origin lets the same hold open the ring.
        Find("StartObj").transform.position = new Vector3(50, 0, 0);
        Engine.SetMousePosition(new Vector3(500, 540, 0));
        Play.Hold("mouse 1", 3);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("METAL", Play.Player.tag);

        Find("StartObj").transform.position = Vector3.zero;
        Engine.Step();
        Engine.Hold("mouse 1");
        // After a two-step hold time runs at 0.2. The GLASS slice under the mouse is drawn at
        // alpha 0.8 and METAL at 0.2. Releasing the button applies GLASS, restores time scale 1
        // and hides the slice.
        Engine.Step(2);
        Assert.Equal(0.2f, Time.timeScale);
        var glass = Find("SelectArea_GLASS").GetComponent<Image>();
        Assert.Equal(0.8f, glass.color.a);
        Assert.Equal(0.2f, Find("SelectArea_METAL").GetComponent<Image>().color.a);
        Engine.Release("mouse 1");
        Engine.Step();
        AssertForm("GLASS");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(glass.gameObject.activeSelf);
    }

    [Fact]
    public void AtAnotherScreenSizeTheRingTakesTheSliceAroundTheScreenCentre()
    {
        Play.Load(TitleScene.Name);
        Program.Run("click OptionButton");
        // Option 4 of the screen size dropdown sets another size, so the ring must measure the
        // mouse from that screen's centre. Starting from GLASS, the point (600, 300) picks METAL.
        Program.Run("set ScreenSizeDropdown 4");
        Program.Run("click BackTitleButton");
        Program.Run("click StartButton");
        Engine.Step(8);
        Play.Axis("Mouse ScrollWheel", -0.2f, 1);
        Assert.Equal("GLASS", Play.Player.tag);
        Engine.SetMousePosition(new Vector3(600, 300, 0));
        Play.Hold("mouse 1", 2);
        Engine.Step();
        AssertForm("METAL");
    }

    [Fact]
    public void TheHudWheelTurnsToTheNewFormAndPlaysTheSwitchCue()
    {
        Play.Load(StageScene.Name);
        var source = Play.Player.GetComponent<CriAtomSource>();
        // Space, the default jump key, plays Metal_SFX/1. The 60 steps after it separate that cue
        // from the switch cue checked later.
        Play.Hold("space", 1);
        Assert.Equal("Metal_SFX/1", source.LastPlayed);
        Engine.Step(60);

        // Setting the tag directly, with no input, is enough. Within 15 steps MATEL_SFX/11 plays,
        // the wheel turns to 120 degrees about z, the RUBBER icon is at scale 1 and METAL at 0.5.
        Play.Player.tag = "RUBBER";
        Engine.Step(15);
        Assert.Equal("MATEL_SFX/11", source.LastPlayed);
        Assert.Equal(120f, Find("MaterialWheel").transform.eulerAngles.z, 1);
        Assert.Equal(Vector3.one, Find("WheelIcon_RUBBER").transform.localScale);
        Assert.Equal(Vector3.one * 0.5f, Find("WheelIcon_METAL").transform.localScale);
    }
}
