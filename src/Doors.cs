/*
 * Holds one door's open and locked state and turns the door 90 degrees about y with iTween,
 * playing a clip from its AudioSource for each change. Interact toggles between OpenDoor and
 * CloseDoor based on the open flag. UnlockDoors only clears the locked flag and plays the unlock
 * clip; the locked flag and the item list are only stored and exposed here. Start must run before
 * any of these methods, because it caches the closed angle and the AudioSource.
 */
using UnityEngine;

public class Doors : MonoBehaviour
{
    private bool open;
    private float startYRotation;
    [SerializeField] private bool locked;
    [SerializeField] private GameObject[] itemsToUnlock;
    [SerializeField] private AudioClip unlockClip;
    [SerializeField] private AudioClip openClip;
    [SerializeField] private AudioClip closeClip;
    private AudioSource audioSource;

    public bool Open
    {
        get
        {
            return open;
        }
        set
        {
            open = value;
        }
    }

    public bool Locked
    {
        get
        {
            return locked;
        }
        set
        {
            locked = value;
        }
    }

    public GameObject[] ItemsToUnlock
    {
        get
        {
            return itemsToUnlock;
        }
        set
        {
            itemsToUnlock = value;
        }
    }

    // Use this for initialization
    void Start ()
    {
        // The closed angle comes from the placed rotation, so a door placed at y 30 opens to -60
        // and closes back to 30.
        startYRotation = gameObject.transform.rotation.eulerAngles.y;
        audioSource = gameObject.GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void UnlockDoors()
    {
        locked = false;
        audioSource.clip = unlockClip;
        audioSource.Play();
    }

    public void Interact()
    {
        // Depends on open matching the last rotation requested, so setting Open from outside
        // changes which way the next Interact turns.
        if (!open)
        {
            OpenDoor();
            audioSource.clip = openClip;
            audioSource.Play();
        }
        else
        {
            CloseDoor();
            audioSource.clip = closeClip;
            audioSource.Play();
        }
    }

    public void OpenDoor()
    {
        // open becomes true at once, while the 1-second tween is still running.
        iTween.RotateTo(gameObject, new Vector3(0, startYRotation - 90f, 0), 1.0f);
        open = true;

    }

    public void CloseDoor()
    {
        iTween.RotateTo(gameObject, new Vector3(0, startYRotation, 0), 1.0f);
        open = false;
    }

}
