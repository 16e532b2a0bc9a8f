/*
 * Keeps the player's minimap pin on the player each frame, turned like the body and offset by
 * point.
 */
using UnityEngine;

public class MiniMap_Manager : MonoBehaviour
{
    [SerializeField]
    private Vector3 point;

    [Header("tag付け用")]
    [SerializeField]
    private GameObject MATEL;

    [Header("MATELのBody")]
    [SerializeField]
    private GameObject PlayerObj;

    [Header("MATELのHeart")]
    [SerializeField]
    private GameObject PlayerHeart;

    [Header("Playerのピンのイメージ")]
    [SerializeField]
    private GameObject ImagePoint;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        ImagePoint.transform.rotation = PlayerObj.transform.rotation;

        // The tag is read every frame, so while MATEL is tagged GLASS, the pin follows the heart
        // object instead of the body.
        if (MATEL.CompareTag("GLASS"))
        {
            ImagePoint.transform.position = PlayerHeart.transform.position + point;
        }
        else
        {
            ImagePoint.transform.position = PlayerObj.transform.position + point;
        }
    }
}
