using UnityEngine;

/// <summary>
/// Empty behaviour with no effect.
/// </summary>
public class CameraControl : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
