/*
 * Sets the screen resolution and window mode from the current option of a TMP dropdown when
 * ChangeScreenSize is called.
 */
using TMPro;
using UnityEngine;

public class ScreenSizeOption : MonoBehaviour
{
    [SerializeField]
    TMP_Dropdown dropdown;
    void Start()
    {

    }


    void Update()
    {

    }

    public void ChangeScreenSize()
    {//画面サイズと表示モードを変更する
        // Index 0 is a 1920×1080 full-screen window, and 1 to 4 are windowed sizes from 1920×1080
        // down to 800×600. Any other index matches no case and leaves the screen as it is.
        switch (dropdown.value)
        {
            case 0:
                Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
                break;
            case 1:
                Screen.SetResolution(1920, 1080, FullScreenMode.Windowed);
                break;
            case 2:
                Screen.SetResolution(1600, 900, FullScreenMode.Windowed);
                break;
            case 3:
                Screen.SetResolution(1366, 768, FullScreenMode.Windowed);
                break;
            case 4:
                Screen.SetResolution(800, 600, FullScreenMode.Windowed);
                break;
        }
    }
}
