using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using static PlayerRig;

/// <summary>
/// A stage that opens on its own title: the player rig with its scripts off, the title camera and
/// title buttons of BrivariaOcTitle, the pause UI on the title and, with it under the root
/// "Matel_and_pauseUI_Set", the help pages of ControlPanel and the mouse sensitivity sliders; the
/// minimap pin, and a goal ahead that shows the clear panel.
/// </summary>
public static class TitleStageScene
{
    public const string Name = "TitleStage";
    public static readonly Vector3 Start = new Vector3(0, 1.3f, 0);

    public static void Build()
    {
        Ground("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        var player = PlayerRig.Build(Start);
        var chara = player.GetComponent<CharaCont_Manager>();
        var mmm = player.GetComponent<MaterialMochiMochi>();
        chara.enabled = mmm.enabled = false;
        var pause = Object.FindObjectOfType<PauseUI>();
        var ui = pause.gameObject;
        ui.transform.SetParent(Obj("Matel_and_pauseUI_Set").transform);
        var playPanel = ui.transform.Find("PlayPanel").gameObject;
        var other = ui.transform.Find("OtherSettingPanel");

        var titles = Obj("Titles");
        var cvc = Obj("CM TitleCamera", null, new Vector3(0, 6, -12)).AddComponent<CinemachineVirtualCamera>();
        cvc.LookAt = player.transform;
        cvc.Priority = 20;
        Set(pause, ("OnTitle", true), ("Titles", new[] { titles }));
        var title = Add<BrivariaOcTitle>(titles, ("cvc", cvc), ("s_hideObjects", new[] { titles }), ("s_appearObjects", new[] { playPanel }),
            ("mmm", mmm), ("_charaCont", chara), ("_PauseUI", new[] { ui, playPanel }), ("_pauseUI", pause));
        Button("TitleStartButton", titles.transform, title.StartButton);
        Button("TitleOptionButton", titles.transform, title.OptionButton);
        Button("TitleShutButton", titles.transform, title.ShutButton);

        // The help pages, one panel per language, opened from the pause panel.
        var languages = Obj("HelpLanguageDropdown", other).AddComponent<Dropdown>();
        var help = new[] { Obj("HelpPanel_JP", ui.transform, default, false), Obj("HelpPanel_EN", ui.transform, default, false) };
        foreach (var panel in help)
            for (int page = 1; page <= 3; page++) Obj("Page" + page, panel.transform);
        var controlPanel = Add<ControlPanel>(ui, ("SkillPanels", help),
            ("kc", Object.FindObjectOfType<KeyController>()), ("dropdown", languages));
        Button("HelpButton", ui.transform.Find("PausePanel"), controlPanel.PanelDisplay);

        Slider Sensitivity(string axis) => Obj("MouseSensitivitySlider_" + axis, other).AddComponent<Slider>();
        Add<MouseSensibility_Manager>(GameObject.Find("CM FreeLook Mouse"), ("MouseSensitivitySlider_X", Sensitivity("X")),
            ("MouseSensitivitySlider_Y", Sensitivity("Y")), ("MouseSensibility_AmountText_X", Label("MouseSensitivityText_X", other)),
            ("MouseSensibility_AmountText_Y", Label("MouseSensitivityText_Y", other)), ("playerMove", chara));

        var pin = Obj("PlayerPin");
        Add<MiniMap_Manager>(pin, ("point", new Vector3(0, 50, 0)), ("MATEL", player), ("PlayerObj", player.transform.Find("Body").gameObject),
            ("PlayerHeart", player.transform.Find("MochiHeart").gameObject), ("ImagePoint", pin));

        Add<Clear_Manager>(Box("Goal", new Vector3(0, 1, 8), new Vector3(4, 2, 2), true), ("ClearPanel", Obj("ClearPanel", ui.transform, default, false)));
    }
}
