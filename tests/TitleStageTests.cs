/*
 * Exercises the title stage scene, where the title menu runs inside the playable stage, and a
 * separate scene of camera helpers. Click invokes a Button's onClick and then steps once, so the
 * UI's reaction is visible to the next assertion. Since GameObject.Find only returns active
 * objects, a null result here means a panel is hidden or gone. Tests move through the menus in
 * order (title, pause overlay, setting tabs, help pages), so each click depends on the one before.
 * Positions are compared with values the scene classes expose, such as TitleStageScene.Start and
 * CamerasScene.OverLook.
 */
using System.Linq;
using Cinemachine;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The stage's own title, its help pages and sensitivity sliders, the goal, the minimap pin and the camera helpers.</summary>
public class TitleStageTests
{
    static GameObject Find(string name) => GameObject.Find(name);
    static void Click(string button)
    {
        Find(button).GetComponent<Button>().onClick.Invoke();
        Engine.Step();
    }

    [Fact]
    public void TheInSceneTitleHandsOverToThePlayerOrOpensThePauseOverlayOrQuits()
    {
        Play.Load(TitleStageScene.Name);
        var chara = Play.Player.GetComponent<CharaCont_Manager>();
        // Before start, the cursor is free and visible, player control and MaterialMochiMochi are
        // disabled, and there is no PlayPanel. Holding w must leave the player at Start.
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        Assert.Equal((false, false, false), (chara.enabled, Play.Player.GetComponent<MaterialMochiMochi>().enabled, Find("PlayPanel") != null));
        Play.Hold("w", 20);
        Assert.Equal(TitleStageScene.Start.z, Play.Player.transform.position.z, 2);

        // Option from the title opens PausePanel and hides Titles. FirstButton is clicked next so
        // that TitleStartButton is active again and Find can reach it.
        Click("TitleOptionButton");
        Assert.Equal((true, null), (Find("PausePanel") != null, Find("Titles")));
        Click("FirstButton");
        Click("TitleStartButton");
        // Start enables control, clears OnTitle, removes Titles, shows PlayPanel and drops the
        // title camera to priority 0. Only after that does w move the player forward by more than
        // 1.
        Assert.Equal((true, false), (chara.enabled, Object.FindObjectOfType<PauseUI>().OnTitle));
        Assert.Equal((null, true), (Find("Titles"), Find("PlayPanel") != null));
        Assert.Equal(0, Find("CM TitleCamera").GetComponent<CinemachineVirtualCamera>().Priority);
        Play.Hold("w", 20);
        Assert.True(Play.Player.transform.position.z > TitleStageScene.Start.z + 1f);

        // A fresh load is needed because the title is gone after Start, and the shut button must
        // set QuitRequested.
        Play.Load(TitleStageScene.Name);
        Click("TitleShutButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ThePlayerReachingTheGoalShowsTheClearPanel()
    {
        Play.Load(TitleStageScene.Name);
        Click("TitleStartButton");
        Assert.Null(Find("ClearPanel"));
        // Holding w for 90 steps from the start point reaches the goal and shows ClearPanel.
        Play.Hold("w", 90);
        Assert.NotNull(Find("ClearPanel"));
    }

    [Fact]
    public void TheEnglishHelpPagesTurnWithTheModeKeysAndJumpReloadsAfterTheLast()
    {
        Play.Load(TitleStageScene.Name);
        Click("TitleStartButton");
        Play.Hold("escape", 1);
        Click("OtherSettingTabButton");
        // Dropdown index 1 selects the English help, so only HelpPanel_EN opens, on Page1.
        Program.Run("set HelpLanguageDropdown 1");
        Click("HelpButton");
        // Page names the single active child of HelpPanel_EN. It throws if none, or more than one,
        // is active.
        string Page() => Find("HelpPanel_EN").transform.Cast<Transform>().Single(p => p.gameObject.activeSelf).name;
        Assert.Equal((false, "Page1"), (Find("HelpPanel_JP") != null, Page()));
        // Jump on the first page must leave the help open.
        Play.Hold("space", 1);
        Assert.NotNull(Find("HelpPanel_EN"));
        // Button 5 twice and button 4 once turn forward, forward and back, ending on Page2. Each
        // press is followed by an extra step.
        foreach (var key in new[] { "joystick button 5", "joystick button 5", "joystick button 4" })
        {
            Play.Hold(key, 1);
            Engine.Step();
        }
        Assert.Equal("Page2", Page());
        Play.Hold("mouse 0", 1);
        Assert.Equal("Page3", Page());
        // Time is stopped while the help is open. Jump on the last page restores time scale 1,
        // closes the panel and makes TitleStartButton findable again.
        Assert.Equal(0f, Time.timeScale);
        Play.Hold("space", 1);
        Engine.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("HelpPanel_EN"));
        Assert.NotNull(Find("TitleStartButton"));
    }

    [Fact]
    public void SensitivitySlidersLoadSaveShowAndSetTheFreeLookSpeeds()
    {
        Play.Load(TitleStageScene.Name);
        // MouseX is saved before the scene is loaded again so that start-up reads it. The X speed
        // is then 90 times 20, and Y uses 1 times 20.
        PlayerPrefs.SetFloat("MouseX", 90f);
        SceneManager.LoadScene(TitleStageScene.Name);
        Engine.Step(2);
        var look = Find("CM FreeLook Mouse").GetComponent<CinemachineFreeLook>();
        Assert.Equal((90f * 20, 1f * 20), (look.m_XAxis.m_MaxSpeed, look.m_YAxis.m_MaxSpeed));
        // Pad use is turned off before the sliders are changed. After a Y change to 1.234, both
        // speeds hold the plain values 90 and 1.23, the texts read 20% and 49%, and 1.23 is saved
        // under MouseY.
        Play.Player.GetComponent<CharaCont_Manager>().usePad = false;
        Click("TitleOptionButton");
        Click("OtherSettingTabButton");
        Find("MouseSensitivitySlider_Y").GetComponent<Slider>().value = 1.234f;
        Engine.Step();
        Assert.Equal((90f, 1.23f), (look.m_XAxis.m_MaxSpeed, look.m_YAxis.m_MaxSpeed));
        Assert.Equal(("20%", "49%"), (Find("MouseSensitivityText_X").GetComponent<Text>().text, Find("MouseSensitivityText_Y").GetComponent<Text>().text));
        Assert.Equal(1.23f, PlayerPrefs.GetFloat("MouseY", 0f));
    }

    [Fact]
    public void TheMinimapPinFollowsTheBodyOrTheHeartWhenGlass()
    {
        Play.Load(TitleStageScene.Name);
        var pin = Find("PlayerPin").transform;
        // The pin stays 50 above Body. In GLASS form it follows MochiHeart instead, checked after
        // moving the heart 3 along x.
        Assert.Equal(Find("Body").transform.position + new Vector3(0, 50, 0), pin.position);
        Play.Player.tag = "GLASS";
        Find("MochiHeart").transform.position += new Vector3(3, 0, 0);
        Engine.Step();
        Assert.Equal(Find("MochiHeart").transform.position + new Vector3(0, 50, 0), pin.position);
    }

    [Fact]
    public void OrbitingCamerasFollowTheTargetOrbitOnTheMiddleButtonAndZoomWithinLimits()
    {
        Play.Load(CamerasScene.Name);
        var target = Find("Target").transform;
        // Both camera managers must pass the same checks.
        foreach (var name in new[] { "Camera_Manager", "Camera_Manager1" })
        {
            var camera = Find(name).transform;
            var offset = camera.position - target.position;
            target.position += new Vector3(2, 0, 1);
            Engine.Step();
            // The offset is kept as the target moves. Mouse X alone does not orbit. With mouse_2
            // held the direction changes but the distance stays the same, to three decimals.
            Assert.Equal(offset, camera.position - target.position);
            Play.Axis("Mouse X", 1f, 10);
            Assert.Equal(offset, camera.position - target.position);
            Program.Run("hold mouse_2 Mouse_X=1 10");
            Assert.NotEqual(offset.normalized, (camera.position - target.position).normalized);
            Assert.Equal(offset.magnitude, (camera.position - target.position).magnitude, 3);
            // The field of view starts from 60, and one +1 scroll brings it to 50. Ten more
            // scrolls stop at 20, and ten negative scrolls stop at 80.
            camera.GetComponent<Camera>().fieldOfView = 60f;
            Play.Axis("Mouse ScrollWheel", 1f, 1);
            Assert.Equal(50f, camera.GetComponent<Camera>().fieldOfView);
            Play.Axis("Mouse ScrollWheel", 1f, 10);
            Assert.Equal(20f, camera.GetComponent<Camera>().fieldOfView);
            Play.Axis("Mouse ScrollWheel", -1f, 10);
            Assert.Equal(80f, camera.GetComponent<Camera>().fieldOfView);
        }
        // CameraController keeps the fixed offset (16.3, 12.6, -12.6) from the target.
        Assert.Equal(target.position + new Vector3(16.3f, 12.6f, -12.6f), Find("CameraController").transform.position);
    }

    [Fact]
    public void AnObstacleAroundTheCameraNarrowsTheViewAndSnapsItAboveThePlayer()
    {
        Play.Load(CamerasScene.Name);
        var target = Find("Target").transform.position;
        var look = Find("CM FreeLook").GetComponent<CinemachineFreeLook>();
        // PlayerCamera starts at target plus OverLook. The FreeLook lens is 40 at load, 5 after
        // five steps, and 60 after 15 steps of Mouse X input.
        Assert.Equal(target + CamerasScene.OverLook, Find("PlayerCamera").transform.position);
        Assert.Equal(40f, look.m_Lens.FieldOfView);
        Engine.Step(5);
        Assert.Equal(5f, look.m_Lens.FieldOfView);
        Play.Axis("Mouse X", 1f, 15);
        Assert.Equal(60f, look.m_Lens.FieldOfView);

        var sub = Find("SubCamera").transform;
        // SubCamera starts at (12, 2, 0). Moved to x 10.8, or to (20, 0, 0), it snaps back to
        // target plus OverLook after one step in both cases.
        Assert.Equal(new Vector3(12, 2, 0), sub.position);
        sub.position = new Vector3(10.8f, 2, 0);
        Engine.Step();
        Assert.Equal(target + CamerasScene.OverLook, sub.position);
        sub.position = new Vector3(20, 0, 0);
        Engine.Step();
        Assert.Equal(target + CamerasScene.OverLook, sub.position);
    }
}
