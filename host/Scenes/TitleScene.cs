using CriWare;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static PlayerRig;

/// <summary>
/// The title scene the start loads first: the title panel with its start, quit and option buttons,
/// the option panel with the sound sliders, key config, screen size and language dropdowns, the
/// clear panel, the control guide with the skill help pages, and the sound supervisor with its cue
/// sheet. The start button loads the stage.
/// </summary>
public static class TitleScene
{
    public const string Name = "Title";
    public static readonly string[] Skills = { "Iron", "Rubber", "Glass", "Other" };

    public static void Build()
    {
        var canvas = Obj("Canvas");
        var title = Obj("TitlePanel", canvas.transform);
        var option = Obj("OptionPanel", canvas.transform);
        var sound = Obj("SoundPanel", option.transform);
        var keyPanel = Obj("KeyConfigPanel", option.transform, default, false);
        var manager = Obj("TitleManager");
        Add<OptionUI>(manager, ("OptionPanel", option), ("SoundPanel", sound), ("KeyConfigPanel", keyPanel),
            ("TitlePanel", title), ("GameClearPanel", Obj("GameClearPanel", canvas.transform, default, false)));
        Add<ChangeScene_Manager>(manager, ("GameScene", StageScene.Name));
        var select = manager.AddComponent<SelectButton_Manager>();
        Button("StartButton", title.transform, select.GameStartButton);
        Button("QuitButton", title.transform, select.QuitGameButton);
        Button("OptionButton", title.transform, select.T_OptionButton);
        Button("SoundSettingButton", option.transform, select.T_SoundSettingButton);
        Button("KeyConfigSettingButton", option.transform, select.T_KeyConfigSettingButton);
        Button("BackTitleButton", option.transform, select.T_BackTitleButton);
        var kc = Keys(keyPanel);

        var cri = Obj("CRIWARE");
        Add<CriAtom>(cri, ("cueSheets", new[] { new CriAtomCueSheet { name = "CueSheet_0", cueNames = new[] { "Title", "Stage", "Clear" } } }));
        cri.AddComponent<CriOperater>();
        Volume(sound.transform, cri);
        cri.AddComponent<CueUnion>();

        var screen = Obj("ScreenSizeDropdown", option.transform).AddComponent<TMP_Dropdown>();
        screen.onValueChanged.AddListener(Add<ScreenSizeOption>(screen.gameObject, ("dropdown", screen)).ChangeScreenSize);

        // The control guide: one image per language with its text, and per language the iron, rubber, glass and other pages, closed.
        var languages = Obj("LanguageDropdown", option.transform).AddComponent<Dropdown>();
        var guide = Obj("ControlsPanel", canvas.transform);
        var panels = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            panels[i] = Obj(Skills[i % 4] + "Panel_" + (i < 4 ? "JP" : "EN"), guide.transform, default, false);
            for (int page = 1; page <= 3; page++) Obj("Page" + page, panels[i].transform);
        }
        var images = new[] { Obj("ControlsImage_JP", guide.transform), Obj("ControlsImage_EN", guide.transform) };
        Obj("ControlText_JP", images[0].transform);
        Obj("ControlText_EN", images[1].transform);
        var controls = Add<Controls>(manager, ("Controls_Image", images), ("SkillPanels", panels), ("kc", kc), ("dropdown", languages));
        Button("IronSkillButton", guide.transform, controls.IronSkillDisplay);
        Button("RubberSkillButton", guide.transform, controls.RubberSkillDisplay);
        Button("GlassSkillButton", guide.transform, controls.GlassSkillDisplay);
        Button("OtherSkillButton", guide.transform, controls.OtherDisplay);

        GameObject[] Texts(string name, Transform parent, string language) => new[] { Obj(name + "_" + language, parent) };
        var language = Add<Language>(manager, ("JapaneseUI", Texts("TitleText", title.transform, "JP")), ("EnglishUI", Texts("TitleText", title.transform, "EN")),
            ("GameJapaneseUI", Texts("GameText", canvas.transform, "JP")), ("GameEnglishUI", Texts("GameText", canvas.transform, "EN")),
            ("ControlJapaneseUI", panels[..4]), ("ControlEnglishUI", panels[4..]),
            ("controls", controls), ("dropdown", languages));
        languages.onValueChanged.AddListener(language.LanguageChange);
    }
}
