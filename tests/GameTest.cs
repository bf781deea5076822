using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's host afresh in the menu and drives it with the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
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
        Run("prefs Tutorial " + (level == 0 ? 1 : 0), "prefs UnlockedLevels " + Math.Max(level - 1, 0), "click MenuGUIManager.OnLoadLevelClicked " + Math.Max(level, 1), "wait 0.05");
    }

    /// <summary>
    /// A fresh start whose house ads config and image, for the rest of the test, are files in a new
    /// temporary folder.
    /// </summary>
    protected static void StartWithAds(string isEnabled, int totalPerc, int housePerc)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string image = new Uri(Path.Combine(folder, "ad.png")).AbsoluteUri;
        File.WriteAllBytes(Path.Combine(folder, "ad.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg=="));
        File.WriteAllText(Path.Combine(folder, "ads.json"), "{\"IsEnabled\":\"" + isEnabled + "\",\"IconUrl\":\"" + image + "\",\"InterstitialSpriteUrl\":\"" + image
            + "\",\"Id\":\"com.example.other\",\"Text\":\"Play Other\",\"TotalInterstitialPerc\":\"" + totalPerc + "\",\"HouseInterstitialPerc\":\"" + housePerc + "\"}");
        Environment.SetEnvironmentVariable("HOUSE_ADS_URL", new Uri(Path.Combine(folder, "ads.json")).AbsoluteUri);
        Host.Start();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("HOUSE_ADS_URL", null);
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
