/*
 * Builds a vertical pole out of stacked sections and moves it in steps against a paired pole. When
 * its LifeResource responds, this pole shifts 8 units one way and the pair shifts 8 units the
 * other way, and both nowStep counters are updated together. Start requires pearPole to carry this
 * same component. The length of Mstatus sets how many 8-unit sections are spawned and which parts
 * each section shows.
 */
using UnityEngine;
using DG.Tweening;

public class BrivariaPoleMaster : MonoBehaviour
{
    /// <summary>
    /// 各オブジェクトの生成有無
    /// </summary>
    [System.Serializable]
    public class BodyStatus
    {
        public bool flameOnly;
        public bool needle;
    }
    public BodyStatus[] Mstatus;


    public GameObject mainBody;
    [SerializeField] Vector3 rot;

    /// <summary>
    /// BoxColliderコンポーネント
    /// </summary>
    public BoxCollider bc;

    /// <summary>
    /// 対応関係にあるやつ
    /// </summary>
    public GameObject pearPole;

    /// <summary>
    /// 現在のところ
    /// </summary>
    public int nowStep;

    /// <summary>
    /// 行きつけるところの最大数
    /// </summary>
    public int maxStep;

    /// <summary>
    /// 反応をしてるヤツを探してくる
    /// </summary>
    LifeResource lr;

    /// <summary>
    /// 出口側の階段
    /// </summary>
    BrivariaPoleMaster pairMaster;

    // Start is called before the first frame update
    void Start()
    {
        lr = GetComponent<LifeResource>();
        bc = GetComponent<BoxCollider>();
        pairMaster = pearPole.GetComponent<BrivariaPoleMaster>();
        for (int i = 0; i < Mstatus.Length; i++)
        {
            // Sections stack downward 8 units apart, so the top section sits at the pole's own
            // origin.
            GameObject section = Instantiate(mainBody, transform.position + new Vector3(0, i * -8, 0), Quaternion.Euler(rot));
            bool Flat = !Mstatus[i].flameOnly;
            bool isTopNeedle = false, isSideNeedle = false, isFlame = false, isMark = false;
            //据え付けニードル
            if (Mstatus[i].needle)
                isSideNeedle = true;
            //一番上のみあえるヤツ
            if (Mstatus[i].needle && i == 0)
                isTopNeedle = true;
            //一番上以外のフレームオンリー
            if (Flat && i == 0 && !Mstatus[i].needle)
                isFlame = true;
            //階段の上のところのマーク
            if (i == 0)
                isMark = true;

            section.GetComponent<BrivariaPoleNeedleControl>().PartsSetting(Flat, isTopNeedle, isSideNeedle, isFlame, isMark);
            section.transform.parent = transform;
        }

        // For example, 3 sections give an 8x24x8 box centred at y -8, spanning +4 down to -20,
        // which covers sections at 0, -8 and -16.
        bc.size = new Vector3(8, 8 * Mstatus.Length, 8);

        bc.center = new Vector3(0, -4 * (Mstatus.Length - 1), 0);

        // The pole starts raised by 8 units for each initial step.
        transform.position = transform.position + new Vector3(0, nowStep * 8, 0);
    }


    private void Update()
    {
        /// <summary>
        /// 当たった方向に進む処理
        /// </summary>
        if (lr.responce)
        {
            Debug.Log("Poleヒップドロップ");
            // When lr.direct is set, this pole goes down and the pair goes up; otherwise the
            // reverse. A move happens only while both counters stay within 0..maxStep. If no move
            // happens, the response is still consumed.
            if (lr.direct && pairMaster.nowStep < pairMaster.maxStep && nowStep > 0)
            {
                nowStep--;
                pairMaster.nowStep++;
                // Targets are taken from the current heights, so a hit during a running 0.2 s
                // tween starts from a height partway through the move.
                this.gameObject.transform.DOMoveY(this.gameObject.transform.position.y - 8, 0.2f);
                pearPole.transform.DOMoveY(pearPole.transform.position.y + 8, 0.2f);
            }
            else if (!lr.direct && pairMaster.nowStep > 0 && nowStep < maxStep)
            {
                nowStep++;
                pairMaster.nowStep--;
                this.gameObject.transform.DOMoveY(this.gameObject.transform.position.y + 8, 0.2f);
                pearPole.transform.DOMoveY(pearPole.transform.position.y - 8, 0.2f);
            }
            // Cleared in every case, so one response moves the poles at most one step.
            lr.responce = false;
        }


    }
}
