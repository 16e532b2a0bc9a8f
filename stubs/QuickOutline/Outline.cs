// Stand-in for the Outline component (QuickOutline): holds whether it shows and its width; it draws nothing.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public float OutlineWidth { get; set; } = 2f;
}
