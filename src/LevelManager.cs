/*
 * Sets up a level scene and handles the two ways it ends. Awake activates either the tutorial or
 * the level for CurrentLevel and moves the player to that object's Spawn Point child. Update turns
 * the camera toward the enemy's eyes after GotCaught and pulses the vignette's alpha while the
 * enemy chases. GotCaught slows time and starts GameOver, which shows the game over menu after the
 * failure sound; GameOver() starts GameOverHit for a near-instant stop. Both coroutines then
 * freeze time and audio and may show the rate prompt.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    [SerializeField] private GameObject[] levels;
    [SerializeField] private GameObject tutorial1;

    [SerializeField] private GameObject player;
    [SerializeField] private GameObject playerCamera;
    [SerializeField] private GameObject enemy;
    [SerializeField] private GameObject enemyEyes;
    [SerializeField] private GameObject rateMenu;
    private bool isCaught;
    [SerializeField] private Image gameOverMenu;
    [SerializeField] private Image vignette;
    private Enemy enemyScript;
    private float alpha;
    private bool up = true;
    [SerializeField] private SFXManager sfxManager;
    [SerializeField] private AdsManager adsManager;
    [SerializeField] private Image fadeImage;
   
    private void Awake()
    {
        int isTutorial = PlayerPrefs.GetInt("Tutorial", 1);
        if (isTutorial == 0)
        {
            // CurrentLevel 1 selects levels[0], so the array must hold at least CurrentLevel
            // entries.
            int currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1) - 1;
            Vector3 spawnPoint = levels[currentLevel].transform.Find("Spawn Point").transform.position;
            levels[currentLevel].SetActive(true);
            player.transform.position = spawnPoint;
        }
        else
        {
            Vector3 spawnPoint = tutorial1.transform.Find("Spawn Point").transform.position;
            tutorial1.SetActive(true);
            player.transform.position = spawnPoint;
        }
        

        enemyScript = enemy.GetComponent<Enemy>();

        // Restores the volume that the end-of-level code sets to 0.
        AudioListener.volume = 1.0f;
    }
    // Update is called once per frame
    void Update()
    {
        if (isCaught)
        {
            // Aims 0.45 units below the eyes.
            playerCamera.transform.LookAt(new Vector3(enemyEyes.transform.position.x, enemyEyes.transform.position.y - 0.45f, enemyEyes.transform.position.z));
        }

        if (enemyScript.Chasing)
        {
            // The grey and alpha run on a 0 to 255 scale and are divided down for Color.
            vignette.color = new Color(221f / 255f, 221f / 255f, 221f / 255f, (alpha / 255f));
            if (up)
            {
                // The alpha climbs at 300 per second to 254 and falls back to 150, so each rise or
                // fall of 104 takes about 0.35 seconds at normal timeScale.
                alpha += Time.deltaTime * 300f;
            }
            // Rise and fall are tested in the same frame, so the direction flips in the frame a
            // bound is crossed.
            if (alpha >= 254)
            {
                up = false;
            }

            if (!up)
            {
                alpha -= Time.deltaTime * 300f;
            }

            if (alpha <= 150)
            {
                up = true;
            }
        }
        else
        {
            vignette.color = new Color(221f, 221f, 221f, 0.0f);
        }
    }

    public void GotCaught()
    {
        // Movement and interaction are removed before time slows, so the player cannot act during
        // the caught sequence.
        Destroy(player.GetComponent<FirstPersonController>());
        Destroy(playerCamera.GetComponent<Raycast>());
        Destroy(GameObject.Find("Interactive Text"));
        GameObject.Find("Button-Jump").SetActive(false);
        GameObject.Find("Button-Use").SetActive(false);
        GameObject.Find("Joystick-Walk-Region").SetActive(false);
        GameObject.Find("Pause Button").SetActive(false);
        GameObject.Find("Inventory").SetActive(false);


        sfxManager.GotCaught();
        // At 0.3, the wait in GameOver lasts about 3.3 times the clip length in real time, so a
        // 2-second clip gives about 6.7 seconds.
        Time.timeScale = 0.3f;
        isCaught = true;     
        StartCoroutine(GameOver(sfxManager.levelFailedClip.length));
        // The 6-second fade ignores timeScale, so it runs in real time alongside the slowed wait.
        fadeImage.CrossFadeAlpha(1f, 6f, true);
    }

    public IEnumerator GameOver(float delay)
    {
        // The ad is requested before the wait, so its download runs during the failure sound.
        adsManager.ShowInterstitial();
        yield return new WaitForSeconds(delay);
        gameOverMenu.gameObject.SetActive(true);
        Time.timeScale = 0.0f;
        AudioListener.volume = 0.0f;

        ShowRateMenu();
    }

    public IEnumerator GameOverHit(float delay)
    {
        adsManager.ShowInterstitial();
        // At 0.02, the 0.008-second delay passed from GameOver() lasts 0.4 real seconds.
        Time.timeScale = 0.02f;
        yield return new WaitForSeconds(delay);
        gameOverMenu.gameObject.SetActive(true);
        Time.timeScale = 0.0f;
        AudioListener.volume = 0.0f;

        ShowRateMenu();
    }
    /// <summary>
    /// Unlike GotCaught, shows the menu at once and sets the vignette to full white.
    /// </summary>
    public void GameOver()
    {
        gameOverMenu.transform.gameObject.SetActive(true);

        Destroy(player.GetComponent<FirstPersonController>());

        vignette.color = Color.white;

        GameObject.Find("Button-Jump").SetActive(false);
        GameObject.Find("Button-Use").SetActive(false);
        GameObject.Find("Joystick-Walk-Region").SetActive(false);
        GameObject.Find("Pause Button").SetActive(false);
        GameObject.Find("Inventory").SetActive(false);

        StartCoroutine(GameOverHit(0.008f));
        
        fadeImage.CrossFadeAlpha(1f, 1.0f, true);
       
    }

    private void ShowRateMenu()
    {
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        int rated = PlayerPrefs.GetInt("Rated", 0);
        // PreviousLevel records the level where the prompt last appeared, so failing the same even
        // level again does not repeat it; only levels 0, 2, 4, 6 and 8 qualify.
        int previousLevel = PlayerPrefs.GetInt("PreviousLevel", 0);

        for (int i = 0; i <= 9; i += 2)
        {
            if (currentLevel == i && rated == 0 && previousLevel != currentLevel)
            {
                rateMenu.SetActive(true);
                PlayerPrefs.SetInt("PreviousLevel", currentLevel);
            }
        }
    }
}
