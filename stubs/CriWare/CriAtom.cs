// Stand-in for CRI ADX2 (CriWare): no sound is made; a source records what it was asked to play, its status and its bus send levels, CriAtom holds the category volumes, the DSP bus setting and the cue sheets the scene registers (with their cue names), and an ACB lists those cues.
using System.Collections.Generic;
using UnityEngine;

namespace CriWare
{
    public class CriAtomCueSheet
    {
        public string name = "";

        // The stand-in's stand-in for the ACB file: the names of the cues it holds.
        public string[] cueNames = new string[0];
    }

    public class CriAtom : MonoBehaviour
    {
        internal static string s_DspBusSetting;
        internal static bool s_BusAnalyzer;
        static readonly Dictionary<int, float> s_CategoryVolumes = new Dictionary<int, float>();

        public CriAtomCueSheet[] cueSheets = new CriAtomCueSheet[0];

        // Cue sheets load at once here.
        public static bool CueSheetsAreLoading => false;

        public static void AttachDspBusSetting(string settingName) => s_DspBusSetting = settingName;
        public static void SetBusAnalyzer(bool sw) => s_BusAnalyzer = sw;
        public static void SetCategoryVolume(int categoryId, float volume) => s_CategoryVolumes[categoryId] = volume;
        public static float GetCategoryVolume(int categoryId) => s_CategoryVolumes.TryGetValue(categoryId, out var v) ? v : 1f;

        public static CriAtomExAcb GetAcb(string cueSheetName)
        {
            foreach (var atom in FindObjectsOfType<CriAtom>())
                foreach (var sheet in atom.cueSheets)
                    if (sheet.name == cueSheetName) return new CriAtomExAcb(sheet.cueNames);
            return null;
        }
    }

    public static class CriAtomEx
    {
        public struct CueInfo
        {
            public string name;
        }
    }

    public class CriAtomExAcb
    {
        readonly string[] m_Cues;

        internal CriAtomExAcb(string[] cues) { m_Cues = cues; }

        public CriAtomEx.CueInfo[] GetCueInfoList()
        {
            var list = new CriAtomEx.CueInfo[m_Cues.Length];
            for (int i = 0; i < list.Length; i++) list[i].name = m_Cues[i];
            return list;
        }
    }

    public class CriAtomExPlayer
    {
        // The cue last set, by name.
        public string Cue { get; private set; }

        public void SetCue(CriAtomExAcb acb, string name) => Cue = name;

        // Releases the player; there is no native one here.
        public void Dispose() { }
    }

    public class CriAtomSource : MonoBehaviour
    {
        public enum Status { Stop, Prep, Playing, PlayEnd, Error }

        readonly Dictionary<int, float> m_BusSendLevels = new Dictionary<int, float>();
        readonly Dictionary<string, float> m_Aisac = new Dictionary<string, float>();
        internal bool m_Paused;

        public string cueSheet = "";
        public Status status { get; private set; }

        // What the source was last asked to play, as "sheet/cue"; null before any Play.
        public string LastPlayed { get; private set; }

        public void Play(int cueId)
        {
            LastPlayed = cueSheet + "/" + cueId;
            status = Status.Playing;
            m_Paused = false;
        }

        // The send level last set for each bus.
        public IReadOnlyDictionary<int, float> BusSendLevels => m_BusSendLevels;

        // The value last set for each AISAC control.
        public IReadOnlyDictionary<string, float> AisacControls => m_Aisac;

        public void Pause(bool sw) => m_Paused = sw;
        public void Stop() => status = Status.Stop;
        public void SetAisacControl(string controlName, float value) => m_Aisac[controlName] = value;
        public void SetBusSendLevel(int busId, float level) => m_BusSendLevels[busId] = level;
    }
}
