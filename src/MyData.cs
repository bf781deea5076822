/*
 * Receives the house ad JSON through JsonUtility, which matches keys to these field names; every
 * value arrives as a string.
 */
using UnityEngine;
using System;

[Serializable]
public class MyData
{
    public string IsEnabled;
    public string AppTitle;
    public string IconUrl;
    public string InterstitialSpriteUrl;
    public string Id;
    public string Text;
    public string FRate;
    public string TotalInterstitialPerc;
    public string HouseInterstitialPerc;

}
