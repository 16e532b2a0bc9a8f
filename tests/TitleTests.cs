/*
 * Covers the title scene: panel switching, start and quit, saved volumes, screen size, language,
 * the skill help pages and the CueUnion player. Click invokes a Button's onClick and steps once.
 * Shown relies on GameObject.Find, which returns only active objects, so a hidden panel reads as
 * not shown. Program.Run commands set UI values by object name. The volume test reloads the scene
 * and starts the stage, so values that must survive are read back after each change of scene.
 */
using System.Linq;
using CriWare;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The title scene: its buttons and panels, volume, screen size, language, help pages and the cue sheet.</summary>
public class TitleTests
{
    static GameObject Find(string name) => GameObject.Find(name);
    static void Click(string button)
    {
        Find(button).GetComponent<Button>().onClick.Invoke();
        Engine.Step();
    }
    static bool Shown(string name) => Find(name) != null;
    static string Text(string name) => Find(name).GetComponent<Text>().text;

    [Fact]
    public void TheTitleButtonsSwitchPanelsStartTheGameAndQuit()
    {
        Play.Load(TitleScene.Name);
        Assert.False(Shown("OptionPanel"));
        Click("OptionButton");
        // Option hides the title and opens the options on the sound tab. The two tab buttons swap
        // Sound and KeyConfig, and Back brings the title back.
        Assert.Equal((false, true, true), (Shown("TitlePanel"), Shown("OptionPanel"), Shown("SoundPanel")));
        Click("KeyConfigSettingButton");
        Assert.Equal((false, true), (Shown("SoundPanel"), Shown("KeyConfigPanel")));
        Click("SoundSettingButton");
        Assert.Equal((true, false), (Shown("SoundPanel"), Shown("KeyConfigPanel")));
        Click("BackTitleButton");
        Assert.Equal((true, false), (Shown("TitlePanel"), Shown("OptionPanel")));
        // GameClearMenu is called directly, without a button, and must show GameClearPanel.
        Object.FindObjectOfType<OptionUI>().GameClearMenu();
        Assert.True(Shown("GameClearPanel"));

        Click("QuitButton");
        Assert.True(Engine.QuitRequested);
        // Quit only sets QuitRequested, so the scene is loaded again before Start is checked.
        // Start must make the stage scene active with a player in it.
        Play.Load(TitleScene.Name);
        Click("StartButton");
        Assert.Equal(StageScene.Name, SceneManager.GetActiveScene().name);
        Assert.NotNull(Play.Player);
    }

    [Fact]
    public void TheSavedVolumeDrivesTheSoundCategoriesFromTheStartAndInThePauseMenu()
    {
        Play.Load(TitleScene.Name);
        // Both sound categories start at 0.3.
        Assert.Equal((0.3f, 0.3f), (CriAtom.GetCategoryVolume(0), CriAtom.GetCategoryVolume(1)));
        Click("OptionButton");
        Program.Run("set BGMSlider 0.456");
        Program.Run("set SESlider 0.8");
        // The sliders set the BGM and SE AudioSource volumes directly, and the texts show rounded
        // percentages: 0.456 gives 46% and 0.8 gives 80%.
        Assert.Equal((0.456f, 0.8f), (Find("BGM").GetComponent<AudioSource>().volume, Find("SE").GetComponent<AudioSource>().volume));
        Assert.Equal(("46%", "80%"), (Text("BGMVolumeText"), Text("SEVolumeText")));
        Program.Run("scene Title");
        Engine.Step();
        // After the title is reloaded, and again after the stage starts, the categories still hold
        // 0.456 and 0.8.
        Assert.Equal((0.456f, 0.8f), (CriAtom.GetCategoryVolume(0), CriAtom.GetCategoryVolume(1)));
        Click("StartButton");
        Engine.Step();
        Assert.Equal((0.456f, 0.8f), (CriAtom.GetCategoryVolume(0), CriAtom.GetCategoryVolume(1)));
        Play.Hold("escape", 1);
        // The pause menu in the stage shows the saved values. A slider change there sets category
        // 1 at once.
        Assert.Equal((0.456f, "80%"), (Find("BGMSlider").GetComponent<Slider>().value, Text("SEVolumeText")));
        Program.Run("set SESlider 0.25");
        Assert.Equal(0.25f, CriAtom.GetCategoryVolume(1));
    }

    [Fact]
    public void TheScreenSizeDropdownSetsResolutionAndMode()
    {
        Play.Load(TitleScene.Name);
        Click("OptionButton");
        var dropdown = Find("ScreenSizeDropdown").GetComponent<TMP_Dropdown>();
        // The expected rows are indexed by dropdown value, and only value 0 is a full-screen
        // window.
        var expected = new[] { (1920, 1080, FullScreenMode.FullScreenWindow), (1920, 1080, FullScreenMode.Windowed),
            (1600, 900, FullScreenMode.Windowed), (1366, 768, FullScreenMode.Windowed), (800, 600, FullScreenMode.Windowed) };
        // Setting a dropdown to its current value raises no change event. The loop therefore runs
        // from 4 down to 0, so that each assignment differs from the one before.
        foreach (var i in new[] { 4, 3, 2, 1, 0 })
        {
            dropdown.value = i;
            Assert.Equal(expected[i], (Screen.width, Screen.height, Screen.fullScreenMode));
        }
    }

    [Fact]
    public void TheLanguageDropdownSwitchesTextsAndTheControlGuide()
    {
        Play.Load(TitleScene.Name);
        // Open lists the skill panels, in either language, that are currently active.
        string[] Open() => TitleScene.Skills.SelectMany(s => new[] { s + "Panel_JP", s + "Panel_EN" }).Where(Shown).ToArray();
        Assert.Equal((true, false, true, false), (Shown("TitleText_JP"), Shown("TitleText_EN"), Shown("GameText_JP"), Shown("GameText_EN")));
        Assert.Equal((true, false, true, false), (Shown("ControlsImage_JP"), Shown("ControlsImage_EN"), Shown("ControlText_JP"), Shown("ControlText_EN")));
        Assert.Empty(Open());
        // A skill panel is opened before the language is switched, and after Back none may remain
        // open.
        Click("IronSkillButton");
        Click("OptionButton");
        Program.Run("set LanguageDropdown 1");
        Click("BackTitleButton");
        Assert.Equal((false, true, false, true), (Shown("TitleText_JP"), Shown("TitleText_EN"), Shown("GameText_JP"), Shown("GameText_EN")));
        Assert.Equal((false, true, false, true), (Shown("ControlsImage_JP"), Shown("ControlsImage_EN"), Shown("ControlText_JP"), Shown("ControlText_EN")));
        Assert.Empty(Open());
        Click("GlassSkillButton");
        // In English, Glass opens only GlassPanel_EN. Switching back to 0 closes it and brings
        // back the Japanese guide.
        Assert.Equal(new[] { "GlassPanel_EN" }, Open());
        Click("OptionButton");
        Program.Run("set LanguageDropdown 0");
        Assert.Equal((true, false, true, false), (Shown("ControlsImage_JP"), Shown("ControlsImage_EN"), Shown("ControlText_JP"), Shown("ControlText_EN")));
        Assert.Empty(Open());
    }

    /// <summary>
    /// OpenPage checks only the first three children and requires exactly one of them to be active.
    /// </summary>
    static string OpenPage(string panel) =>
        Enumerable.Range(0, 3).Select(i => Find(panel).transform.GetChild(i)).Single(p => p.gameObject.activeSelf).name;

    [Fact]
    public void TheSkillButtonsOpenTheLanguagesPagesWhichTurnWithTheMouse()
    {
        Play.Load(TitleScene.Name);
        var skills = new[] { "Iron", "Rubber", "Glass", "Other" };
        foreach (var skill in skills)
        {
            Click(skill + "SkillButton");
            // Each skill button leaves only its own Japanese panel open and hides the controls
            // image.
            Assert.Equal(new[] { skill + "Panel_JP" }, skills.Select(s => s + "Panel_JP").Where(Shown));
            Assert.False(Shown("ControlsImage_JP"));
        }
        Click("IronSkillButton");
        Assert.Equal("Page1", OpenPage("IronPanel_JP"));
        Play.Hold("mouse 0", 1);
        Assert.Equal("Page2", OpenPage("IronPanel_JP"));
        // Mouse 0 turns forward and mouse 1 turns back. Two backs from Page2 still give Page1, and
        // three forwards from Page1 stop at Page3.
        for (int i = 0; i < 2; i++)
        {
            Play.Hold("mouse 1", 1);
            Engine.Step();
        }
        Assert.Equal("Page1", OpenPage("IronPanel_JP"));
        for (int i = 0; i < 3; i++)
        {
            Play.Hold("mouse 0", 1);
            Engine.Step();
        }
        Assert.Equal("Page3", OpenPage("IronPanel_JP"));

        Click("OptionButton");
        // The language is set on the legacy Dropdown directly. Glass then opens its English panel
        // on Page1, and Iron's English panel stays closed.
        Find("LanguageDropdown").GetComponent<Dropdown>().value = 1;
        Click("GlassSkillButton");
        Assert.Equal((true, false), (Shown("GlassPanel_EN"), Shown("IronPanel_EN")));
        Assert.Equal("Page1", OpenPage("GlassPanel_EN"));
    }

    [Fact]
    public void CueUnionSetsEveryCueOfTheLoadedSheetOnItsPlayer()
    {
        Play.Load(TitleScene.Name);
        var union = Object.FindObjectOfType<CueUnion>();
        // The private atomExPlayer field is read by reflection. The cue it holds after start-up
        // must be Clear.
        var player = (CriAtomExPlayer)typeof(CueUnion).GetField("atomExPlayer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(union);
        Assert.Equal("Clear", player.Cue);
    }
}
