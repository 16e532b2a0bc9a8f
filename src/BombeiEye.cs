/*
 * Moves the eye 0.0025 units toward the player's XY direction from the parent, with a small fixed
 * depth, so the pupil appears to follow the player every frame.
 */
using UnityEngine;
/// <summary>
/// ボンベイの目玉
/// </summary>
public class BombeiEye : MonoBehaviour
{
    public GameObject parent;
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var pPos = (Vector2)player.transform.position - (Vector2)parent.transform.position;
        var move = pPos.normalized * 0.0025f;
        transform.localPosition = new Vector3(move.x,move.y,0.0005f);
        
    }
}
