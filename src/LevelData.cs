using UnityEngine;

/// <summary>
/// Per-scene settings; Enemy uses enemySpeed as its chase speed.
/// </summary>
public class LevelData : MonoBehaviour
{
    public float enemySpeed = 0.9f;

    // Use this for initialization
    void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
