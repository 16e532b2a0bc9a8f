/*
 * Shows or hides a pole section's five child parts from flags that the spawning pole sets once,
 * right after instantiating the section.
 */
using UnityEngine;

/// <summary>
/// 島ポールの生成などのコントロール
/// </summary>
public class BrivariaPoleNeedleControl : MonoBehaviour
{
    [SerializeField] GameObject body;
    [SerializeField] GameObject topNeedle;
    [SerializeField] GameObject sideNeedle;
    [SerializeField] GameObject mark;
    [SerializeField] GameObject eye;

    /// <summary>
    /// 各ソース参照し、出現の有無を設定する。
    /// </summary>
    /// <param name="bodyIf"></param>
    /// ｜ bodyの足場部分のパーツ
    /// <param name="topNeedleIf"></param>
    /// ｜ 上部のトゲ付きのやつ　本来ならここにあるはずがない処理
    /// <param name="sideNeedleIf"></param>
    /// ｜ 横に付いているトゲのやつ
    /// <param name="markIf"></param>
    /// ｜ 上の手すりについているトゲの物体
    /// <param name="eyeIf"></param>
    /// ｜ 当たり判定の物体
    public void PartsSetting(bool bodyIf,bool topNeedleIf,bool sideNeedleIf,bool markIf,bool eyeIf)
    {
        // Each flag maps in parameter order to SetActive on its serialized child, so all five
        // children must be assigned in the prefab.
        body.SetActive(bodyIf);
        topNeedle.SetActive(topNeedleIf);
        sideNeedle.SetActive(sideNeedleIf);
        mark.SetActive(markIf);
        eye.SetActive(eyeIf);
    }
}
