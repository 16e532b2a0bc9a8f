/*
 * Spins and sprays water until hit, then drops to closePosY, waits closeTime and rises again
 * before the water returns.
 */
using UnityEngine;

using DG.Tweening;

public class Sprinkler : MonoBehaviour
{
    LifeResource lifeS;
    [SerializeField] private float openPosY;
    [SerializeField] private float closePosY;
    [SerializeField] private GameObject water;
    [SerializeField] private GameObject middleObj;
    [SerializeField] private float rotSpeed;
    [SerializeField] private float closeTime;
    bool isOpen = true;

    // Start is called before the first frame update
    void Start()
    {
        lifeS = GetComponent<LifeResource>();
    }

    // Update is called once per frame
    void Update()
    {
        // The direct flag is consumed here. Hits that land while the sprinkler is closed are
        // discarded, because Open clears the flag again before reopening.
        if (lifeS.direct && isOpen)
        {
            lifeS.direct = false;
            isOpen = false;

            CancelInvoke("Water");

            water.SetActive(false);

            // Timeline after a hit: a 0.2 s drop, the closeTime wait, a 0.5 s rise, then the water
            // returns 1 s later.
            transform.DOMoveY(closePosY, 0.2f).OnComplete(() =>
            {
                Invoke("Open", closeTime);
            });
        }

        if (isOpen)
        {
            // rotSpeed is in degrees per second about the y axis, scaled by frame time; the middle
            // object only spins while the sprinkler is open.
            middleObj.transform.eulerAngles += new Vector3(0.0f,rotSpeed * Time.deltaTime, 0.0f);
        }
    }

    void Open()
    {
        transform.DOMoveY(openPosY, 0.5f).OnComplete(() =>
        {
            lifeS.direct = false;
            isOpen = true;
            Invoke("Water", 1.0f);
        });
    }

    void Water()
    {
        water.SetActive(true);
    }
}
