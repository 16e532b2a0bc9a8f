using UnityEngine;

public class GetCollectItem : MonoBehaviour
{
    [SerializeField] private GameObject player;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Collected when an object with the player's name enters the trigger.
    /// </summary>
    void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.name == player.name)
		{
			Destroy(gameObject);
		}
	}

}
