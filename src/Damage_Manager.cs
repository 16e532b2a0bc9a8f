/*
 * Turns damage requests into hits limited by a cooldown: other code sets OnDamage, and Update lets
 * a hit through only once time has reached CoolTime, charges the player's HP, and raises
 * DamageCheck for one frame so the collision handler knocks the player back.
 */
using UnityEngine;

public class Damage_Manager : MonoBehaviour
{
    [Header("攻撃が当たるクールタイム")]
    [SerializeField]
    private float CoolTime;
    public float time;

    public bool OnDamage;
    public bool DamageCheck;

    public PlayerMove _playerMove;

    [Header("PauseUI入れ場")]
    public PauseUI _pauseUI;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (OnDamage)
        {
            OnDamage = false;
            if (time >= CoolTime)
            {
                time = 0;
                DamageCheck = true;
                _pauseUI.GetComponent<PlayerHP_Manager>().Damage_HP();
            }
            else
            {
                // A request during the cooldown is dropped, and time does not advance on that
                // frame.
                return;
            }
        }
        else
        {
            time += Time.deltaTime;
            DamageCheck = false;
        }
    }
    public void OnCollisionStay(Collision collision)
    {
        if (DamageCheck)
        {
            _playerMove.dir.x = 0;
            _playerMove.dir.y = 0;
            _playerMove.dir.z = 0;
            _playerMove.Debug_KnockBack(collision.transform.position, 10f, 1f);
        }
    }
}
