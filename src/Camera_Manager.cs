/*
 * Follows targetObj by adding the target's movement each frame to the camera's own position. While
 * the middle mouse button is held, it orbits around the target. The scroll wheel zooms by changing
 * the field of view, clamped between MinZoom and MaxZoom.
 */
using UnityEngine;

public class Camera_Manager : MonoBehaviour
{
	private Camera MainCamera;

	[SerializeField][Tooltip("プレイヤー選択")]
	private GameObject targetObj;

	[Header("【マウス感度（小数入力＞軽減）】")]
	public float MouseSensitivity;

	[Header("【カメラのズーム量調整】")]
	public float ZoomAmount;

	private Vector3 targetPos;

	[Header("【ズームの最大・最小値】")]
	public float MinZoom;
	public float MaxZoom;

	private void Start()
	{
		MainCamera = GetComponent<Camera>();
		targetPos = targetObj.transform.position;
	}

	private void Update()
	{

		// Moving by the target's delta, rather than to a fixed offset, keeps whatever orbit angle
		// and distance the player has set.
		transform.position += targetObj.transform.position - targetPos;
		targetPos = targetObj.transform.position;

		
		if (Input.GetMouseButton(2))
		{
			float y = Input.GetAxis("Mouse X") * MouseSensitivity;
			float x = Input.GetAxis("Mouse Y") * MouseSensitivity;
			transform.RotateAround(targetPos, Vector3.up, y * Time.deltaTime * 200f);
			transform.RotateAround(targetPos, transform.right, x * Time.deltaTime * 200f);
		}
		
		float scroll = Input.GetAxis("Mouse ScrollWheel");
		float newFov = MainCamera.fieldOfView - scroll * ZoomAmount;

		// Example: a field of view of 60 with a scroll of 0.1 and ZoomAmount 100 gives 50, which
		// is then clamped.
		MainCamera.fieldOfView = Mathf.Clamp(newFov, MinZoom, MaxZoom);
	}
}
