using UnityEngine;

/// <summary>
/// Defines no behaviour; Start and Update are empty.
/// </summary>
public class MenuGrass : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}
}
