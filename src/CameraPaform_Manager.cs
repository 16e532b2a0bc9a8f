/*
 * Runs a short camera cutscene each time a floor is cleared. Update watches the current floor's
 * objects, and once all of them are destroyed it advances count and starts that floor's coroutine.
 * The coroutine fades PlayPanel to black, raises the floor's virtual camera, fades back in, then
 * returns to the player camera through floor-specific blend settings. The coroutine and Update
 * share state: the coroutine flips feed_out and feed_in and sets the timers, and Update turns them
 * into panel colour each frame. Set_PlayerCamera is moved onto the player's camera every frame, so
 * the blend back ends on the current view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using UnityEngine.UI;

public class CameraPaform_Manager : MonoBehaviour
{
    [Header("メインカメラ")]
    public CinemachineBrain MainCamera;
    [Header("PlayerCameraの位置に置くカメラ")]
    public CinemachineVirtualCamera Set_PlayerCamera;
    //フロア数分の演出用カメラ確保
    [Header("METALフロアの演出用カメラ")]
    public CinemachineVirtualCamera METAL_Perform_Camera;
    [Header("RUBBERフロアの演出用カメラ")]
    public CinemachineVirtualCamera RUBBER_Perform_Camera;
    [Header("GLASSフロアの演出用カメラ")]
    public CinemachineVirtualCamera GLASS_Perform_Camera;
    [Header("ENEMYフロアの演出用カメラ")]
    public CinemachineVirtualCamera ENEMY_Perform_Camera;

    [Header("CinemchineBrain内のカメラ移動セット")]
    public CinemachineBlenderSettings Main;
    //フロア数分のカメラ移動確保
    public CinemachineBlenderSettings M_Floor;
    public CinemachineBlenderSettings R_Floor;
    public CinemachineBlenderSettings G_Floor;
    public CinemachineBlenderSettings E_Floor;

    [SerializeField] [Header("METALフロアのNuts")] GameObject [] METALNuts;
    [SerializeField] [Header("RUBBERフロアのNuts")] GameObject [] RUBBERNuts;
    [SerializeField] [Header("GLASSフロアのNuts")] GameObject [] GLASSNuts;
    [SerializeField] [Header("ENEMYフロアのトラばさみ")] GameObject [] Enemies;
    [SerializeField] [Header("演出用カメラの設置場所(M, R, G, E)")]GameObject[] Installation_Camera;

    [SerializeField] [Header("ゲーム画面内のUI集")] GameObject [] PlayPanel_UIs;
    [SerializeField] [Header("ゲーム画面内の黒いUI")] GameObject [] PlayPanel_BlackUIs;
    [SerializeField] [Header("ゲーム画面内の白テキスト")] GameObject [] PlayPanel_Whitetexts;
    [SerializeField] [Header("ゲーム画面内の黒テキスト")] GameObject [] PlayPanel_Blacktexts;

    [SerializeField] [Header("ゲーム画面パネル")] Image PlayPanel;

    /// <summary>
    /// Index of the floor whose clear check runs in Update: 0 is METAL, 1 RUBBER, 2 GLASS, 3 ENEMY.
    /// The value 4 matches no check, so nothing more is triggered after the ENEMY floor.
    /// </summary>
    int count = 0;
    /// <summary>
    /// fo_time and fi_time are the fade-out and fade-in clocks that Update turns into alpha, and
    /// rgb is the brightness of the fade-in colour. The coroutines set fi_time to 1 and reset all
    /// three to 0 at their end.
    /// </summary>
    float fo_time = 0;
    float fi_time = 0;
    public float alpha = 0;
    float rgb = 0;

    /// <summary>
    /// Both flags are switched by the coroutines; Update only reads them to animate PlayPanel.
    /// </summary>
    [Header("フェードアウト開始判定")] public bool feed_out = false;
    [Header("フェードイン開始判定")] public bool feed_in = false;

    /// <summary>
    /// This class only writes these flags. The coroutines raise them partway through a cutscene and
    /// lower ON_Chip and ON_Screw at the end, while ON_ScrewPanel is left true.
    /// </summary>
    [Header("チップ出現判定")] public bool ON_Chip = false;//固定床の演出UIを出す判定
    [Header("スクリュー出現判定")] public bool ON_Screw = false;//ネジ画像の演出UIを出す判定
    [Header("スクリュー説明パネル出現判定")] public bool ON_ScrewPanel = false;//ネジの説明パネルを出す判定

    [Header("CharaCont_Manager入れ場")] public CharaCont_Manager _charancont_mag;

    void Start()
    {
        //初期はPlayerカメラを優先
        Set_PlayerCamera.Priority = -500;

        //初期の不透明度代入
        alpha = PlayPanel.color.a;

        // Installation_Camera needs at least four entries, in the order METAL, RUBBER, GLASS,
        // ENEMY. Each floor camera takes only its position here; its rotation is set when its
        // floor is cleared.
        METAL_Perform_Camera.transform.position = Installation_Camera[0].transform.position;
        RUBBER_Perform_Camera.transform.position = Installation_Camera[1].transform.position;
        GLASS_Perform_Camera.transform.position = Installation_Camera[2].transform.position;
        ENEMY_Perform_Camera.transform.position = Installation_Camera[3].transform.position;
    }

    /// <summary>
    /// These checks are separate ifs rather than else-if. When one floor's check advances count,
    /// the next floor's check also runs in the same frame.
    /// </summary>
    void Update()
    {
        //フロアごとにカメラ移動を分けて呼び出すようにしている

        if (count == 0)
        {
            METALFloor_cont();
        }

        if (count == 1)
        {
            RUBBERFloor_cont();
        }

        if (count == 2)
        {
            GLASSFloor_cont();
        }

        if (count == 3)
        {
            ENEMYFloor_cont();
        }

        if (feed_out)
        {
            // fo_time grows by 3 per second, so alpha reaches 1 after about 0.33 s, well inside
            // the 1 s that the coroutine keeps feed_out on. It keeps rising past 1 for the rest of
            // that second.
            fo_time += Time.deltaTime * 3f;
            alpha = fo_time;
            PlayPanel.color = new Color(0, 0, 0, alpha);
        }

        if (feed_in)
        {
            // fi_time starts at 1 and drops by 3 per second while rgb climbs by 1.25 per second,
            // so the panel turns from black toward white as it clears. Example: after 0.2 s, alpha
            // is 0.4 and rgb is 0.25.
            fi_time -= Time.deltaTime * 3f;
            rgb += Time.deltaTime * 1.25f;
            alpha = fi_time;
            PlayPanel.color = new Color(rgb, rgb, rgb, alpha);
        }

        // Set_PlayerCamera copies the camera that usePad selects, cam2 with a pad and cam
        // otherwise.
        if (_charancont_mag.usePad)
        {
            Set_PlayerCamera.transform.position = _charancont_mag.cam2.transform.position;
            Set_PlayerCamera.transform.rotation = _charancont_mag.cam2.transform.rotation;
        }
        else
        {
            Set_PlayerCamera.transform.position = _charancont_mag.cam.transform.position;
            Set_PlayerCamera.transform.rotation = _charancont_mag.cam.transform.rotation;
        }
    }

    public void METALFloor_cont()
    {
        // Unity's == reports a destroyed object as null, so this passes once both nuts are gone.
        // count is set before StartCoroutine, so the cutscene starts once and the next frame's
        // Update moves on to the next floor.
        if (METALNuts[0] == null && METALNuts[1] == null)
        {
            METAL_Perform_Camera.transform.rotation = Quaternion.Euler(35, -23, 0);
            count = 1;
            StartCoroutine(M_Floor_Perform());
        }
    }

    public void RUBBERFloor_cont()
    {
        // Only the listed indices are checked, so RUBBERNuts needs at least four entries and
        // GLASSNuts needs six. Any extra entries neither block nor trigger the cutscene.
        if (RUBBERNuts[0] == null && RUBBERNuts[1] == null && RUBBERNuts[2] == null && RUBBERNuts[3] == null)
        {
            RUBBER_Perform_Camera.transform.rotation = Quaternion.Euler(33, 158, 0);
            count = 2;
            StartCoroutine(R_Floor_Perform());
        }
    }

    public void GLASSFloor_cont()
    {
        if (GLASSNuts[0] == null && GLASSNuts[1] == null && GLASSNuts[2] == null && GLASSNuts[3] == null && GLASSNuts[4] == null && GLASSNuts[5] == null)
        {
            GLASS_Perform_Camera.transform.rotation = Quaternion.Euler(45, -22, 0);
            count = 3;
            StartCoroutine(G_Floor_Perform());
        }
    }

    public void ENEMYFloor_cont()
    {
        if (Enemies[0] == null && Enemies[1] == null)
        {
            ENEMY_Perform_Camera.transform.rotation = Quaternion.Euler(20, -183, 0);
            // No check matches 4, so floor checking stops after this.
            count = 4;
            StartCoroutine(E_Floor_Perform());
        }
    }

    /// <summary>
    /// Hides every object in the four UI arrays. ON_UI mirrors it at the end of the cutscene.
    /// </summary>
    public void OFF_UI()
    {
        for (int i = 0; i < PlayPanel_UIs.Length; i++)
        {
            PlayPanel_UIs[i].SetActive(false);
        }

        for (int i = 0; i < PlayPanel_BlackUIs.Length; i++)
        {
            PlayPanel_BlackUIs[i].SetActive(false);
        }

        for (int i = 0; i < PlayPanel_Whitetexts.Length; i++)
        {
            PlayPanel_Whitetexts[i].SetActive(false);
        }

        for (int i = 0; i < PlayPanel_Blacktexts.Length; i++)
        {
            PlayPanel_Blacktexts[i].SetActive(false);
        }
    }

    public void ON_UI()
    {
        for (int i = 0; i < PlayPanel_UIs.Length; i++)
        {
            PlayPanel_UIs[i].SetActive(true);
        }

        for (int i = 0; i < PlayPanel_BlackUIs.Length; i++)
        {
            PlayPanel_BlackUIs[i].SetActive(true);
        }

        for (int i = 0; i < PlayPanel_Whitetexts.Length; i++)
        {
            PlayPanel_Whitetexts[i].SetActive(true);
        }

        for (int i = 0; i < PlayPanel_Blacktexts.Length; i++)
        {
            PlayPanel_Blacktexts[i].SetActive(true);
        }
    }

    /// <summary>
    /// Timeline: hide the UI, then fade out for 1 s. Next, load fi_time, set isPerform, raise the
    /// floor camera to 100 and start the fade-in. After 1.5 s, raise ON_Chip, and after 1 s more,
    /// set the blends, restore the UI and drop the camera to 1. Each zero-second wait still yields,
    /// so the steps between the timed waits happen on successive frames.
    /// </summary>
    public IEnumerator M_Floor_Perform()
    {
        OFF_UI();//Playpanel上のUIを非表示に
        yield return new WaitForSeconds(0);
        feed_out = true;
        //1秒後フェードアウトを反転、フェードイン
        yield return new WaitForSeconds(1);
        feed_out = false;
        yield return new WaitForSeconds(0);
        // fi_time is loaded before feed_in turns on, so the fade-in begins at full opacity.
        fi_time = 1;//fi_timeを１に代入（不透明度を100にするため）
        yield return new WaitForSeconds(0);
        _charancont_mag.isPerform = true;
        yield return new WaitForSeconds(0);
        METAL_Perform_Camera.Priority = 100; //演出用カメラを動かす
        yield return new WaitForSeconds(0);
        feed_in = true; //フェードイン
        yield return new WaitForSeconds(1.5f);
        ON_Chip = true;
        yield return new WaitForSeconds(1);
        // The brain's blends are switched to this floor's set just before the camera priority
        // drops, so the move away from the cutscene camera uses M_Floor. Main is restored a few
        // frames later.
        MainCamera.m_CustomBlends = M_Floor;
        ON_UI();//Playpanel上のUIを表示に
        yield return new WaitForSeconds(0);
        METAL_Perform_Camera.Priority = 1;//演出用カメラを下げる
        yield return new WaitForSeconds(0);
        _charancont_mag.isPerform = false;
        yield return new WaitForSeconds(0);
        feed_in = false; //全てOFF
        yield return new WaitForSeconds(0);
        MainCamera.m_CustomBlends = Main;
        yield return new WaitForSeconds(0);
        ON_Chip = false;
        yield return new WaitForSeconds(0);
        // Reset so the next floor's fade starts again from zero, and its fade-in from black.
        fo_time = 0;
        yield return new WaitForSeconds(0);
        fi_time = 0;
        rgb = 0;
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Same timeline as M_Floor_Perform, using the RUBBER camera and the R_Floor blends.
    /// </summary>
    public IEnumerator R_Floor_Perform()
    {
        OFF_UI();
        yield return new WaitForSeconds(0);
        feed_out = true;
        yield return new WaitForSeconds(1);
        feed_out = false;
        yield return new WaitForSeconds(0);
        fi_time = 1;
        yield return new WaitForSeconds(0);
        _charancont_mag.isPerform = true;
        yield return new WaitForSeconds(0);
        RUBBER_Perform_Camera.Priority = 100;
        yield return new WaitForSeconds(0);
        feed_in = true;
        yield return new WaitForSeconds(1.5f);
        ON_Chip = true;
        yield return new WaitForSeconds(1);
        MainCamera.m_CustomBlends = R_Floor;
        ON_UI();
        yield return new WaitForSeconds(0);
        RUBBER_Perform_Camera.Priority = 1;
        yield return new WaitForSeconds(0);
        _charancont_mag.isPerform = false;
        yield return new WaitForSeconds(0);
        feed_in = false;
        yield return new WaitForSeconds(0);
        MainCamera.m_CustomBlends = Main;
        yield return new WaitForSeconds(0);
        ON_Chip = false;
        yield return new WaitForSeconds(0);
        fo_time = 0;
        yield return new WaitForSeconds(0);
        fi_time = 0;
        rgb = 0;
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Same timeline as M_Floor_Perform, using the GLASS camera and the G_Floor blends.
    /// </summary>
    public IEnumerator G_Floor_Perform()
    {
        OFF_UI();
        yield return new WaitForSeconds(0);
        feed_out = true;
        yield return new WaitForSeconds(1);
        feed_out = false;
        yield return new WaitForSeconds(0);
        fi_time = 1;
        yield return new WaitForSeconds(0);
        _charancont_mag.isPerform = true;
        yield return new WaitForSeconds(0);
        GLASS_Perform_Camera.Priority = 100;
        yield return new WaitForSeconds(0);
        feed_in = true;
        yield return new WaitForSeconds(1.5f);
        ON_Chip = true;
        yield return new WaitForSeconds(1);
        MainCamera.m_CustomBlends = G_Floor;
        ON_UI();
        yield return new WaitForSeconds(0);
        GLASS_Perform_Camera.Priority = 1;
        yield return new WaitForSeconds(0);
        _charancont_mag.isPerform = false;
        yield return new WaitForSeconds(0);
        feed_in = false;
        yield return new WaitForSeconds(0);
        MainCamera.m_CustomBlends = Main;
        yield return new WaitForSeconds(0);
        ON_Chip = false;
        yield return new WaitForSeconds(0);
        fo_time = 0;
        yield return new WaitForSeconds(0);
        fi_time = 0;
        rgb = 0;
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Same timeline with the ENEMY camera and E_Floor, with three differences. It raises ON_Screw
    /// instead of ON_Chip and has one extra zero wait. At the end it turns ON_ScrewPanel on before
    /// clearing ON_Screw.
    /// </summary>
    public IEnumerator E_Floor_Perform()
    {
        OFF_UI();
        //演出シーン
        yield return new WaitForSeconds(0f);
        feed_out = true;
        yield return new WaitForSeconds(1f);
        feed_out = false;
        yield return new WaitForSeconds(0f);
        fi_time = 1;
        yield return new WaitForSeconds(0f);
        _charancont_mag.isPerform = true;// 操作封印
        yield return new WaitForSeconds(0f);
        ENEMY_Perform_Camera.Priority = 100;
        yield return new WaitForSeconds(0f);
        feed_in = true;
        yield return new WaitForSeconds(1.5f);
        ON_Screw = true;
        yield return new WaitForSeconds(1f);
        //演出シーン
        yield return new WaitForSeconds(0f);
        MainCamera.m_CustomBlends = E_Floor;
        ON_UI();
        yield return new WaitForSeconds(0f);
        ENEMY_Perform_Camera.Priority = 1;
        yield return new WaitForSeconds(0f);
        _charancont_mag.isPerform = false;
        yield return new WaitForSeconds(0f);
        feed_in = false;
        yield return new WaitForSeconds(0f);
        MainCamera.m_CustomBlends = Main;
        yield return new WaitForSeconds(0f);
        ON_ScrewPanel = true;
        yield return new WaitForSeconds(0f);
        ON_Screw = false;
        yield return new WaitForSeconds(0f);
        fo_time = 0;
        yield return new WaitForSeconds(0f);
        fi_time = 0;
        rgb = 0;
        yield return new WaitForSeconds(0f);
    }
}
