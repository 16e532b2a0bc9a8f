/*
 * Rebinds gamepad actions from a UI. KeyChange records the action name and sets a request flag.
 * Update turns the flag into capture mode only after its own capture check, so capture first runs
 * on a later frame. During capture the d-pad axes are checked first, then any newly pressed
 * KeyCode. ChangePadKeyConfigText stores the result in the static for the recorded name, refreshes
 * its label and ends capture.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the gamepad bindings in statics, which KeyController reads. The d-pad is captured from its
/// axes and stored as Joystick1Button0 to Joystick1Button3.
/// </summary>
public class PadKeyConfig : MonoBehaviour
{
    //入力キーを取るか取らないか
    private bool keyChangeMode = false;

    //入力キーのテキスト
    [SerializeField]
    Text KeyConfigText;
    //変更するキーの名前
    string ChangeKeyName;

    //変更したいキー
    public static KeyCode PadHipDropKey = KeyCode.JoystickButton0;//ヒップドロップ
    /// <summary>
    /// Static, so KeyController reads these directly without a reference to this component.
    /// </summary>
    public static KeyCode PadJumpKey = KeyCode.JoystickButton1;
    public static KeyCode PadNextModeKey = KeyCode.JoystickButton5;
    public static KeyCode PadBackModeKey= KeyCode.JoystickButton4;


    //デフォルトのキー情報
    [System.Serializable]
    public class DefaultKey
    {
        [Header("デフォルトのキー配置")]
        public KeyCode DefaultPadHipDropKey = KeyCode.JoystickButton0;//ヒップドロップ
        public KeyCode DefaultPadJumpKey = KeyCode.JoystickButton1;
        public KeyCode DefaultPadNextModeKey = KeyCode.JoystickButton5;
        public KeyCode DefaultPadBackModeKey = KeyCode.JoystickButton4;
    }
    public DefaultKey defaultKey = new DefaultKey();

    //キー変更を感知したか
    bool keyChangeRequested = false;

    //現在のキーの名前を表示
    public Text JumpKeyText;
    public Text NextModeText;
    public Text BackModeText;

    /// <summary>
    /// Last captured code; it is only used for the confirmation message.
    /// </summary>
    KeyCode InputPadButton;
    void Start()
    {
        Cursor.visible = true;
        JumpKeyText.text = PadButtonName(PadJumpKey);
        NextModeText.text = PadButtonName(PadNextModeKey);
        BackModeText.text = PadButtonName(PadBackModeKey);

    }

    void Update()
    {
        if (keyChangeMode)
        {//キーボードの入力を取るモードならパッドの入力されたキーを取る

            float LR = Input.GetAxis("PadCrossKeyLR");
            float UpDown= Input.GetAxis("PadCrossKeyUpDown");

            if (LR >= 0.1){
                // The d-pad is stored as Joystick1Button0 to 3, which PadButtonName and CrosskeyDown
                // read as right, left, up and down.
                ChangePadKeyConfigText(KeyCode.Joystick1Button0);
            }
            // These checks do not stop after a match, so on a diagonal such as right and up both
            // are applied in turn, and the up or down one is kept.
            if (LR <= -0.1)
            {
                ChangePadKeyConfigText(KeyCode.Joystick1Button1);
            }
            if (UpDown >= 0.1)
            {
                ChangePadKeyConfigText(KeyCode.Joystick1Button2);
            }
            if (UpDown <= -0.1)
            {
                ChangePadKeyConfigText(KeyCode.Joystick1Button3);
            }

            // Any KeyCode is accepted here, keyboard keys and mouse buttons included;
            // PadButtonName shows the fallback text for them.
            if (Input.anyKeyDown)//キーが押されたとき
            {
                //入力されたキーを検索し、変数に取る
                foreach (KeyCode code in System.Enum.GetValues(typeof(KeyCode)))
                {
                    if (Input.GetKeyDown(code))
                    {
                        ChangePadKeyConfigText(code);
                        break;
                    }
                }
            }
        }
        if (keyChangeRequested)
        {//一フレーム立ったらキーの取る設定にする
            keyChangeMode = true;
            keyChangeRequested = false;
        }
    }

    public void ChangePadKeyConfigText(KeyCode Button)
    {

        InputPadButton = Button;
        Debug.Log(InputPadButton);
        KeyConfigText.text = ChangeKeyName + "のKeyを" + PadButtonName(InputPadButton) + "に変更しました";

        keyChangeMode = false;
        Invoke("DeleteText", 2f);
        // The name must match one of these literals exactly; any other name still prints the
        // message and ends capture but changes nothing. Hip drop has no label, so only its static
        // changes.
        if (ChangeKeyName == "ヒップドロップ")
        {
            PadHipDropKey = Button;
        }
        if (ChangeKeyName == "ジャンプ")
        {
            PadJumpKey = Button;
            JumpKeyText.text = PadButtonName(PadJumpKey);
        }
        if (ChangeKeyName == "次のモード")
        {
            PadNextModeKey = Button;
            NextModeText.text = PadButtonName(PadNextModeKey);
        }
        if (ChangeKeyName == "前のモード")
        {
            PadBackModeKey = Button;
            BackModeText.text = PadButtonName(PadBackModeKey);
        }
    }

    //メッセージを消すメソッド
    public void DeleteText()
    {
        KeyConfigText.text = "";
    }

    //変更したいキーを取るためのモードにするメソッド
    public void KeyChange(string keyName)
    {
        // Only keyChangeMode is checked, so a second call made before the request becomes capture
        // mode replaces the recorded name.
        if (!keyChangeMode)
        {//KeyChangeモードじゃないとき

            keyChangeRequested = true;
            KeyConfigText.text = keyName + "のKeyを変更します";
            ChangeKeyName = keyName;
        }
    }

    //全部のボタンをデフォルトの値に変更するメソッド
    public void ResetKey()
    {
        // Only the pad statics and labels are reset; the keyboard bindings in KeyController are
        // left as they are.
        PadHipDropKey= defaultKey.DefaultPadHipDropKey;
        PadJumpKey = defaultKey.DefaultPadJumpKey;
        PadNextModeKey = defaultKey.DefaultPadNextModeKey;
        PadBackModeKey = defaultKey.DefaultPadBackModeKey;
        JumpKeyText.text = PadButtonName(PadJumpKey);
        NextModeText.text = PadButtonName(PadNextModeKey);
        BackModeText.text = PadButtonName(PadBackModeKey);

        KeyConfigText.text = "全てのKeyをデフォルトに変更しました";
    }

    //KeyCodeに対応するパッドのボタン名を返す
    public string PadButtonName(KeyCode padkey)
    {
        // Maps KeyCode values to pad labels. JoystickButton0 to 13 are buttons and Joystick1Button0
        // to 3 are d-pad directions, so any other code returns the fallback text.
        if (padkey == KeyCode.JoystickButton0)
        {
            return "□";
        }
        if (padkey == KeyCode.JoystickButton1)
        {
            return "×";
        }
        if (padkey == KeyCode.JoystickButton2)
        {
            return "○";
        }
        if (padkey == KeyCode.JoystickButton3)
        {
            return "△";
        }
        if (padkey == KeyCode.JoystickButton4)
        {
            return "L1";
        }
        if (padkey == KeyCode.JoystickButton5)
        {
            return "R1";
        }
        if (padkey == KeyCode.JoystickButton6)
        {
            return "L2";
        }
        if (padkey == KeyCode.JoystickButton7)
        {
            return "R2";
        }
        if (padkey == KeyCode.JoystickButton8)
        {
            return "Shareボタン";
        }
        if (padkey == KeyCode.JoystickButton9)
        {
            return "Optionボタン";
        }
        if (padkey == KeyCode.JoystickButton10)
        {
            return "L3";
        }
        if (padkey == KeyCode.JoystickButton11)
        {
            return "R3";
        }
        if (padkey == KeyCode.JoystickButton12)
        {
            return "PSボタン";
        }
        if (padkey == KeyCode.JoystickButton13)
        {
            return "トラックパッド";
        }
        if (padkey == KeyCode.Joystick1Button0)
        {
            return "→";
        }
        if (padkey == KeyCode.Joystick1Button1)
        {
            return "←";
        }
        if (padkey == KeyCode.Joystick1Button2)
        {
            return "↑";
        }
        if (padkey == KeyCode.Joystick1Button3)
        {
            return "↓";
        }
        // Reached for keyboard keys, mouse buttons and joystick codes such as Joystick1Button4 and
        // above, none of which has a label.
        return "そのボタンは存在しません";
    }
}
