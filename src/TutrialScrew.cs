/*
 * Drives the tutorial screw sequence. Once the enemies are gone and the camera manager reports
 * ON_Screw, it raises the screw once, schedules the explanation, and counts down canPushTime.
 * After half a second, when the screw reports state 1 again, this object rises to upPos, reveals
 * the last chip and removes this component.
 */
using UnityEngine;
using DG.Tweening;

public class TutrialScrew : MonoBehaviour
{
    [SerializeField] private GameObject screw;
    private ScrewPush screwS;

    [SerializeField] private GameObject upPos;
    [SerializeField] private GameObject[] enemies = new GameObject[0];
    private bool enemyNull = true;

    [SerializeField] private TutrialLastTHchip tutrialLastTHchipS;
    [SerializeField] private UI_Explanation explanationS;
    public CameraPaform_Manager _cameraPerform_mag;
    bool once = true;
    float canPushTime = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        screwS = screw.GetComponent<ScrewPush>();
    }

    // Update is called once per frame
    void Update()
    {
        if (screwS.state == 1 && canPushTime < 0)
        {
            // Setting state to 0 stops this branch from starting the rise again on later frames
            // before the tween finishes.
            screwS.state = 0;
            transform.DOMoveY(upPos.transform.position.y, 0.8f).SetEase(Ease.Linear).OnComplete(() =>
            {
                tutrialLastTHchipS.AppearTH();
                Destroy(this);
            });
        }
        // With an empty enemies array, enemyNull keeps its initial true, so the sequence starts as
        // soon as ON_Screw is set.
        if (enemies.Length != 0)
        {
            enemyNull = true;
            foreach (GameObject enm in enemies)
            {
                if (enm != null)
                {
                    enemyNull = false;
                    break;
                }
            }
        }

        if (enemyNull && _cameraPerform_mag.ON_Screw)
        {
            if (_cameraPerform_mag.ON_ScrewPanel)
            {
                Invoke("DelayDisplay", 1f);
            }

            if (once) screwS.ScrewUp();

            once = false;
            canPushTime -= Time.deltaTime;
        }
    }

    private void DelayDisplay()
    {
        explanationS.DisplayExplanation();
    }
}
