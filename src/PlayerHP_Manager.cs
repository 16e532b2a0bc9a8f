/*
 * Tracks the player's HP as an integer and mirrors it on a fill bar and a text label, alongside a
 * second bar for healing-item progress and a text showing the static HealEnergy counter. Start
 * sets HPCount from Initial_HP and First_HP shows a full green bar. Every Update then recolours
 * the bar, clamps HPCount, handles the T and H test keys, and calls HPring, which recomputes both
 * fill amounts from HPCount and HealItemNum. Item_HealHP gathers item points and turns them into
 * HP once they reach HealItemNum_Max.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHP_Manager : MonoBehaviour
{
    #region ●Start_Update（関数おき場）

    [Header("HPのプログレスバー入れ場")]
    public Image HP_ProgressBar;
    [Header("回復アイテムで増えるバー入れ場"), SerializeField]
    private Image Heal_Item_HPBar;

    [Header("HPのテキスト"), SerializeField]
    private Text HP_Text;

    [Header("HPの数値")]
    public int HPCount;
    [Header("HPの最大値")]
    public int HPCountMax;
    [Header("HPの初期値")]
    public int Initial_HP;

    [Header("回復エネルギーのテキスト"), SerializeField]
    private Text HealEnergy_Txet;

    [Header("回復エネルギー値")]
    static public int HealEnergy;
    [Header("ロストする回復エネルギー値")]
    public int Lost_HealEnergy;
    [Header("手に入れる回復エネルギー値")]
    public int Add_HealEnergy;


    /// <summary>
    /// Item points gathered toward the next HP. HPring divides it by HealItemNum_Max for the item
    /// bar and resets it to 0 whenever HPCount equals HPCountMax.
    /// </summary>
    private float HealItemNum;
    [Header("回復アイテムの個数(整数)")]
    public float HealItemNum_Max;


    private PauseUI _pauseUI;

    [Header("MatelPrefab入れ場")]
    public GameObject Player;

    public void First_HP()
    {

        // The bar shows full whatever Initial_HP is; HPring sets the real fill on the next Update,
        // e.g. Initial_HP 2 of max 3 gives about 0.667.
        HP_ProgressBar.fillAmount = 1;
        HP_ProgressBar.color = Color.green;

        HP_Text.text = HPCount.ToString();


    }

    void Start()
    {
        // HPCount must be set before First_HP so the label starts with the initial value.
        HPCount = Initial_HP;

        First_HP();
     }

    // Update is called once per frame
    void Update()
    {
        // HPring runs later in this Update, so the colour follows the fill left from the previous
        // frame.
        ColorBar();

        //もしバーがなくなったら（バグ防止）
        if(HP_ProgressBar.fillAmount==0&&HPCount!=0)
        {
            HP_ProgressBar.fillAmount = 1;
        }
        // The clamp runs after the T and H keys of the previous frame, so HPCount can sit one step
        // outside 0..HPCountMax for a frame.
        HPCount = Mathf.Clamp(HPCount, 0,HPCountMax);

        //テスト
        if(Input.GetKeyDown(KeyCode.T))
        {
            Damage_HP();
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            Heal_HP();
        }

        //カウントを増やすリング
        HPring();

        HealEnergy_Txet.text = HealEnergy.ToString();

        //GameOver
        if (HPCount <= 0)
        {
            // HPring has already written HPCount to the label. If a T press this frame took it to
            // -1, this shows 0 until the next clamp.
            HP_Text.text = 0.ToString();
        }

       
        
    }

    #endregion

    #region ●🔻他関数🔻  
   

    //バーの色違い
    public void ColorBar()
    {
        // With max 3, full HP (1.0) is green, 2 HP (0.667) is orange and 1 HP (0.333) is red;
        // exactly 0.7 already counts as orange.
        if (HP_ProgressBar.fillAmount > 0.7f)
        {
            //緑
            HP_ProgressBar.color = Color.green;
        }
        else if (HP_ProgressBar.fillAmount > 0.4f)
        {
            //オレンジ
            HP_ProgressBar.color = new Color(1, 0.67f, 0);
        }
        else
        {
            //赤
            HP_ProgressBar.color = Color.red;
        }
    }


    //アイテムバー回復
    public void Item_HealHP (int amount)
    {
        // Item points carry over. With max 10, a total of 12 gives one HP and leaves 2. Only one
        // HP is granted per call, even if amount covers several.
        HealItemNum += amount;

        // HPCount isn't capped here; the clamp in the next Update brings it back to HPCountMax.
        if(HealItemNum>=HealItemNum_Max)
        {
         
            HealItemNum -= HealItemNum_Max;
            //HPの回復
            HPCount++;
            HP_Text.text = HPCount.ToString();
        }

    }

    //主にステージシーンで使用
    public void HPring()
    {
        //HPゲージがMAXになったら回復ゲージを０に
        if(HPCount == HPCountMax)
        {

            // Points gathered at full HP are dropped, so the item bar stays empty.
            HealItemNum = 0;

        }
        // Both values are floats, so 4 points of a max of 10 give a fill of 0.4.
        Heal_Item_HPBar.fillAmount = HealItemNum / HealItemNum_Max;

        // The cast prevents integer division, which would give 0 for any HP below max (for example
        // 2/3).
        HP_ProgressBar.fillAmount = (float)HPCount / HPCountMax;
        HP_Text.text = HPCount.ToString();
    }

    //HPを回復して、バーを増やす（リングやアイテムで使用）
    public void Heal_HP()
    {
        
        // Each step adds about a third of the bar. When this is called from the H key, HPring
        // resets the fill from HPCount later in the same Update.
        if (HP_ProgressBar.fillAmount != 1) 
        { 
            HP_ProgressBar.fillAmount += 0.3334f; 
            HPCount++;
            HP_Text.text = HPCount.ToString();
        }
        else
        {

             HP_ProgressBar.fillAmount += 0.3334f;
            HPCount++;
            HP_Text.text = HPCount.ToString();
        }
    }

    //ダメージを受けて、バーを減らす（未使用）
    public void Damage_HP()
    {
        // Above 3 HP only the count drops; at 3 or below the bar also loses about a third. Either
        // way HPring then resets the fill from HPCount.
        if (HPCount > 3)
        {
            HPCount--;
            HP_Text.text = HPCount.ToString();
        }
        else
        {
              HP_ProgressBar.fillAmount -= 0.3334f;
            HPCount--;
            HP_Text.text = HPCount.ToString();
        }
    }

   #endregion   
   

}
