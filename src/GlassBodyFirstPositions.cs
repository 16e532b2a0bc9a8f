/*
 * Records the local position and Euler angles of each part in Start. PositionReset puts the parts
 * back and zeroes their velocity. Because the arrays are empty until Start runs, PositionReset
 * must not be called before then.
 */
using UnityEngine;

//ハンドボトルの初期位置の取得とリセットを行うスクリプト
public class GlassBodyFirstPositions : MonoBehaviour
{
    public GameObject[] parts;
    private Vector3[] pos;
    private Vector3[] rot;
    
    // Start is called before the first frame update
    void Start()
    {
        //初期位置と姿勢を取得
        pos = new Vector3[parts.Length];
        rot = new Vector3[parts.Length];
        for(int i=0; i<parts.Length; i++)
        {
            pos[i] = parts[i].transform.localPosition;
            rot[i] = parts[i].transform.localEulerAngles;
        }
    }

    //初期位置と姿勢に戻して破片の速度をゼロにする
    public void PositionReset()
    {
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].transform.localPosition = pos[i];
            parts[i].transform.localEulerAngles = rot[i];
            // Every part needs a Rigidbody, or this line fails for that part.
            parts[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }
}
