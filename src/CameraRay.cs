using UnityEngine;

public class CameraRay : MonoBehaviour
{
    [Header("メインカメラ")]
    public Camera MainCamera;
    /// <summary>
    /// The centre is taken once at Start, so a later window resize does not move it.
    /// </summary>
    private Vector3 cameraCenter;
    private GameObject rayColider;

    void Start()
    {
        cameraCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0);
    }

    void Update()
    {
        //画面中心からレイを飛ばす
        Ray ray = MainCamera.ScreenPointToRay(cameraCenter);

        // The ray reuses the camera's centre direction but starts from this object, so it aims
        // where the camera aims from the holder's position.
        Ray aimRay = new Ray(transform.position, ray.direction);

        Debug.DrawRay(aimRay.origin, aimRay.direction*10, Color.red);

        RaycastHit hit;

        // The last marked collider is cleared first and marked again below while the ray still
        // rests on it, so it reads false once the ray leaves it, to nothing or to another collider.
        if(rayColider != null)
        {
            rayColider.GetComponent<RayHitColider>().hit = false;
        }

        //レイが何らかのコライダーに接触した場合
        if (Physics.Raycast(aimRay.origin, aimRay.direction, out hit, 10))
        {
            if(hit.collider.gameObject.GetComponent<RayHitColider>())
            {
                rayColider = hit.collider.gameObject;
                rayColider.GetComponent<RayHitColider>().hit = true;
            }
        }
    }
}
