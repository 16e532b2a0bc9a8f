// Stand-in for TextMesh Pro's dropdown (TMPro): holds the selected index and runs what is wired to its change.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        int m_Value;
        public int value { get => m_Value; set { if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(); } }

        // What the scene wires to a change of the selection.
        public UnityEngine.Events.UnityEvent onValueChanged { get; } = new UnityEngine.Events.UnityEvent();
    }
}
