using Cinemachine;
using UnityEngine;

public class IntoPipe : MonoBehaviour
{
    [SerializeField]
    private GameObject mochiHeart;
    [SerializeField]
    private int pipeNum;
    [SerializeField]
    private PipeMaster pm;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Snaps mochiHeart onto this pipe's horizontal position, keeps its height and hands over to
    /// PipeMaster.
    /// </summary>
    private void OnTriggerEnter(Collider other) 
    {
        if(other.gameObject == mochiHeart)
        {
            Vector3 rPos = this.transform.position;
            rPos.y = mochiHeart.transform.position.y;
            mochiHeart.transform.position = rPos;
            pm.InPipe(pipeNum,rPos);
        }
    }
}
