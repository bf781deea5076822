using UnityEngine;

public class BladesRotation : MonoBehaviour
{

    [SerializeField] int speed = 5;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Turns speed degrees per second about the local Z axis, independent of frame rate.
        gameObject.transform.Rotate(new Vector3(0f, 0f, 5f), speed * Time.deltaTime);
    }
}
