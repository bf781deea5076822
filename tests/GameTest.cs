using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's host afresh in the menu and drives it with the example's commands.
/// </summary>
public abstract class GameTest
{
    private readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        Host.Start();
    }

    protected string Output
    {
        get { return output.ToString(); }
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Run(line);
        }
    }

    /// <summary>
    /// Into the level scene from the menu: the tutorial for 0, else level n.
    /// </summary>
    protected static void Play(int level)
    {
        Run("prefs Tutorial " + (level == 0 ? 1 : 0), "prefs UnlockedLevels " + Math.Max(level - 1, 0), "click MenuGUIManager.OnLoadLevelClicked " + Math.Max(level, 1), "wait 0.02");
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }
}
