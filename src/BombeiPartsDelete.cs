/*
 * Shrinks a burst part by 0.6 per second on every axis and destroys its whole root object once the
 * scale gets within 0.1 of zero.
 */
using UnityEngine;


/// <summary>
/// ボンベイの部品がポーン！して消えてくやつ
/// </summary>
public class BombeiPartsDelete : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        transform.localScale -= new Vector3(0.6f, 0.6f, 0.6f) * Time.deltaTime;
        if(Vector3.Distance(transform.localScale,Vector3.zero) < 0.1f){
            Destroy(transform.root.gameObject);
        }
    }
}
