/*
 * Drives an enemy between patrolling and chasing the object tagged Player. Each frame, Update
 * tests whether the player is inside a vision cone. It also raycasts from the eyes to see whether
 * anything except the player, enemies and waypoints blocks the view. A chase starts when the
 * player is seen, unblocked and under 30 units away. During a chase the AI target becomes the
 * player and the music switches to chasingClip. After 9 seconds of chase time, whether or not the
 * player is still in view, the old target, the default music and a speed of 0.5 return. Awake must
 * compute the cone limits before Update uses them.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.AI;

public class Enemy : MonoBehaviour
{
    [SerializeField]private GameObject eyes;

    [SerializeField]private float sightDistance = 5.0f;
    [SerializeField] private float sightAngle = 60.0f;
    /// <summary>
    /// Cached in Awake so Update compares squared lengths without taking a square root.
    /// </summary>
    private float sightDistanceSQ;
    private float sightAngleHalf;

    private bool canBeSeen;

    private LayerMask layerMask;
    private bool obstacles = true;

    private GameObject player;
    private float distance;

    /// <summary>
    /// The AI target held before the chase, restored when the chase ends.
    /// </summary>
    private Transform lastWaypoint;
    private bool chasing;

    /// <summary>
    /// Seconds of scaled game time spent chasing; it is reset to 0 when the chase ends at 9.
    /// </summary>
    private float timer;

    /// <summary>
    /// Counts frames spent chasing; the set-up block runs only on the frame this equals 1, so the
    /// target, speed and music switch once per chase.
    /// </summary>
    private int once;

    private ThirdPersonCharacter thirdPersonCharacter;
    private AICharacterControl aICharacterControl;
    private NavMeshAgent navMeshAgent;

    private AudioSource mainMusic;
    private AudioClip defaultClip;
    [SerializeField]private AudioClip chasingClip;
    private float defaultVolume = 1.0f;

    [SerializeField]private LevelData levelData;

    public bool CanBeSeen
    {
        get
        {
            return canBeSeen;
        }
    }

    public bool Obstacles
    {
        get
        {
            return obstacles;
        }
    }

    public bool Chasing
    {
        get
        {
            return chasing;
        }

        set
        {
            chasing = value;
        }
    }

    // Use this for initialization
    void Start () {
        // Start needs a Player-tagged object, a Music Manager object with an AudioSource and a
        // LevelData object in the scene; later code dereferences all of them.
        player = GameObject.FindGameObjectWithTag("Player");

        // Every layer except Player, Enemy and Waypoint, so the ray reports only geometry that
        // blocks the view.
        layerMask = ~((1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("Waypoint")));

        thirdPersonCharacter = gameObject.GetComponent<ThirdPersonCharacter>();

        aICharacterControl = gameObject.GetComponent<AICharacterControl>();
        navMeshAgent = gameObject.GetComponent<NavMeshAgent>();

        mainMusic = GameObject.Find("Music Manager").GetComponent<AudioSource>();
        defaultClip = mainMusic.clip;
        defaultVolume = mainMusic.volume;

        levelData = GameObject.Find("LevelData").GetComponent<LevelData>();
    }

    void Awake ()
    {
        sightDistanceSQ = sightDistance * sightDistance;
        // Example: a sightAngle of 60 gives 30 degrees, measured from forward.
        sightAngleHalf = sightAngle * 0.5f;

        
	}
	
	// Update is called once per frame
	void Update ()
    {  
        Vector3 directionToPlayer = player.transform.position - transform.position;

        // Squared distances are compared, so the default of 5 sees the player up to 5 units away.
        if (directionToPlayer.sqrMagnitude < sightDistanceSQ && Vector3.Angle(directionToPlayer, transform.forward) < sightAngleHalf)
        {
            canBeSeen = true;
        }
        else
        {
            canBeSeen = false;
        }
   
        RaycastHit hit; //variable for checking hitting objects
        Vector3 startPosition = eyes.transform.position; //eyes position
        Vector3 collisionPosition = player.transform.position; //players position
        Vector3 direction = collisionPosition - startPosition; //direction from eyes to player
        // Measured from the enemy's origin, not the eyes, and used both as the ray length and for
        // the 30-unit chase limit.
        distance = Vector3.Distance(gameObject.transform.position, player.transform.position); //distance enemy and player


        // A hit means something other than the player lies between the eyes and the player within
        // that length.
        if (Physics.Raycast(startPosition, direction, out hit, distance, layerMask))
        {
            Debug.DrawRay(startPosition, directionToPlayer * hit.distance, Color.yellow);
            obstacles = true;
        }
        else
        {
            obstacles = false;
        }

        // Only starts a chase; losing sight does not end it, the timer does.
        if (canBeSeen && obstacles == false && distance < 30)
        {
            chasing = true;
        }

        if (chasing)
        {
            timer += Time.deltaTime;
            once++;
        }

        if (once == 1)
        {
            // Runs once per chase, so lastWaypoint keeps the patrol target rather than the player.
            lastWaypoint = aICharacterControl.target;
            aICharacterControl.SetTarget(player.transform);
            navMeshAgent.speed = levelData.enemySpeed;
            mainMusic.clip = chasingClip;
            mainMusic.volume = 1.0f;
            mainMusic.Play();
        }

        // At 60 frames per second this ends the chase after about 540 frames; resetting once to 0
        // lets the next sighting repeat the set-up.
        if (timer >= 9)
        {
            chasing = false;
            mainMusic.clip = defaultClip;
            mainMusic.volume = defaultVolume;
            mainMusic.Play();
            aICharacterControl.SetTarget(lastWaypoint);
            navMeshAgent.speed = 0.5f;
            timer = 0;
            once = 0;
        }

    }

 
}
