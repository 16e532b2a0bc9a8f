using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns explosion particles at random points around this object while explosion stays true; other
/// scripts switch it on and off.
/// </summary>
public class BossExplode : MonoBehaviour
{
    [SerializeField]
    private GameObject ExplodeParticle;
    [SerializeField]
    private GameObject ExplodeParticle_L;
    [SerializeField]
    private Vector3 boundSize;
    [SerializeField]
    private Vector3 boundPos;
    public bool explosion;
    bool spawning;
    public bool last;
    public Vector2 wait;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(explosion && !spawning)
        {
            spawning = true;
            StartCoroutine(effectDasu());
        }
    }

    public IEnumerator effectDasu()
    {
        while(explosion)
        {
            // Offset is drawn per axis from -boundSize to +boundSize, so it stays inside a box
            // twice boundSize wide.
            Vector3 pos = new Vector3(Random.Range(-boundSize.x,boundSize.x),Random.Range(-boundSize.y,boundSize.y),Random.Range(-boundSize.z,boundSize.z));
            GameObject particle;
            if(last)
            {
                particle = Instantiate(ExplodeParticle_L,this.transform.position + pos,Quaternion.identity);
            }
            else
            {
                particle = Instantiate(ExplodeParticle,this.transform.position + pos,Quaternion.identity);
            }

            // Each particle object is destroyed three seconds after it spawns.
            Destroy(particle,3f);
            // wait.x and wait.y are the min and max delay in seconds; wait (0,1) gives a gap of 0
            // to 1 second.
            yield return new WaitForSeconds(Random.Range(wait.x,wait.y));
            // spawning is reset only on this path, so Update can start the loop again once
            // explosion goes true.
            if(!explosion)
            {
                spawning = false;
                break;
            }
        }
    }
}
