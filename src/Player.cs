/*
 * When the player's trigger touches an Enemy-tagged collider whose Enemy reports chasing, visible
 * and no obstacles, it tells LevelManager the player was caught and destroys the player object.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            if (other.GetComponent<Enemy>().Chasing == true && other.GetComponent<Enemy>().CanBeSeen == true && other.GetComponent<Enemy>().Obstacles == false)
            {
                GameObject.Find("LevelManager").GetComponent<LevelManager>().GotCaught();
                print("GOT CAUGHT");
                Destroy(this.gameObject);
            }
        }
    }
}
