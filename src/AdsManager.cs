/*
 * Decides, each time an interstitial is requested, whether to show one and which kind.
 * ShowInterstitial starts a coroutine that downloads a JSON document from url and parses two
 * percentage strings from it into the public int fields. It then rolls two random numbers. The
 * first roll decides whether any ad is shown, and the second picks the in-scene house ad object
 * over a Unity Ads interstitial. Both percentage fields are overwritten on every call before they
 * are tested.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public int totalInterstitialPerc = 100;
    public int houseInterstitialPerc = 100;
    public string url = "http://houseads.example/a1/data.json";

    private string totalInterstitialPercString;
    private string houseInterstitialPercString;
    private string json;


    [SerializeField]private GameObject houseInterstitialAd;

    // Use this for initialization
    void Start ()
    {
    }

    IEnumerator LoadJSON()
    {
        // Waits one frame before the request starts.
        yield return 0;

        //json get from server
        WWW jsonLink = new WWW(url);

        yield return jsonLink;

        json = jsonLink.text;

        //set json to class fields
        MyData1 Data = JsonUtility.FromJson<MyData1>(json);

        totalInterstitialPercString = Data.TotalInterstitialPerc;
        houseInterstitialPercString = Data.HouseInterstitialPerc;

        // If a string is missing or not a number, TryParse writes 0 and the matching test below
        // then fails on every roll; "30" passes on 30 of the 100 possible rolls.
        int.TryParse(totalInterstitialPercString, out totalInterstitialPerc);
        int.TryParse(houseInterstitialPercString, out houseInterstitialPerc);

        print("total percent: " + totalInterstitialPerc + ". house percent: " + houseInterstitialPerc);

        int randomTotal = UnityEngine.Random.Range(0, 100);
        int randomHouse = UnityEngine.Random.Range(0, 100);

        print("radomTotal: " + randomTotal + " .randomHouse " + randomHouse);

        // Rolls are 0 to 99 and the test is exclusive, so a percentage p passes on p of the 100
        // rolls: 100 always, 0 never.
        if (randomTotal < totalInterstitialPerc)
        {
            // Reached only when the total roll passed; with a house value of 70, a roll of 70
            // falls through to Unity Ads and a roll of 69 shows the house ad.
            if(houseInterstitialPerc > randomHouse)
            {
                houseInterstitialAd.SetActive(true);
                print("House Ad");
            }
            else
            {
                Advertisement.Show();
                print("Unity Ad");
           }
        }
    }

    /// <summary>
    /// Each call starts a fresh download and fresh rolls, so two calls in a row can show two ads.
    /// </summary>
    public void ShowInterstitial()
    {
        StartCoroutine(LoadJSON());

    }
}
