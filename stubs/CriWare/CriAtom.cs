// Stand-in for CRI ADX2 (CriWare): no sound is made; a source records what it was asked to play, its status and its bus send levels, and CriAtom holds the DSP bus setting.
using System.Collections.Generic;
using UnityEngine;

namespace CriWare
{
    public class CriAtom : MonoBehaviour
    {
        internal static string s_DspBusSetting;
        internal static bool s_BusAnalyzer;

        public static void AttachDspBusSetting(string settingName) => s_DspBusSetting = settingName;
        public static void SetBusAnalyzer(bool sw) => s_BusAnalyzer = sw;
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
