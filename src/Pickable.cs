/*
 * Holds an inspector-set number and name for a pickable object, exposed through read-write
 * properties; Start and Update do nothing.
 */
using UnityEngine;

public class Pickable : MonoBehaviour 
{
    [SerializeField]
    private int itemNumber;
    [SerializeField]
    private string itemName = "Item Name";

    public string ItemName
    {
        get
        {
            return itemName;
        }

        set
        {
            itemName = value;
        }
    }

    public int ItemNumber
    {
        get
        {
            return itemNumber;
        }

        set
        {
            itemNumber = value;
        }
    }

    void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
}
