using UnityEngine;

/// <summary>
/// Records where the Player was when a direct hit reached this object, so enemies can head there.
/// </summary>
public class HipDropGroundA : MonoBehaviour
{
    LifeResource lifeResource;
    public Vector3 hipDropPosition;
    public GameObject Player;

    public bool hipDrop = false;
    // Start is called before the first frame update
    void Start()
    {
        lifeResource = GetComponent<LifeResource>();
    }

    // Update is called once per frame
    void Update()
    {
        // パーティクルが起動したタイミングの時
        if (lifeResource.responce)
        {
            // Flags are only cleared when direct is true. An indirect response stays set and is
            // checked again every frame.
            if (lifeResource.direct)
            {
                hipDropPosition = Player.transform.position;
                hipDrop = true;

                lifeResource.responce = false;
                lifeResource.direct = false;
            }
        }
    }
}
