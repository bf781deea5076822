/*
 * Fills a house ad UI element from a JSON document downloaded at Start. LoadJSON parses the
 * document into MyData and copies its fields. It then stops early in two cases: it hides the ad
 * when the ad is disabled and this is not an interstitial, and it destroys the ad when the
 * advertised id equals this app's identifier. Otherwise LoadImage downloads the icon, or the full
 * sprite for an interstitial, and puts it on the ad's Image. The click handlers open store pages
 * and record a rating in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GetJSON : MonoBehaviour
{
    public string url = "http://houseads.example/a1/data.json";
    public GameObject HouseAd;
    public GameObject HouseAdText;
    public GameObject FRatePanel;
    public GameObject CloseButton;
    /// <summary>
    /// When true, the server's enabled flag is ignored, the interstitial sprite is loaded and the
    /// close button is shown; when false, the icon and text are used.
    /// </summary>
    [SerializeField] private bool interstitial;
 
    private Texture image;
    private string json;
    private string isEnabled;
    private string appTitle;
    private string iconUrl;
    private string interstitialSpriteUrl;
    private string id;
    private string text;
    private string fRate;
    public int totalInterstitialPerc = 100;
    public int houseInterstitialPerc = 100;
    private string totalInterstitialPercString;
    private string houseInterstitialPercString;
    private RawImage Rimage;

    public string FRate
    {
        get
        {
            return fRate;
        }

        set
        {
            fRate = value;
        }
    }

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(LoadJSON());


    }

   /// <summary>
   /// Sets Rated to 10; the rate prompts in LevelCompleteTrigger and LevelManager appear only while
   /// Rated is 0.
   /// </summary>
   public void FRateClicked()
    {
        Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.identifier);
        PlayerPrefs.SetInt("Rated", 10);
        FRatePanel.SetActive(false);
    }

    public void HouseAdClicked()
    {
        // IsEnabled must be exactly the string "true", so "True" or a missing value counts as
        // disabled.
        if (isEnabled == "true" || interstitial == true)
        {
            Application.OpenURL("http://play.google.com/store/apps/details?id=" + id); 
        }
    }

    public void HouseAdCloseClicked()
    {
        HouseAd.SetActive(false);
    }
    IEnumerator LoadJSON()
    {
        yield return 0;

        //json get from server
        WWW jsonLink = new WWW(url);

        yield return jsonLink;

        json = jsonLink.text;

        //set json to class fields
        MyData Data = JsonUtility.FromJson<MyData>(json);

        
        isEnabled = Data.IsEnabled;
        appTitle = Data.AppTitle;
        iconUrl = Data.IconUrl;
        interstitialSpriteUrl = Data.InterstitialSpriteUrl;
        id = Data.Id;
        text = Data.Text;
        fRate = Data.FRate;
        totalInterstitialPercString = Data.TotalInterstitialPerc;
        houseInterstitialPercString = Data.HouseInterstitialPerc;

        // A failing parse leaves 0 in the field.
        int.TryParse(totalInterstitialPercString, out totalInterstitialPerc);
        int.TryParse(houseInterstitialPercString, out houseInterstitialPerc);

        if (isEnabled != "true" && interstitial == false)
        {
            HouseAd.SetActive(false);
            yield break;
        }

        // An ad whose id equals this app's identifier is removed outright rather than hidden.
        if (Application.identifier == id)
        {
            Destroy(HouseAd);
            yield break;
        }

        StartCoroutine(LoadImage());
    }

    IEnumerator LoadImage()
    {
        yield return 0;

        WWW imageLink;
        if (interstitial == false)
        {
            imageLink = new WWW(iconUrl);
        }
        else
        {
            imageLink = new WWW(interstitialSpriteUrl);
        }
        

        yield return imageLink;

        if (isEnabled == "true" || interstitial == true)
        {
            // LoadImageIntoTexture replaces this texture's contents and size with the downloaded
            // image.
            Texture2D texture = new Texture2D(1, 1);

            imageLink.LoadImageIntoTexture(texture);

            Image image = HouseAd.GetComponent<Image>();

            // The sprite covers the whole texture, with its pivot at the centre (0.5, 0.5).
            Sprite defaultSprite = Sprite.Create(
                texture,
                new Rect(0f, 0f, texture.width, texture.height),
                Vector2.one / 2
                );

            image.sprite = defaultSprite;
            // White leaves the sprite's colours unchanged, because Image multiplies them by this
            // colour.
            image.color = Color.white;

            if (interstitial == false)
            {
                HouseAdText.SetActive(true);
                HouseAdText.GetComponent<Text>().text = text;
            }
            else
            {
                CloseButton.SetActive(true);
            }

        }
        else
        {
            HouseAd.SetActive(false);
        }

    }

}
