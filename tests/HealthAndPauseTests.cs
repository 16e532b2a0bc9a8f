/*
 * Checks hit points and the screens built on them in the stage scene. The t key costs one hit
 * point and h heals one, so Die reaches zero from the full three. Hp and Bar re-find their objects
 * on each use, which matters once a restart replaces them. Click invokes onClick directly, so
 * buttons work even at time scale zero. Tests then pause, respawn or reload, and check time scale,
 * cursor, panels, position and the static HealEnergy.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>HP HUD, death, respawn, restart, checkpoints, the fall-back net and the pause menu.</summary>
public class HealthAndPauseTests
{
    static PlayerHP_Manager Hp => Object.FindObjectOfType<PlayerHP_Manager>();
    static GameObject Find(string name) => GameObject.Find(name);
    static void Click(string button) => Find(button).GetComponent<Button>().onClick.Invoke();
    static Image Bar => Find("HP_ProgressBar").GetComponent<Image>();

    static void Die()
    {
        for (int i = 0; i < 3; i++)
        {
            Play.Hold("t", 1);
            Engine.Step();
        }
    }

    [Fact]
    public void TheHudShowsHpAndColoursTheBar()
    {
        Play.Load(StageScene.Name);
        // Full HP is 3, with fill 1 in green. Each hit lowers the fill by a third, so HP 2 gives
        // 2/3 ≈ 0.667 in (1, 0.67, 0), and HP 1 is red.
        Assert.Equal((3, 1f, Color.green), (Hp.HPCount, Bar.fillAmount, Bar.color));
        Play.Hold("t", 1);
        Engine.Step();
        Assert.Equal("2", Find("HP_Text").GetComponent<Text>().text);
        Assert.Equal(2f / 3f, Bar.fillAmount, 3);
        Assert.Equal(new Color(1, 0.67f, 0), Bar.color);
        Play.Hold("t", 1);
        Engine.Step();
        Assert.Equal(Color.red, Bar.color);
        Play.Hold("h", 1);
        Engine.Step();
        Assert.Equal(2, Hp.HPCount);

        // HealEnergy is static, so it is set directly, and its text shows 42 after one step.
        PlayerHP_Manager.HealEnergy = 42;
        Engine.Step();
        Assert.Equal("42", Find("HealEnergy_Txet").GetComponent<Text>().text);
    }

    [Fact]
    public void AtHpZeroTheDeadPanelShowsTimeStopsAndPauseIsRefused()
    {
        Play.Load(StageScene.Name);
        Die();
        // At zero HP the play panel is hidden and the dead panel shown. Time stops at scale 0 and
        // the cursor is visible and unlocked, and escape then leaves OnPause false.
        Assert.False(Find("PlayPanel") != null);
        Assert.True(Find("DeadPanel") != null);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Play.Hold("escape", 1);
        Assert.False(Object.FindObjectOfType<PauseUI>().OnPause);
    }

    [Fact]
    public void RespawnReturnsToTheCheckpointWithFullHpAndCostsHealEnergy()
    {
        Play.Load(StageScene.Name);
        PlayerHP_Manager.HealEnergy = 120;
        Die();
        // Respawn puts the player at (0, 6, 0) with HP 3 and time scale 1, and costs 50 energy, so
        // 120 becomes 70. With only 30 the energy ends at 0 rather than going negative.
        Click("RespawnButton");
        Assert.Equal(new Vector3(0, 6, 0), Play.Player.transform.position);
        Assert.Equal((3, 70, 1f), (Hp.HPCount, PlayerHP_Manager.HealEnergy, Time.timeScale));
        Assert.False(Find("DeadPanel") != null);

        PlayerHP_Manager.HealEnergy = 30;
        Die();
        Click("RespawnButton");
        Assert.Equal(0, PlayerHP_Manager.HealEnergy);
    }

    [Fact]
    public void RestartReloadsTheSceneWithTheSameEnergyRule()
    {
        Play.Load(StageScene.Name);
        // Moving first makes the position check meaningful. After the restart Hp is a new instance
        // and the player is back at StageScene.Start, with the same 120 to 70 rule.
        Play.Hold("d", 20);
        var before = Hp;
        PlayerHP_Manager.HealEnergy = 120;
        Die();
        Click("DeadRestartButton");
        Engine.Step(2);
        Assert.NotSame(before, Hp);
        Assert.Equal((3, 70, 1f), (Hp.HPCount, PlayerHP_Manager.HealEnergy, Time.timeScale));
        Assert.Equal(StageScene.Start, Play.Player.transform.position);
    }

    [Fact]
    public void ACheckpointMovesTheRespawnPointAboveItUnlessItIsTheBosses()
    {
        Play.Load(StageScene.Name);
        var respawn = Object.FindObjectOfType<Respawn_Manager>();
        // A checkpoint flagged BossCheck leaves the respawn point at (0, 6, 0) when the player
        // walks left through it. In a fresh load, unflagged and with the GLASS tag, the same walk
        // moves it to (-10, 6, 0).
        Find("CheckPointLeft").GetComponent<CheckPoint_Manager>().BossCheck = true;
        Play.Hold("a", 80);
        Assert.Equal(new Vector3(0, 6, 0), respawn.RespawnPos);

        Play.Load(StageScene.Name);
        respawn = Object.FindObjectOfType<Respawn_Manager>();
        Play.Player.tag = "GLASS";
        Play.Hold("a", 80);
        Assert.Equal(new Vector3(-10, 6, 0), respawn.RespawnPos);
    }

    [Fact]
    public void TheFallBackNetPutsAFallingPlayerBackAtItsTarget()
    {
        Play.Load(StageScene.Name);
        // Placed at x = 150, the player is returned to x = 0 above y = -1 within 150 steps, with
        // the character controller enabled.
        Play.Player.transform.position = new Vector3(150, 5, 0);
        Engine.Step(150);
        Assert.Equal(0f, Play.Player.transform.position.x, 2);
        Assert.True(Play.Player.transform.position.y > -1f);
        Assert.True(Play.Player.GetComponent<CharaCont_Manager>().enabled);
    }

    [Fact]
    public void EscapePausesAndTheTabsShowTheirPanelsUntilResume()
    {
        Play.Load(StageScene.Name);
        // Escape stops time and shows the pause and sound panels without the play panel, and frees
        // the cursor. Holding w then leaves the player at the start.
        Play.Hold("escape", 1);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("PausePanel") != null && Find("SoundPanel") != null && Find("PlayPanel") == null);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Play.Hold("w", 20);
        Assert.Equal(StageScene.Start, Play.Player.transform.position);

        Click("KeyConfigTabButton");
        Assert.True(Find("PadKeyConfigPanel") != null);
        // The first tab click shows the pad panel. After mouse motion on X, the same tab shows the
        // keyboard panel instead.
        Play.Axis("Mouse X", 0.5f, 1);
        Click("KeyConfigTabButton");
        Assert.True(Find("KeyConfigPanel") != null && Find("PadKeyConfigPanel") == null);
        Click("OtherSettingTabButton");
        Assert.True(Find("OtherSettingPanel") != null && Find("KeyConfigPanel") == null);
        Click("SoundTabButton");
        Assert.True(Find("SoundPanel") != null);

        // FirstButton resumes the game: time scale is 1 again, the play panel is back, and w moves
        // the player past z = 1.
        Click("FirstButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Find("PlayPanel") != null && Find("PausePanel") == null);
        Play.Hold("w", 20);
        Assert.True(Play.Player.transform.position.z > 1f);
    }
}
