/*
 * Waits until CRI cue sheets finish loading, then creates a player and calls SetCue on it for each
 * cue in the first cue sheet of the scene's CriAtom. The player is disposed when the object is
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CriWare;

public class CueUnion : MonoBehaviour
{
    private CriAtomExAcb atomExAcb;
    private CriAtomExPlayer atomExPlayer;
    private CriAtomEx.CueInfo[] cueInfoList;

    /// ゲーム開始時にCueシートの読み込みを待つ
    IEnumerator Start()
    {
        // Returning an IEnumerator makes Unity run Start as a coroutine, checking once per frame.
        while (CriAtom.CueSheetsAreLoading)
        {
            yield return null;
        }

        atomExPlayer = new CriAtomExPlayer();
        // Uses the first CriAtom found and its first cue sheet, so cueSheets must not be empty.
        atomExAcb = CriAtom.GetAcb(FindObjectOfType<CriAtom>().cueSheets[0].name);

        // キューの情報を取得
        cueInfoList = atomExAcb.GetCueInfoList();

        // 全てのキューを取得して再生機能に登録する
        for (int i = 0; i < cueInfoList.Length; ++i)
        {
            atomExPlayer.SetCue(atomExAcb, cueInfoList[i].name);
        }
    }

    void OnDestroy()
    {
        // The player is null if the object is destroyed before loading finishes.
        if (atomExPlayer != null)
        {
            atomExPlayer.Dispose();
        }
    }
}
