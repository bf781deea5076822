/*
 * Mirrors the owned item list into a fixed row of UI slots, showing one sprite from keys per item
 * and hiding the unused slots. Callers that change OwnedItems must call UpdateInventory for the
 * slots to follow.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    [SerializeField] private GameObject[] slots;

    [SerializeField] private Sprite[] keys;

    private List<int> ownedItems = new List<int>();
    private int itemsCount;

    public List<int> OwnedItems
    {
        get
        {
            return ownedItems;
        }

        set
        {
            ownedItems = value;
        }
    }

    // Use this for initialization
    void Start ()
    {
        UpdateInventory();
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void UpdateInventory()
    {
        itemsCount = ownedItems.Count;
        
        // With items [2, 0] and 4 slots, slot 0 shows keys[2], slot 1 shows keys[0], and slots 2
        // and 3 are hidden; items beyond the slot count are not shown.
        for (int i = 0; i < slots.Length; i++)
        {
            if (i >= itemsCount)
            {
                slots[i].SetActive(false);
            }
            else
            {
                slots[i].SetActive(true);
                slots[i].GetComponent<Image>().sprite = keys[ownedItems[i]];
            }
        }
    }
}
