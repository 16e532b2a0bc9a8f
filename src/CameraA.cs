/*
 * Keeps the camera at a fixed offset from the player and orbits it with the mouse. Each frame the
 * camera is shifted by how far the player moved since the previous frame. It is then rotated about
 * the player: around world up for horizontal mouse movement and around its own right axis for
 * vertical movement.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraA : MonoBehaviour
{
    //主人公に追従するカメラでマウス移動を視点移動の処理をする

    //カメラの基準となる主人公
    public GameObject player;

    //カメラを回転させる軸
    Vector3 angle;
    //回転速度
    public int rotateSpeed = 1;
    float rotate;
    //直前のターゲットの位置
    Vector3 targetPos;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        //最初のターゲットの位置
        targetPos = player.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        //カメラの移動量をプレイヤーの移動量と同じだけセットする
        transform.position -= (targetPos - player.transform.position);
        // Stored after the shift so the next frame measures only the player's new movement.
        targetPos = player.transform.position;

        this.CameraControl();

    }
    //カメラ操作
    void CameraControl()
    {
        angle = new Vector3(Input.GetAxis("Mouse X") * rotateSpeed, Input.GetAxis("Mouse Y") * rotateSpeed, 0);

        transform.RotateAround(player.transform.position, Vector3.up, angle.x);
        transform.RotateAround(player.transform.position, transform.right, -angle.y);
    }
}
