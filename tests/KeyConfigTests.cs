/*
 * Rebinds jump through the pause menu's key config panels and checks the stored binding, its label
 * and the jump that follows. Click and Label read UI by object name. JumpTop returns the highest
 * rise above StageScene.Start over 30 steps, so 0 means no jump. The bindings live in static
 * fields on KeyController and PadKeyConfig, and each test ends with a reset button that returns
 * them to Space and JoystickButton1.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Rebinding the keyboard and pad keys from the config panels.</summary>
public class KeyConfigTests
{
    static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
    static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static float JumpTop()
    {
        float top = 0f;
        for (int i = 0; i < 30; i++)
        {
            Engine.Step();
            // The rise is measured from the start height, so the jump must begin there.
            top = System.Math.Max(top, Play.Player.transform.position.y - StageScene.Start.y);
        }
        return top;
    }

    [Fact]
    public void AKeyboardBindingTakesTheNextKeyAndResetRestoresTheDefaults()
    {
        Play.Load(StageScene.Name);
        // Mouse motion before the tab click makes the panel open on the keyboard bindings, as in
        // the pause tests.
        Play.Axis("Mouse X", 0.5f, 1);
        Play.Hold("escape", 1);
        Click("KeyConfigTabButton");
        Click("JumpKeyButton");
        Play.Hold("j", 1);
        Assert.Equal(KeyCode.J, KeyController.JumpKey);
        Assert.Equal("J", Label("JumpKeyText"));
        Assert.Equal("ジャンプのKeyをJに変更しました", Label("KeyConfigText"));
        Click("FirstButton");
        // Jump is checked 101 steps after resuming. Space then gives no rise, while j lifts the
        // player above 1.
        Engine.Step(101);

        Play.Hold("space", 1);
        Assert.Equal(0f, JumpTop(), 3);
        Play.Hold("j", 1);
        Assert.True(JumpTop() > 1f);

        Play.Hold("escape", 1);
        Click("KeyConfigTabButton");
        // Reopening the panel clears the last change message.
        Assert.Equal("", Label("KeyConfigText"));
        Click("ResetKeyButton");
        Assert.Equal(KeyCode.Space, KeyController.JumpKey);
        Assert.Equal("Space", Label("JumpKeyText"));
    }

    [Fact]
    public void APadBindingTakesADpadDirectionThatKeyControllerReadsBack()
    {
        Play.Load(StageScene.Name);
        Engine.SetJoysticks("Wireless Controller");
        // OnKeyConfigPanel opens the panel without escape, and with a pad listed it shows the pad
        // bindings. A positive PadCrossKeyLR press is stored as KeyCode value 350 labelled →, and
        // the same press then jumps.
        Object.FindObjectOfType<PauseUI>().OnKeyConfigPanel();
        Click("PadJumpKeyButton");
        Engine.Step();
        Play.Axis("PadCrossKeyLR", 1f, 1);
        Assert.Equal(350, (int)PadKeyConfig.PadJumpKey);
        Assert.Equal("→", Label("PadJumpKeyText"));
        Engine.Step();

        Play.Axis("PadCrossKeyLR", 1f, 1);
        Assert.True(JumpTop() > 1f);

        Click("PadResetKeyButton");
        Assert.Equal(KeyCode.JoystickButton1, PadKeyConfig.PadJumpKey);
        Assert.Equal("×", Label("PadJumpKeyText"));
    }

    [Fact]
    public void ADpadJumpHeldDownJumpsOnce()
    {
        // Binds pad jump to the positive PadCrossKeyLR direction in the stage scene, then tests
        // that binding in the rigidbody stage.
        void PadKeys() { Play.Load(StageScene.Name); Play.Hold("escape", 1); Click("KeyConfigTabButton"); }
        PadKeys();
        Click("PadJumpKeyButton");
        Engine.Step();
        Play.Axis("PadCrossKeyLR", 1f, 1);

        Play.Load(RigidbodyStage.Name);
        // The axis stays at 1 for all 60 steps, and a peak between 2.5 and 3.5 shows one jump
        // while it is held.
        Engine.SetAxis("PadCrossKeyLR", 1f);
        float top = 0f;
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            top = System.Math.Max(top, Play.Player.transform.position.y - RigidbodyStage.Start.y);
        }
        Engine.SetAxis("PadCrossKeyLR", 0f);
        Assert.InRange(top, 2.5f, 3.5f);

        PadKeys();
        // Resets the pad binding so the static value does not stay changed.
        Click("PadResetKeyButton");
    }
}
