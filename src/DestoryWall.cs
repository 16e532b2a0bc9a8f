using UnityEngine;

//くっつけるのはcursor_attachment.cs
public class DestoryWall : MonoBehaviour
{

    //壊れるモノの情報を格納
    [SerializeField]
    private FixedJoint[] fixedjoint;

    // Start is called before the first frame update
    void Start()
    {

        //無限大を代入する
        for (int i = 0; i < fixedjoint.Length; i++)
        {
            (fixedjoint[i].breakForce) = float.PositiveInfinity;
            // Infinite limits keep the joints from breaking until HittedMetal runs.
            fixedjoint[i].breakTorque = float.PositiveInfinity;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Setting the limits to 0 makes Unity break each joint on the next physics step.
    /// </summary>
    public void HittedMetal()
    {
        for (int i = 0; i < fixedjoint.Length; i++)
        {
            // Joints that have already broken are destroyed and compare as null, so they are
            // skipped.
            if (fixedjoint[i])
            {
                fixedjoint[i].breakForce = 0;
                fixedjoint[i].breakTorque = 0;
                //壊れました！
            }
        }
    }
}
