/*
 * Runs the main menu: panel switching, loading a chosen level, and a shop that unlocks one more
 * level for coins or a finished rewarded ad. Progress lives in PlayerPrefs: the shop and the ad
 * raise "UnlockedLevels", which the level list and the load check read, and "CurrentLevel" is
 * written just before the game scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MenuGUIManager : MonoBehaviour
{
    [SerializeField]
    private Image mainMenu, shopMenu, settingsMenu, levelMenu, coin;
    [SerializeField]
    private GameObject[] lockedText;
    [SerializeField]
    private GameObject LoadingPanel;
    [SerializeField]
    private Text coinsText;
    [SerializeField]
    private GameObject notEnoughCoinsPanel, quitPanel;

    public void OnPlayClicked()
    {
        levelMenu.gameObject.SetActive(true);
        mainMenu.gameObject.SetActive(false);
        coin.gameObject.SetActive(false);
        // Hides the lock label of the first UnlockedLevels entries, as many as there are labels.
        // With no saved key the count is 0 and every label stays.
        for (int i = 0; i < PlayerPrefs.GetInt("UnlockedLevels") && i < lockedText.Length; i++)
        {
            lockedText[i].SetActive(false);
        }
    }

    private void Update()
    {     
        // Reads the saved coin count every frame, so a purchase shows without any refresh call;
        // with no saved key the label shows 0.
        coinsText.text = PlayerPrefs.GetInt("Coins", 0).ToString();
    }

    public void OnLoadLevelClicked(int level)
    {
        // A level may load only when it is at most one past the unlocked count: with
        // UnlockedLevels 2, levels 1 to 3 pass and level 4 is ignored silently.
        if (level <= PlayerPrefs.GetInt("UnlockedLevels", 0) + 1 ||  level == 1) 
        {
            PlayerPrefs.SetInt("CurrentLevel", level);
            LoadingPanel.SetActive(true);
            // CurrentLevel is written before this load, so the new value is already in PlayerPrefs
            // when the scene at build index 2 starts.
            SceneManager.LoadScene(2);
        }
    }

    public void OnShopClicked()
    {
        mainMenu.GetComponent<MenuAnimator>().ResetPosition();
    }

    public void OnSettingsClicked()
    {
        mainMenu.GetComponent<MenuAnimator>().ResetPosition();
    }

    public void OnSettingsDoneClicked()
    {
        settingsMenu.GetComponent<MenuAnimator>().ResetPosition();
    }

    public void OnShopDoneClicked()
    {
        shopMenu.GetComponent<MenuAnimator>().ResetPosition();
    }

    public void OnShopBuyWithCoins()
    {
        // Each unlock costs 1000 coins: 1500 leaves 500 and adds one level, while 999 only opens
        // the not-enough-coins panel and changes nothing.
        if (PlayerPrefs.GetInt("Coins", 0) >= 1000)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 1000);
            PlayerPrefs.SetInt("UnlockedLevels", PlayerPrefs.GetInt("UnlockedLevels", 0) + 1);
        }
        else
        {
            notEnoughCoinsPanel.SetActive(true);
        }
    }

    public void OnShopVideo()
    {
        ShowRewardedAd();
    }

    public void OnQuitClicked()
    {
        quitPanel.SetActive(true);
    }

    public void OnQuitPanelCancel()
    {
        quitPanel.SetActive(false);
    }

    public void OnQuitPanelYes()
    {
        Application.Quit();
    }

    public void ShowRewardedAd()
    {
        // If no ad is ready, nothing happens and the player gets no message.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished ad grants a level; skipped and failed results just log.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                PlayerPrefs.SetInt("UnlockedLevels", PlayerPrefs.GetInt("UnlockedLevels", 0) + 1);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
