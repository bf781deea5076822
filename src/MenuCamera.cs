using UnityEngine;

public class MenuCamera : MonoBehaviour
{
    public float delta = 1.5f;
    public float speed = 2.0f;

    private Vector3 startPos;
    
    // Use this for initialization
    void Start ()
    {
        startPos = transform.position;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Sways along x around the start position; delta 1.5 moves it between -1.5 and +1.5.
        Vector3 v = startPos;
        v.x += delta * Mathf.Sin(Time.time * speed);
        transform.position = v;
    }
}
