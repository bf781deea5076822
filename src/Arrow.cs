/*
 * Swings the object along world x or y around the position it had at Start, following a sine of
 * elapsed time, between that position minus delta and plus delta.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public float delta = 1.5f;
    public float speed = 2.0f;
    public bool horizontal = true;

    private Vector3 startPos;

    // Use this for initialization
    void Start ()
    {
        startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(horizontal)
        {
            Vector3 v = startPos;
            // With delta 1.5 and speed 2, one full swing takes pi seconds, about 3.14.
            v.x += delta * Mathf.Sin(Time.time * speed);
            transform.position = v;
        }
        else
        {
            Vector3 v = startPos;
            v.y += delta * Mathf.Sin(Time.time * speed);
            transform.position = v;
        }
	}
}
