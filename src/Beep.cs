/*
 * Plays this object's AudioSource when a collider tagged Player enters its trigger.
 */
using UnityEngine;

public class Beep : MonoBehaviour
{

	public void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
}
