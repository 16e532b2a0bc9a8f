using UnityEngine;

/// <summary>
/// Keeps a fixed offset from the target every frame. The offset has no rotation and no smoothing.
/// </summary>
public class CameraController : MonoBehaviour {

    // 追跡する対象
    private Vector3 targetPos;
    public GameObject targetObj;

    // 現在の位置に追加する値
    public float x = 0.0f;  // 右16.3 ,左　-16.3
    public float y = 0.0f;  //　上　12.6、下　-12.6
    public float z = 0.0f;  // 右　-12.6、左　12.6

    // Use this for initialization
    void Start()
    {




    }

    // Update is called once per frame
    void Update()
    {

        // プレイヤーの現在位置をカメラの追跡対象にする
        targetPos = targetObj.transform.position;

        // z is subtracted, so z = 12.6 places the camera at target.z - 12.6.
        this.transform.position = new Vector3(targetPos.x + x, targetPos.y + y, targetPos.z - z);
        
    }
}
