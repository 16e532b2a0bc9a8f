// Stand-in for TextMesh Pro's dropdown (TMPro): holds the selected index.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        public int value { get; set; }
    }
}
