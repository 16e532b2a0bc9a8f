/*
 * Holds the keyboard bindings in statics and answers whether jump, hip-drop and mode keys are
 * down, held or released. Each query merges the keyboard, the pad buttons in PadKeyConfig and the
 * d-pad. KeyChange records an action name and turns on capture. The next Update with a key down
 * scans every KeyCode, takes the first one that is down and stores it in the static for that name.
 * It then refreshes the label and ends capture; the message clears two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyController : MonoBehaviour
{
    //入力キーを取るか取らないか
    private bool keyChangeMode = false;

    //入力キーのテキスト
    [SerializeField]
    Text KeyConfigText;
    //変更するキーの名前
    string ChangeKeyName;

    //変更したいキー
    public static KeyCode HipDropKey = KeyCode.LeftShift;//ヒップドロップ
    /// <summary>
    /// Static, so other scripts read the bindings without a reference, and a binding changed here
    /// persists after this component is destroyed.
    /// </summary>
    public static KeyCode JumpKey = KeyCode.Space;
    public static KeyCode MoveFowordKey = KeyCode.W;
    public static KeyCode MoveBackKey = KeyCode.S;
    public static KeyCode MoveRightKey = KeyCode.D;
    public static KeyCode MoveLeftKey = KeyCode.A;

    //デフォルトのキー情報
    [System.Serializable]
    public class DefaultKey
    {
        [Header("デフォルトのキー配置")]
        public KeyCode DefaultHipDropKey = KeyCode.LeftShift;
        public KeyCode DefaultJumpKey = KeyCode.Space;
        public KeyCode DefaultMoveFowardKey = KeyCode.W;
        public KeyCode DefaultMoveBackKey = KeyCode.S;
        public KeyCode DefaultMoveRightKey = KeyCode.D;
        public KeyCode DefaultMoveLeftKey = KeyCode.A;
    }
    /// <summary>
    /// Serializable so the defaults can be edited in the Inspector; ResetKey copies them into the
    /// statics.
    /// </summary>
    public DefaultKey defaultKey = new DefaultKey();

    //現在のキーの名前を表示
    public Text JumpKeyText;
    public Text MoveFowordKeyText;
    public Text MoveBackKeyText;
    public Text MoveRightKeyText;
    public Text MoveLeftKeyText;

    /// <summary>
    /// D-pad axis values saved by LateUpdate on the previous frame; 0 until the first LateUpdate.
    /// </summary>
    private float lastLR;
    private float lastUpDown;
    private int CrossKey;

    //PS4コントローラーの___BottonにLeftShiftを割り当てる
	public static KeyCode PHipDropKey = KeyCode.JoystickButton0;


	private int time = 5;




    void Start()
    {
        Cursor.visible = true;
        // Labels are filled from the statics, so a binding that was already changed shows its
        // current key, not the default.
        JumpKeyText.text = JumpKey.ToString();
        MoveFowordKeyText.text = MoveFowordKey.ToString();
        MoveBackKeyText.text = MoveBackKey.ToString();
        MoveRightKeyText.text = MoveRightKey.ToString();
        MoveLeftKeyText.text = MoveLeftKey.ToString();

    }

    void Update()
    {
        // Mouse and joystick buttons are KeyCode values too, so a click or pad button is captured
        // like a keyboard key.
        if (Input.anyKeyDown && keyChangeMode)
        {//キーボードの入力を取るモードなら入力されたキーを取る
            //入力されたキーを取得
            foreach (KeyCode code in System.Enum.GetValues(typeof(KeyCode)))
            {
                //入力されたキーを検索し、変数に取る
                if (Input.GetKeyDown(code))
                {
                    
                    Debug.Log(code);
                    KeyConfigText.text = ChangeKeyName + "のKeyを" + code.ToString() + "に変更しました";

                    keyChangeMode = false;
                    Invoke("DeleteText", 2f);
                    
                    // The name must match one of these literals exactly; any other name still
                    // prints the message and ends capture but changes no binding. Hip drop has no
                    // label, so only its static changes.
                    if (ChangeKeyName == "ヒップドロップ")
                    {
                        HipDropKey = code;
                    }
                    if (ChangeKeyName == "ジャンプ")
                    {
                        JumpKey = code;
                        JumpKeyText.text = JumpKey.ToString();
                    }
					if (ChangeKeyName == "前に移動")
                    {
                        MoveFowordKey = code;
                        MoveFowordKeyText.text = MoveFowordKey.ToString();
                    }
                    if (ChangeKeyName == "後ろに移動")
                    {
                        MoveBackKey = code;
                        MoveBackKeyText.text = MoveBackKey.ToString();
                    }
                    if (ChangeKeyName == "右に移動")
                    {
                        MoveRightKey = code;
                        MoveRightKeyText.text = MoveRightKey.ToString();
                    }
                    if (ChangeKeyName == "左に移動")
                    {
                        MoveLeftKey = code;
                        MoveLeftKeyText.text = MoveLeftKey.ToString();
                    }
                    // Only the first KeyCode found down in enum order is used when several are
                    // pressed together.
                    break;
                }
            }
        }
    }

    // The d-pad axes are kept once a frame, after every Update has read them, so each call in the
    // next frame compares against this frame's values.
    void LateUpdate()
    {
        lastLR = Input.GetAxis("PadCrossKeyLR");
        lastUpDown = Input.GetAxis("PadCrossKeyUpDown");
    }

    //メッセージを消すメソッド
    public void DeleteText()
    {
        KeyConfigText.text = "";
    }

    //変更したいキーを取るためのモードにするメソッド
    public void KeyChange(string keyName)
    {
        // A call while capture is on is ignored, so the first requested action keeps the capture.
        if (!keyChangeMode)
        {//KeyChangeモードじゃないとき

            keyChangeMode = true;
            KeyConfigText.text = keyName + "のKeyを変更します";
            ChangeKeyName = keyName;
        }
    }

    //全部のボタンをデフォルトの値に変更するメソッド
    public void ResetKey()
    {
        // Only the keyboard statics and their labels are reset; the pad bindings in PadKeyConfig
        // are left as they are.
        HipDropKey = defaultKey.DefaultHipDropKey;
        JumpKey = defaultKey.DefaultJumpKey;
        MoveFowordKey = defaultKey.DefaultMoveFowardKey;
        MoveBackKey = defaultKey.DefaultMoveBackKey;
        MoveLeftKey = defaultKey.DefaultMoveLeftKey;
        MoveRightKey = defaultKey.DefaultMoveRightKey;

        JumpKeyText.text = JumpKey.ToString();
        MoveFowordKeyText.text = MoveFowordKey.ToString();
        MoveBackKeyText.text = MoveBackKey.ToString();
        MoveRightKeyText.text = MoveRightKey.ToString();
        MoveLeftKeyText.text = MoveLeftKey.ToString();

        KeyConfigText.text = "全てのKeyをデフォルトに変更しました";
    }

    //キーが押されているかの判定は、以下のメソッドを使って取る。
    public bool JumpKeyDown()
    {
        // The keyboard and the pad binding are checked together, so either one triggers the jump.
        if (Input.GetKeyDown(KeyController.JumpKey) || Input.GetKeyDown(PadKeyConfig.PadJumpKey))
        {//パッドの×かキーボードのスペースが押されていたら
            return true;
        }
        // The d-pad is read as an axis rather than buttons, so it goes through CrosskeyDown. This
        // only works when the binding is one of Joystick1Button0 to Joystick1Button3.
        if (CrosskeyDown(PadKeyConfig.PadJumpKey) == 1)
        {//デジタル十字操作の×を一回押したとき
            return true;
        }
        return false;
    }

    public bool JumpKeyPressed()
    {
        if (Input.GetKey(KeyController.JumpKey) || Input.GetKey(PadKeyConfig.PadJumpKey))
        {//パッドの×かキーボードのスペースを連打したら
            return true;
        }
        // Held is reported from the d-pad only when the previous frame's axis was already 0.1 or
        // more in the bound direction.
        if (CrosskeyDown(PadKeyConfig.PadJumpKey) == 2)
        {//デジタル十字操作の×を連続で押したとき
            return true;
        }
        return false;
    }

    public bool JumpKeyUp()
    {
        if (Input.GetKeyUp(KeyController.JumpKey) || Input.GetKeyUp(PadKeyConfig.PadJumpKey))
        {//の×かキーボードのスペースを離したときその後、スペースが押されている間は、□ボタンが押されていても関係ない
            return true;
        }
        if (CrosskeyDown(PadKeyConfig.PadJumpKey) == 3)
        {//デジタル十字操作の×を離したとき
            return true;
        }
        return false;
    }


    //急降下
    public bool HipDropKeyDown()
    {
        // Same pattern as jump, using the hip-drop bindings.
        if (Input.GetKeyDown(KeyController.HipDropKey) || Input.GetKeyDown(PadKeyConfig.PadHipDropKey))
        {
            return true;
        }
        if (CrosskeyDown(PadKeyConfig.PadHipDropKey) == 1)
        {//デジタル十字操作の□を一回押したとき
            return true;
        }
        return false;
    }

    //移動できるモードを１段階ずらす
    public bool NextModeKeyDown()
    {
        // Mode switching has no keyboard binding; only the pad button or d-pad direction stored in
        // PadKeyConfig counts.
        if (Input.GetKeyDown(PadKeyConfig.PadNextModeKey))
        {
            return true;
        }
        if (CrosskeyDown(PadKeyConfig.PadNextModeKey) == 1)
        {//デジタル十字操作を一回押したとき
            return true;
        }
        return false;
    }

    public bool BackModeKeyDown()
    {
        if (Input.GetKeyDown(PadKeyConfig.PadBackModeKey))
        {
            return true;
        }
        if (CrosskeyDown(PadKeyConfig.PadBackModeKey) == 1)
        {//デジタル十字操作を一回押したとき
            return true;
        }
        return false;
    }

    /// <summary>
    /// Always false; hip drop only supports the down query.
    /// </summary>
    public bool HipDropKeyPressed()
    {
        return false;
    }

    public bool HipDropKeyUp()
    {
        return false;
    }

    /// <summary>
    /// Returns 1 on the first frame the d-pad direction is pressed, 2 while held, 3 on release and
    /// 0 otherwise. The meaning of Joystick1Button0 to Joystick1Button3 (right, left, up, down) is
    /// shared with PadButtonName and PadKeyConfig.
    /// </summary>
    public int CrosskeyDown(KeyCode Crosskey)
    {

        // Example for right: last 0 and now 1 gives 1, last 1 and now 1 gives 2, and last 1 and
        // now 0 gives 3. Going from left to right in one frame (last -1, now 1) matches none of
        // these and gives 0, as does a small nonzero value left over from the previous frame. A
        // KeyCode outside Joystick1Button0 to 3 always gives 0.
        float LR = Input.GetAxis("PadCrossKeyLR");
        float UpDown = Input.GetAxis("PadCrossKeyUpDown");
        //右
        if (Crosskey == KeyCode.Joystick1Button0)
        {
            if (LR >= 0.1)
            {//いま右が押されているとき
                if (lastLR == 0)
                {
                    return 1;//押した瞬間
                }
                if (lastLR >= 0.1)
                {
                    return 2;//連打
                }
            }
            if (lastLR >= 0.1 && LR <= 0.1)
            {
                return 3;//押すのをやめたとき
            }
        }

        //左
        if (Crosskey == KeyCode.Joystick1Button1)
        {
            if (LR <= -0.1)
            {//いま左が押されているとき
                if (lastLR == 0)
                {
                    return 1;//押した瞬間
                }
                if (lastLR <= -0.1)
                {
                    return 2;//連打
                }
            }
            // Mirrors the right-hand check with the signs reversed; release is last at or below
            // -0.1 and now at or above -0.1.
            if (lastLR <= -0.1&&LR>=-0.1)
            {
                return 3;//押すのをやめたとき
            }
        }

        //上
        if (Crosskey == KeyCode.Joystick1Button2)
        {
            if (UpDown >= 0.1)
            {//いま上が押されているとき
                if (lastUpDown == 0)
                {
                    return 1;//押した瞬間
                }
                if (lastUpDown >= 0.1)
                {
                    return 2;//連打
                }
            }
            // The up and down cases test the vertical axis against lastUpDown in the same way the
            // left and right cases test LR.
            if (lastUpDown >= 0.1 && UpDown <= 0.1)
            {
                return 3;//押すのをやめたとき
            }
        }

        //下
        if (Crosskey == KeyCode.Joystick1Button3)
        {
            if (UpDown <= -0.1)
            {//いま下が押されているとき
                if (lastUpDown == 0)
                {
                    return 1;//押した瞬間
                }
                if (lastUpDown <= -0.1)
                {
                    return 2;//連打
                }
            }
            if (lastUpDown <= -0.1 && UpDown >= -0.1)
            {
                return 3;//押すのをやめたとき
            }
        }

        return 0;//十字キー操作されてない
    }
}
