/*
 * Every frame, checks the HP held by the PlayerHP_Manager on the pause UI object. Once HP is 0 or
 * below, it copies RespawnPos into the character controller's start position, swaps the play panel
 * for the death panel, stops time and frees the cursor. RespawnPos is hidden in the Inspector and
 * is only read here.
 */
using UnityEngine;

public class Respawn_Manager : MonoBehaviour
{
    [HideInInspector]public Vector3 RespawnPos;



    #region ●PauseUIのGetComponent

    [Header("PauseUIPrefab入れ場")]
    public PauseUI _pauseUI;

    #endregion


    #region ●CharactorManagerのGetComponent（リスポーン）

    [Header("MatelPrefab入れ場")]
    public CharaCont_Manager _characont;

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
      //PlayerのHPがなくなったら（もしくは0以下になったら）
       if(_pauseUI.GetComponent<PlayerHP_Manager>().HPCount <= 0)
        {
            //前回ステージ始め位置にリスポーン位置をおく
            _characont.StartPos = RespawnPos;
            //DeadPanelをActiveON

            _pauseUI.PlayPanel.SetActive(false);
            _pauseUI.DeadPanel.SetActive(true);
            // This runs again every frame while HP stays at 0. A time scale of 0 also keeps
            // RingComand_Manager1 from locking the cursor again, because it restores time only
            // while the time scale is above 0.
            Time.timeScale = 0;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

    }
}
