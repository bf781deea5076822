/*
 * Holds only the two percentage strings that AdsManager reads.
 */
using UnityEngine;
using System;

[Serializable]
public class MyData1
{
    public string TotalInterstitialPerc;
    public string HouseInterstitialPerc;

}
