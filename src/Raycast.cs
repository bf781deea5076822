using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// On the player's camera: names what lies in reach along its forward, and on the Use button picks
/// up a key into the inventory, unlocks a door whose keys are owned, or swings an unlocked door.
/// </summary>
public class Raycast : MonoBehaviour
{
    [SerializeField] private float reach = 2.5f;
    private Text interactiveText;
    private Inventory inventory;

    void Start ()
    {
        interactiveText = GameObject.Find("Interactive Text").GetComponent<Text>();
        inventory = GameObject.Find("Inventory").GetComponent<Inventory>();
    }

    // Update is called once per frame
    void Update ()
    {
        GameObject target = Target();
        interactiveText.text = "";
        if (target == null)
        {
            return;
        }

        Pickable pickable = target.GetComponent<Pickable>();
        Doors doors = target.GetComponent<Doors>();
        if (pickable != null)
        {
            interactiveText.text = pickable.ItemName;
        }
        else if (doors != null)
        {
            interactiveText.text = doors.Locked ? "Locked" : doors.Open ? "Close" : "Open";
        }
    }

    public void OnUseClicked()
    {
        GameObject target = Target();
        if (target == null)
        {
            return;
        }

        Pickable pickable = target.GetComponent<Pickable>();
        Doors doors = target.GetComponent<Doors>();
        if (pickable != null)
        {
            inventory.OwnedItems.Add(pickable.ItemNumber);
            inventory.UpdateInventory();
            target.SetActive(false);
        }
        else if (doors != null && doors.Locked)
        {
            // Every key of the door must be owned; a door stays locked until then.
            if (doors.ItemsToUnlock.All(item => inventory.OwnedItems.Contains(item.GetComponent<Pickable>().ItemNumber)))
            {
                doors.UnlockDoors();
            }
        }
        else if (doors != null)
        {
            doors.Interact();
        }
    }

    /// <summary>
    /// The object whose collider the camera's ray hits first within reach, or null.
    /// </summary>
    private GameObject Target()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, reach))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
}
