/*
 * Keeps the camera following a target by moving it each frame by how far the target moved since
 * the last frame. It orbits the camera around the target while the middle mouse button is held,
 * and zooms with the scroll wheel by changing the field of view.
 */
using UnityEngine;

public class Camera_Manager1 : MonoBehaviour
{
    private Camera camera;

    [Tooltip("プレイヤー選択")] [SerializeField]
    private GameObject targetObj;

    [Header("【マウス感度（小数入力＞軽減）】")] public float MouseSensitivity;
    [Header("【カメラのズーム量調整】")] public float ZoomAmount;
    private Vector3 targetPos;

    [Header("【ズームの最大・最小値】")] public float MinZoom;
    public float MaxZoom;

    // Start is called before the first frame update
    void Start()
    {
        camera = GetComponent<Camera>();
        targetPos = targetObj.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        //カメラの位置移動
        transform.position += targetObj.transform.position - targetPos;

        //ターゲットの位置を更新
        targetPos = targetObj.transform.position;

        //マウスドラッグでカメラを回転
        if (Input.GetMouseButton(2))
        {
            float x = Input.GetAxis("Mouse X") * MouseSensitivity;
            float y = Input.GetAxis("Mouse Y") * MouseSensitivity;

            transform.RotateAround(targetPos, Vector3.up, x * Time.deltaTime * 200f);
            transform.RotateAround(targetPos, transform.right, y * Time.deltaTime * 200f);
        }

        //スクロールでズーム
        {
            float scroll = Input.GetAxis("Mouse ScrollWheel");
            // A positive scroll value lowers the field of view and zooms in; the clamp keeps the
            // result between MinZoom and MaxZoom.
            float newFov = camera.fieldOfView - scroll * ZoomAmount;

            camera.fieldOfView = Mathf.Clamp(newFov, MinZoom, MaxZoom);
        }
    }
}
