using UnityEngine;

/// <summary>
/// Plays the pickup particle for 1.25 s after the nut is destroyed.
/// </summary>
public class Nut_Particle_Manager : MonoBehaviour
{
    [Header("Nut本体")]
    [SerializeField]
    private GameObject Nut;

    [Header("Nutを獲得した際のパーティクル")]
    public GameObject NutGet;

    float time;

    // Start is called before the first frame update
    void Start()
    {
        NutGet.SetActive(false);
        // Placed while the nut still exists; its position is needed after it is gone.
        NutGet.transform.position = Nut.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed object compares equal to null here, which starts the timer.
        if (Nut == null)
        {
            time += Time.deltaTime;

            if (time < 1.25f)
            {
                NutGet.SetActive(true);
            }
            else
            {
                NutGet.SetActive(false);
            }
        }
    }
}
