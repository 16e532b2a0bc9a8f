/*
 * The first time every Neji in nejis reports attacked, plays cue 17 once and blows apart each
 * part. Each part gets a Rigidbody if it lacks one, has its MeshCollider disabled and gets a
 * random push of 500. It then shrinks to zero and is destroyed after three seconds.
 */
using UnityEngine;

using DG.Tweening;
using CriWare;

public class NejiMaster : MonoBehaviour
{
    [SerializeField] private Neji[] nejis;
    [SerializeField] private GameObject[] parts;
    private bool broken = false;

    [Header("NejiMasterAtomSource")]
    [SerializeField] private CriAtomSource cas;

    // Update is called once per frame
    void Update()
    {
        bool all = true;
        // With an empty nejis array, all stays true and the break happens on the first frame.
        for(int i = 0; i < nejis.Length; i++) { all = all && nejis[i].attacked; }
        if(all && !broken) 
        {
            broken = true;
            NejiMasterSE(17);
            for(int i = 0; i < parts.Length; i++)
            {
                if (!parts[i].GetComponent<Rigidbody>()) { parts[i].AddComponent<Rigidbody>(); }
                if (parts[i].GetComponent<MeshCollider>()) { parts[i].GetComponent<MeshCollider>().enabled = false; }
                // If all three random integers are 0, the normalized direction is zero and that
                // part gets no push.
                parts[i].GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-5, 5), Random.Range(-5, 5), Random.Range(-5, 5)).normalized * 500);
                parts[i].transform.DOScale(Vector3.zero, 3.0f);
                Destroy(parts[i].gameObject,3.0f);
            }
        }
    }
    public void NejiMasterSE(int cueNum)
    {
        // Unlike the other sound helpers here, this one has no null check, so this object must
        // carry a CriAtomSource.
        cas = GetComponent<CriAtomSource>();
        cas.cueSheet = "Enemy_SFX";
        cas.Play(cueNum);
    }
}
