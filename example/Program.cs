/*
 * Reads commands from standard input, one per line, and turns each into an action on the running
 * game: calling a public method of an active script, stepping frames, moving or turning the
 * player, sending trigger messages between the player and an object, setting a saved int, or
 * printing the state. Start must run before any command, since it fixes the culture and hands the
 * three scene builders to Engine. A command with a missing word, a number that does not parse or a
 * null object prints "can't do", and reading goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The console host: plays Unity's part for the game's scripts and turns typed commands into the
/// player's taps and steps.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Start();
        string line;
        // Quit is checked before each read, so no line is read after the game asks to quit; end of
        // input also ends the loop.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// A fresh game in the menu; scenes in build order: menu, an empty one, the level.
    /// </summary>
    public static void Start()
    {
        // The invariant culture makes "1.5" parse alike on every machine, both in the float.Parse
        // calls here and in Click's conversions through Convert.ChangeType.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Start(("Menu", Scenes.Menu), ("Empty", () => { }), ("Level", Scenes.Level));
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "click":
                    // "click Raycast.OnUseClicked" gives type "Raycast" and method "OnUseClicked";
                    // any later words are the method's arguments, and a name without a dot throws
                    // IndexOutOfRangeException.
                    Click(words[1].Split('.')[0], words[1].Split('.')[1], words.Skip(2).ToArray());
                    break;
                case "wait":
                    // "wait 0.5" runs 30 steps of 1/60 s; zero or a negative time runs none, and a
                    // quit stops the wait early.
                    for (int frame = (int)Math.Round(float.Parse(words[1]) * 60f); frame > 0 && !Engine.QuitRequested; frame--)
                    {
                        Engine.Frame(1f / 60f);
                    }
                    break;
                case "walk":
                    GameObject player = GameObject.FindGameObjectWithTag("Player");
                    if (player != null && player.GetComponent<FirstPersonController>() != null)
                    {
                        player.transform.position = Point(words);
                    }
                    else
                    {
                        Console.WriteLine("the player can't walk now");
                    }
                    break;
                case "look":
                    GameObject.Find("Player Camera").transform.LookAt(Point(words));
                    break;
                case "touch":
                    Touch(string.Join(" ", words.Skip(1)));
                    break;
                case "prefs":
                    PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                    break;
                case "state":
                    State();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            Console.WriteLine("can't do: " + line);
        }
    }

    /// <summary>
    /// A button press: the public method on the active script of that type.
    /// </summary>
    private static void Click(string type, string method, string[] args)
    {
        // The first active object, in Engine.AllObjects order, that has a script whose class name
        // matches wins; the name is matched without a namespace.
        MonoBehaviour script = Engine.AllObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == type);
        // GetMethods lists public methods only; the one picked has the command's name and as many
        // parameters as words were given.
        MethodInfo info = script?.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
        if (info == null)
        {
            Console.WriteLine("no active " + type + "." + method);
            return;
        }
        Engine.Send(script.gameObject, method, info.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray());
    }

    /// <summary>
    /// The player meets an object: each side's scripts hear of the other's colliders.
    /// </summary>
    private static void Touch(string name)
    {
        GameObject target = GameObject.Find(name);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (target == null || player == null)
        {
            Console.WriteLine("nothing to touch: " + name);
            return;
        }
        // Every active object whose root is the player counts, so in the level both the Player box
        // and the Player Body box take part.
        Collider[] playerColliders = Engine.AllObjects.Where(o => o.activeInHierarchy && o.transform.root == player.transform).SelectMany(o => o.GetComponents<Collider>()).ToArray();
        // The target hears of each player collider even when none is a trigger; the player side
        // hears back only if the target has a collider.
        foreach (Collider collider in playerColliders)
        {
            Engine.Send(target, "OnTriggerEnter", collider);
        }
        Collider targetCollider = target.GetComponent<Collider>();
        foreach (Collider collider in targetCollider == null ? new Collider[0] : playerColliders)
        {
            Engine.Send(collider.gameObject, "OnTriggerEnter", targetCollider);
        }
    }

    private static void State()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine("scene " + scene.buildIndex + " " + scene.name + ", timeScale " + Time.timeScale + ", volume " + AudioListener.volume);
        Console.WriteLine("prefs " + string.Join(" ", PlayerPrefs.All.Select(p => p.Key + "=" + p.Value)));
        foreach (GameObject o in Engine.AllObjects.Where(o => o.activeInHierarchy))
        {
            string line = "  " + o.name;
            if (o.transform.position.sqrMagnitude > 0f)
            {
                line += " at " + o.transform.position;
            }
            if (o.transform.eulerAngles.sqrMagnitude > 0f)
            {
                line += " turned " + o.transform.eulerAngles;
            }
            Text text = o.GetComponent<Text>();
            if (text != null)
            {
                line += " \"" + text.text + "\"";
            }
            Console.WriteLine(line);
        }
    }

    private static Vector3 Point(string[] words)
    {
        return new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
    }
}
