/*
 * Handles a level scene's menus: pause, game over, level complete and the rate prompt. Pausing
 * hides the six on-screen controls collected by name in Start and sets timeScale to 0; resuming
 * reverses both. Each scene change sets timeScale to 1, because the end-of-level code in this
 * program leaves it at 0. Progress is kept in PlayerPrefs under CurrentLevel, UnlockedLevels,
 * Tutorial and Rated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelGUIManager : MonoBehaviour
{

    [SerializeField] private Image pauseMenu;
    [SerializeField] private Image fadeImage;
    [SerializeField] private Text levelText;
    [SerializeField] private GameObject rateMenu;
    private List<GameObject> uiList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        // GameObject.Find returns only active objects, so these must be active when Start runs.
        uiList.Add(GameObject.Find("Button-Jump"));
        uiList.Add(GameObject.Find("Button-Use"));
        uiList.Add(GameObject.Find("Joystick-Walk-Region"));
        uiList.Add(GameObject.Find("Pause Button"));
        uiList.Add(GameObject.Find("Inventory"));
        uiList.Add(GameObject.Find("Look-TrackPad"));

        Application.targetFrameRate = 300;

        fadeImage.CrossFadeAlpha(0.0f, 1.0f, true);

        StartCoroutine(LevelTextShow());
    }

    public void OnRateClicked()
    {
        Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.identifier);
        // Any non-zero Rated suppresses the prompts; both rating buttons write 10.
        PlayerPrefs.SetInt("Rated", 10);
        rateMenu.SetActive(false);
    }

    public void OnRateNeverClicked()
    {
        PlayerPrefs.SetInt("Rated", 10);
        rateMenu.SetActive(false);
    }

    /// <summary>
    /// Leaves Rated unchanged, so the prompt can return on a later eligible level.
    /// </summary>
    public void OnRateLaterClicked()
    {
        rateMenu.SetActive(false);
    }

    public void OnPauseResumeClicked()
    {
        pauseMenu.transform.gameObject.SetActive(false);

        foreach(GameObject ui in uiList)
        {
            ui.SetActive(true);
        }

        Time.timeScale = 1.0f;
    }

    public void OnPauseQuitClicked()
    {
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(0);
    }

    public void OnPauseClicked()
    {
        pauseMenu.transform.gameObject.SetActive(true);

        foreach (GameObject ui in uiList)
        {
            ui.SetActive(false);
        }

        Time.timeScale = 0.0f;
        
    }

    public void OnGameOverRetryClicked()
    {
        // LoadScene does not switch scenes until the frame ends, so resetting timeScale after it
        // still applies to the new scene.
        SceneManager.LoadScene("Level");
        Time.timeScale = 1.0f;
    }

    public void OnGameOverMenuClicked()
    {
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(0);
    }

    public void OnLevelCompletedContinueClicked()
    {
        if (PlayerPrefs.GetInt("Tutorial", 1) != 1)
        {
            // At CurrentLevel 4, the key becomes 5 and scene 2 reloads with that level; at 9 or
            // above, the menu scene 0 loads instead.
            if(PlayerPrefs.GetInt("CurrentLevel", 0) < 9)
            {
                PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel", 1) + 1);
                if (PlayerPrefs.GetInt("CurrentLevel", 1) > PlayerPrefs.GetInt("UnlockedLevels", 1))
                {
                    PlayerPrefs.SetInt("UnlockedLevels", PlayerPrefs.GetInt("CurrentLevel"));
                }
                Time.timeScale = 1.0f;
                SceneManager.LoadScene(2);
            }
            else
            {
                Time.timeScale = 1.0f;
                SceneManager.LoadScene(0);
            }
            
        }
        else
        {
            // Finishing the tutorial clears the flag and loads scene 2 without changing
            // CurrentLevel.
            PlayerPrefs.SetInt("Tutorial", 0);
            Time.timeScale = 1.0f;
            SceneManager.LoadScene(2);
        }

    }


    IEnumerator LevelTextShow()
    {
        if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
        {
            levelText.text = "Tutorial";
        }
        else
        {
            // This read has no default, so a missing CurrentLevel shows LEVEL 0.
            levelText.text = "LEVEL " + PlayerPrefs.GetInt("CurrentLevel");
        }

        // Runs on scaled time, so while the game is paused the banner stays until play resumes.
        yield return new WaitForSeconds(3.0f);

        levelText.gameObject.SetActive(false);

    }
}
