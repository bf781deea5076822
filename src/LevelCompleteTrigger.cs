/*
 * Ends a level or the tutorial when the Player-tagged collider enters this trigger. OnTriggerEnter
 * removes the player's movement controller, hides the on-screen controls found by name and shows
 * the matching completion menu. LevelCompleted then plays the completion sound and waits for its
 * length. After that it freezes time and audio, fades the screen and asks AdsManager for an
 * interstitial. On an even-numbered level, the rate menu appears if the player has never rated.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.UI;

public class LevelCompleteTrigger : MonoBehaviour
{
    
    [SerializeField] private Image levelCompleteMenu;
    [SerializeField] private Image tutorialCompleteMenu;
    [SerializeField] private GameObject rateMenu;
    /// <summary>
    /// These three are looked up by object name on entry and must be set before LevelCompleted
    /// runs.
    /// </summary>
    private SFXManager sfxManager;
    private AdsManager adsManager;
    private Image fadeImage;

    void Update ()
    {
      
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            adsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
            fadeImage = GameObject.Find("Fade Image").GetComponent<Image>();

            // The Tutorial key defaults to 1, so on a fresh install the first completion is
            // treated as the tutorial.
            if (PlayerPrefs.GetInt("Tutorial", 1) != 1)
            {
                Destroy(other.GetComponent<FirstPersonController>());
                GameObject.Find("Button-Jump").SetActive(false);
                GameObject.Find("Button-Use").SetActive(false);
                GameObject.Find("Joystick-Walk-Region").SetActive(false);
                GameObject.Find("Pause Button").SetActive(false);
                GameObject.Find("Inventory").SetActive(false);

                levelCompleteMenu.gameObject.SetActive(true);

                sfxManager = GameObject.Find("SFX Manager").GetComponent<SFXManager>();
                // With CurrentLevel 3 and UnlockedLevels 2, 4 > 2, so UnlockedLevels becomes 3,
                // the current level; LevelGUIManager's continue handler raises it further.
                if(PlayerPrefs.GetInt("CurrentLevel", 1) + 1 > PlayerPrefs.GetInt("UnlockedLevels", 1))
                {
                    PlayerPrefs.SetInt("UnlockedLevels", PlayerPrefs.GetInt("CurrentLevel"));
                }         
                StartCoroutine(LevelCompleted(sfxManager.levelCompleteClip.length));
                
            }
            else
            {
                Destroy(other.GetComponent<FirstPersonController>());
                GameObject.Find("Button-Jump").SetActive(false);
                GameObject.Find("Button-Use").SetActive(false);
                GameObject.Find("Joystick-Walk-Region").SetActive(false);
                GameObject.Find("Pause Button").SetActive(false);
                GameObject.Find("Inventory").SetActive(false);
                GameObject.Find("Tutorial Text").SetActive(false);

                tutorialCompleteMenu.gameObject.SetActive(true);

                sfxManager = GameObject.Find("SFX Manager").GetComponent<SFXManager>();
                StartCoroutine(LevelCompleted(sfxManager.levelCompleteClip.length));
            }
        }
    }

    IEnumerator LevelCompleted(float length)
    {
        sfxManager.LevelComplete();
        // WaitForSeconds runs on scaled time, so this wait finishes before timeScale is set to 0
        // below.
        yield return new WaitForSeconds(length);
        Time.timeScale = 0.0f;
        AudioListener.volume = 0.0f;
        // The last argument makes the fade ignore timeScale, so it still runs while time is
        // frozen.
        fadeImage.CrossFadeAlpha(1f, 1.0f, true);

        adsManager.ShowInterstitial();

        int currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        int rated = PlayerPrefs.GetInt("Rated", 0);

        // Checks 0, 2, 4, 6 and 8 only, so level 9 never shows the prompt here.
        for (int i = 0; i <= 9; i += 2)
        {
            if(currentLevel == i && rated == 0)
            {
                rateMenu.SetActive(true);
            }
        }
    }
}
