/*
 * Tracks an enemy's HP, shows it as hearts, and destroys the enemy when it runs out. E_Damage_Cont
 * takes one point and locks out further damage until Unlock is called, setting flags that other
 * code can read; Update recolors the hearts from the current HP each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHP_Manager : MonoBehaviour
{
    public static EnemyHP_Manager instance;

    [Header("EnemyのHP")]
    public int Enemy_HP;
    [Header("HPのImage")]
    [SerializeField]
    private Image[] Enemy_Hearts;

    public bool OnDamage;
    //image関係
    public bool isdirect;
    public bool responce;
    private bool locked;
    private float alpha;

    // Start is called before the first frame update
    void Start()
    {
        alpha = Mathf.Abs(Mathf.Sin(Time.deltaTime * 10));
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < Enemy_Hearts.Length; i++)
        {
            // The first Enemy_HP hearts are red and the rest black, e.g. HP 2 with three hearts
            // gives red, red, black.
            if (i < Enemy_HP)
            {
                Enemy_Hearts[i].color = Color.red;
            }
            else
            {
                Enemy_Hearts[i].color = Color.black;
            }
        }
        if (Enemy_HP < 1)
        {
            Destroy(gameObject);
        }
        gameObject.GetComponent<Renderer>().material.color = Color.white;
    }
    public void E_Damage_Cont(bool Direct)
    {
        if (!locked)
        {
            locked = true;
            responce = true;
            isdirect = Direct;
            Enemy_HP--;
        }
    }
    public void Unlock()
    {
        locked = false;
    }
}
