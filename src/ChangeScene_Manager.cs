/*
 * Loads the scene named in GameScene through Change, or closes the application through Quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene_Manager : MonoBehaviour
{


    [Header("ゲームシーンの名前")]
    [SerializeField] private string GameScene;
    public void Change()
    {
        SceneManager.LoadScene(GameScene);
    }
    public void Quit()
    {
        Application.Quit();
    }
}
