/*
 * Builds the menu scene and the level scene in code: each builder makes named GameObjects with
 * Make, adds components and fills their serialized fields through Set, which writes by reflection
 * and so reaches private fields as well. Host.Start hands Menu and Level to Engine as scene
 * builders. Level builds ten level roots through Props, the tutorial and nine numbered levels, all
 * inactive, and gives them to LevelManager together with the player, the enemy and the UI. Game
 * scripts find several objects by name or tag, so the names here are part of what the game needs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The two scenes, built in code as the Unity editor would load them: named, tagged and layered
/// objects with the serialized fields set as in the Inspector. Panels and art are blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The house ads config: HOUSE_ADS_URL, else the shipped one that turns house ads off.
    /// </summary>
    public static string AdsUrl
    {
        get
        {
            // Falls back on a file URL for houseads.json beside the program, which the stub WWW
            // reads from disk because the URI is a file one.
            return Environment.GetEnvironmentVariable("HOUSE_ADS_URL") ?? new Uri(Path.Combine(AppContext.BaseDirectory, "houseads.json")).AbsoluteUri;
        }
    }

    public static void Menu()
    {
        Image main = Panel("Main Menu", true);
        Image shop = Panel("Shop Menu", false);
        Image settings = Panel("Settings Menu", false);
        foreach (Image menu in new[] { main, shop, settings })
        {
            menu.gameObject.AddComponent<MenuAnimator>();
        }
        Image levelMenu = Panel("Level Menu", false);
        // Range(2, 8) gives 2 to 9, so there are eight locks, "Lock 2" to "Lock 9", all children
        // of the level menu.
        GameObject[] locks = Enumerable.Range(2, 8).Select(n => Make("Lock " + n, levelMenu.transform)).ToArray();
        // Each name must match the field in MenuGUIManager exactly, case included
        // ("LoadingPanel"); the loading, not-enough-coins and quit panels start hidden.
        Make("MenuGUIManager").AddComponent<MenuGUIManager>()
            .Set("mainMenu", main).Set("shopMenu", shop).Set("settingsMenu", settings).Set("levelMenu", levelMenu)
            .Set("coin", Panel("Coin", true)).Set("lockedText", locks).Set("LoadingPanel", Make("Loading Panel", null, false))
            .Set("coinsText", Make("Coins Text").AddComponent<Text>())
            .Set("notEnoughCoinsPanel", Make("Not Enough Coins Panel", null, false)).Set("quitPanel", Make("Quit Panel", null, false));

        Image banner = Panel("House Ad", true);
        GetJSON houseAd = banner.gameObject.AddComponent<GetJSON>();
        houseAd.url = AdsUrl;
        houseAd.HouseAd = banner.gameObject;
        houseAd.HouseAdText = Make("House Ad Text", banner.transform, false);
        houseAd.HouseAdText.AddComponent<Text>();
        houseAd.FRatePanel = Make("Rate Panel");

        Make("Main Camera", null, true, new Vector3(0f, 1f, -10f)).AddComponent<MenuCamera>();
    }

    public static void Level()
    {
        // In the stub these names are new, so each takes the next user layer: on a run with no
        // other new names asked first, Player is 8, Enemy 9 and Waypoint 10.
        int playerLayer = LayerMask.NameToLayer("Player");
        int enemyLayer = LayerMask.NameToLayer("Enemy");

        Make("Music Manager").AddComponent<AudioSource>().clip = Clip("level music", 2f);
        GameObject sfx = Make("SFX Manager");
        sfx.AddComponent<AudioSource>();
        // SFXManager reads the AudioSource of its own object in Awake, so this object must carry
        // one.
        SFXManager sfxManager = sfx.AddComponent<SFXManager>();
        sfxManager.levelFailedClip = Clip("level failed jingle", 1.5f);
        sfxManager.levelCompleteClip = Clip("level complete jingle", 2f);
        Make("LevelData").AddComponent<LevelData>();

        Image interstitial = Panel("House Interstitial", false);
        GetJSON houseAd = interstitial.gameObject.AddComponent<GetJSON>().Set("interstitial", true);
        houseAd.url = AdsUrl;
        houseAd.HouseAd = interstitial.gameObject;
        houseAd.CloseButton = Make("Close Button", interstitial.transform, false);
        AdsManager ads = Make("AdsManager").AddComponent<AdsManager>().Set("houseInterstitialAd", interstitial.gameObject);
        ads.url = AdsUrl;

        Image fade = Panel("Fade Image", true);
        fade.color = Color.black;
        Image vignette = Panel("Vignette", true);
        Text levelText = Make("Level Text").AddComponent<Text>();
        Image pauseMenu = Panel("Pause Menu", false);
        Image gameOverMenu = Panel("Game Over Menu", false);
        Image levelCompleteMenu = Panel("Level Complete Menu", false);
        Image tutorialCompleteMenu = Panel("Tutorial Complete Menu", false);
        GameObject rateMenu = Make("Rate Menu", null, false);
        foreach (string control in new[] { "Button-Jump", "Button-Use", "Joystick-Walk-Region", "Look-TrackPad", "Pause Button" })
        {
            Make(control);
        }
        GameObject inventory = Make("Inventory");
        GameObject[] slots = { Panel("Slot 1", true, inventory.transform).gameObject, Panel("Slot 2", true, inventory.transform).gameObject };
        inventory.AddComponent<Inventory>().Set("slots", slots).Set("keys", new[] { Blank() });
        // Raycast.Start finds "Interactive Text" and "Inventory" by name and takes their Text and
        // Inventory components, so renaming either breaks it.
        Make("Interactive Text").AddComponent<Text>();

        GameObject player = Make("Player");
        // Host's walk and touch commands find the player by this tag, and walk also needs the
        // FirstPersonController added below.
        player.tag = "Player";
        player.layer = playerLayer;
        Box(player, new Vector3(1f, 2f, 1f), false);
        player.AddComponent<FirstPersonController>();
        // The camera sits 0.6 up, inside both player boxes (half heights 1 and 0.9), and the stub
        // ray cast skips a box the ray starts in, so Raycast's ray from here is not stopped by the
        // player's own colliders.
        GameObject playerCamera = Make("Player Camera", player.transform, true, new Vector3(0f, 0.6f, 0f));
        playerCamera.layer = playerLayer;
        playerCamera.AddComponent<Raycast>();
        GameObject body = Make("Player Body", player.transform);
        body.layer = playerLayer;
        Box(body, new Vector3(0.8f, 1.8f, 0.8f), false);
        body.AddComponent<Player>();

        GameObject waypoint = Make("Waypoint", null, true, new Vector3(8f, 1f, 4f));
        waypoint.layer = LayerMask.NameToLayer("Waypoint");
        GameObject enemy = Make("Enemy", null, true, new Vector3(8f, 1f, 0f));
        enemy.tag = "Enemy";
        enemy.layer = enemyLayer;
        // A turn of 270 degrees about y points the enemy's forward along -x, toward the level
        // roots at the origin.
        enemy.transform.eulerAngles = new Vector3(0f, 270f, 0f);
        Box(enemy, new Vector3(1f, 2f, 1f), false);
        GameObject eyes = Make("Enemy Eyes", enemy.transform, true, new Vector3(0f, 0.6f, 0f));
        eyes.layer = enemyLayer;
        enemy.AddComponent<Enemy>().Set("eyes", eyes).Set("chasingClip", Clip("chase music", 2f));
        enemy.AddComponent<ThirdPersonCharacter>();
        enemy.AddComponent<AICharacterControl>().target = waypoint.transform;
        enemy.AddComponent<NavMeshAgent>().speed = 0.5f;

        // Every level's exit gets the same three menus.
        Func<string, GameObject> props = name => Props(name, levelCompleteMenu, tutorialCompleteMenu, rateMenu);
        GameObject tutorial = props("Tutorial");
        Make("Tutorial Text", tutorial.transform).AddComponent<Text>().text = "Pick up the key, open the door, find the exit";
        // Range(1, 9) gives "Level 1" to "Level 9"; with the tutorial, LevelManager gets ten
        // roots.
        Make("LevelManager").AddComponent<LevelManager>()
            .Set("levels", Enumerable.Range(1, 9).Select(n => props("Level " + n)).ToArray()).Set("tutorial1", tutorial)
            .Set("player", player).Set("playerCamera", playerCamera).Set("enemy", enemy).Set("enemyEyes", eyes)
            .Set("rateMenu", rateMenu).Set("gameOverMenu", gameOverMenu).Set("vignette", vignette)
            .Set("sfxManager", sfxManager).Set("adsManager", ads).Set("fadeImage", fade);
        Make("LevelGUIManager").AddComponent<LevelGUIManager>()
            .Set("pauseMenu", pauseMenu).Set("fadeImage", fade).Set("levelText", levelText).Set("rateMenu", rateMenu);
    }

    /// <summary>
    /// A level, inactive: its spawn point, a wall the enemy can't see through, a key, the door it
    /// unlocks, the exit and the props.
    /// </summary>
    private static GameObject Props(string name, Image levelCompleteMenu, Image tutorialCompleteMenu, GameObject rateMenu)
    {
        // The root is inactive while its children are active, so nothing in a level counts as
        // active in the hierarchy until the root is switched on.
        Transform level = Make(name, null, false).transform;
        Make("Spawn Point", level, true, new Vector3(0f, 1f, 0f));
        Box(Make("Wall", level, true, new Vector3(6f, 1f, -1f)), new Vector3(0.3f, 3f, 1f), false);
        GameObject key = Make("Key", level, true, new Vector3(0f, 1f, 3f));
        Box(key, Vector3.one * 0.4f, false);
        key.AddComponent<Pickable>().ItemName = "Gold Key";
        GameObject door = Make("Door", level, true, new Vector3(0f, 1f, 6f));
        Box(door, new Vector3(2f, 2f, 0.2f), false);
        door.AddComponent<AudioSource>();
        // The door starts locked and lists this level's key; Raycast unlocks it only when the
        // ItemNumber of every listed key is owned.
        door.AddComponent<Doors>().Set("locked", true).Set("itemsToUnlock", new[] { key })
            .Set("unlockClip", Clip("door unlock", 1f)).Set("openClip", Clip("door open", 1f)).Set("closeClip", Clip("door close", 1f));
        GameObject exit = Make("Exit", level, true, new Vector3(0f, 1f, 10f));
        Box(exit, new Vector3(2f, 2f, 1f), true);
        exit.AddComponent<LevelCompleteTrigger>().Set("levelCompleteMenu", levelCompleteMenu).Set("tutorialCompleteMenu", tutorialCompleteMenu).Set("rateMenu", rateMenu);
        Make("Arrow", level, true, new Vector3(-3f, 2f, 6f)).AddComponent<Arrow>();
        Make("Blades", level, true, new Vector3(3f, 2f, 8f)).AddComponent<BladesRotation>();
        GameObject beep = Make("Beep", level, true, new Vector3(-3f, 1f, 3f));
        Box(beep, Vector3.one, true);
        beep.AddComponent<AudioSource>().clip = Clip("beep", 1f);
        beep.AddComponent<Beep>();
        Transform coins = Make("Coins", level).transform;
        // Three coins at local x 1, 2 and 3, all at height 0.5 and z 8, handed to the CoinSpawner.
        coins.gameObject.AddComponent<CoinSpawner>().Set("coins", Enumerable.Range(1, 3).Select(n => Make("Coin " + n, coins, true, new Vector3(n, 0.5f, 8f))).ToArray());
        return level.gameObject;
    }

    private static GameObject Make(string name, Transform parent = null, bool active = true, Vector3 position = default(Vector3))
    {
        GameObject gameObject = new GameObject(name);
        // With false the local values are kept, and the position is then set as a local one; a
        // null parent leaves a root object.
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = position;
        gameObject.SetActive(active);
        return gameObject;
    }

    private static Image Panel(string name, bool active, Transform parent = null)
    {
        return Make(name, parent, active).AddComponent<Image>();
    }

    private static void Box(GameObject gameObject, Vector3 size, bool trigger)
    {
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
    }

    private static AudioClip Clip(string name, float seconds)
    {
        // Mono at 44100 Hz, so 1.5 s gives 66150 samples, the cast dropping any fraction.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    private static Sprite Blank()
    {
        // The pivot is (0.5, 0.5), from Vector2.one / 2.
        return Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.one / 2);
    }

    /// <summary>
    /// Sets a serialized field, private or not, as the Inspector does.
    /// </summary>
    private static T Set<T>(this T component, string field, object value)
    {
        // T is the concrete component type, so chained calls keep it. Private fields of a base
        // class are not found; a name that finds nothing gives null and a NullReferenceException,
        // and a value of the wrong type makes SetValue throw.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }
}
