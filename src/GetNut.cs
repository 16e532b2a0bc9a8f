/*
 * Collects a nut when the player, or its heart while that is active, comes within range, then
 * destroys the nut object.
 */
using UnityEngine;
using CriWare;

public class GetNut : MonoBehaviour
{
    [SerializeField] GameObject player;
    bool enter;
    [SerializeField] GameObject nutUI;
    NutUIAnimation nutUIanimS;

    [Header("MATELでNutを取得できる距離")]public float cont_getDis = 3.5f;

    GameObject heart;

    float getDistance;

    [SerializeField]
    GameObject nutParticle;

    CriAtomSource audio;

    // Start is called before the first frame update
    void Start()
    {
        nutParticle.SetActive(false);
        getDistance = 2.0f;

        heart = player.GetComponent<CharaCont_Manager>().Heart;

        nutUIanimS = nutUI.GetComponent<NutUIAnimation>();

        audio = player.GetComponent<CriAtomSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // The pick-up radius is 4 while the heart is active and cont_getDis otherwise, which
        // replaces the 2.0 set in Start. An inactive heart's distance becomes 10000, so then only
        // the player counts.
        getDistance = heart.activeSelf ? 4 : cont_getDis;

        float distance = heart.activeSelf ? Vector3.Distance(gameObject.transform.position, heart.transform.position) : 10000;
        float playerDis = Vector3.Distance(gameObject.transform.position, player.transform.position);

        float dis = Mathf.Min(distance, playerDis);

        if (dis < getDistance && !enter)
        {
            nutParticle.SetActive(true);
            // Unparented so the particle is not destroyed along with this object below.
            nutParticle.transform.parent = null;
            enter = true;

            // Passing false tells the nut UI this is a real pickup, so it fills the next icon and
            // advances its counter.
            nutUIanimS.GetnutUI(false);

            //オーディオ
            audio.cueSheet = "MATEL_SFX";
            audio = player.GetComponent<CriAtomSource>();
            audio.Play(1);

            Destroy(gameObject);
        }
        else if(dis >= getDistance)
        {
            enter = false;
        }
    }
}
