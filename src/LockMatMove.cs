using UnityEngine;

using DG.Tweening;

public class LockMatMove : MonoBehaviour
{
    [SerializeField] float tileValue = 13.0f;
    [SerializeField] float scrollSpeed = 30.0f;

    Renderer renderer;

    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<Renderer>();
        // Tiling scales with the world z length, so longer mats repeat the texture more instead of
        // stretching it.
        renderer.material.mainTextureScale = new Vector2(1, tileValue * transform.lossyScale.z);

        // Incremental loops keep adding the same offset each cycle, so the scroll never jumps
        // back.
        renderer.material.DOOffset(new Vector2(0, -renderer.material.mainTextureScale.y * scrollSpeed), 100).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
