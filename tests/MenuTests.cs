/*
 * Drives the game's menu flow through the shared GameTest harness, which runs text commands such
 * as prefs, click and wait, then checks scene objects, PlayerPrefs and captured output. Tests that
 * depend on stored progress or coins set those PlayerPrefs before clicking. They cover level
 * unlocking and loading, the coin and video shop, the menu slide, the quit panel, the house ad
 * banner and the camera sway.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void PlayOpensTheLevelMenuWithTheUnlockedLevelsLocksHidden()
    {
        Run("prefs UnlockedLevels 2", "click MenuGUIManager.OnPlayClicked");
        Assert.NotNull(Find("Level Menu"));
        Assert.Null(Find("Main Menu"));
        Assert.Null(Find("Coin"));
        // With two levels unlocked, level 3's lock is hidden while level 4 keeps its lock.
        Assert.Null(Find("Lock 3"));
        Assert.NotNull(Find("Lock 4"));
    }

    [Fact]
    public void OnlyALevelUpToOnePastTheUnlockedOnesLoads()
    {
        // With one level unlocked, level 3 is two past the unlocked count and must not load; the
        // short wait gives any scene load time to happen before the build index is checked.
        Run("prefs Tutorial 0", "prefs UnlockedLevels 1", "click MenuGUIManager.OnLoadLevelClicked 3", "wait 0.05");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(Find("Loading Panel"));
        // Level 2 is one past the unlocked count, so it shows the loading panel and stores
        // CurrentLevel before the scene switches.
        Run("click MenuGUIManager.OnLoadLevelClicked 2");
        Assert.NotNull(Find("Loading Panel"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Run("wait 0.05");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Find("Level 2"));
    }

    [Fact]
    public void ThousandCoinsBuyAnUnlockAndFewerOpenTheNotEnoughPanel()
    {
        // An unlock costs 1000 coins: 999 is one short and changes nothing, while 2500 leaves 1500
        // and raises UnlockedLevels from 0 to 1.
        Run("prefs Coins 999", "click MenuGUIManager.OnShopBuyWithCoins");
        Assert.NotNull(Find("Not Enough Coins Panel"));
        Assert.Equal(999, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockedLevels"));
        Run("prefs Coins 2500", "click MenuGUIManager.OnShopBuyWithCoins", "wait 0.02");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Equal("1500", Text("Coins Text"));
    }

    [Fact]
    public void AWatchedRewardedVideoUnlocksALevel()
    {
        Run("click MenuGUIManager.OnShopVideo");
        Assert.Contains("[ad] Unity ad shown: rewardedVideo", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
    }

    [Fact]
    public void MenusJumpLeftAndSlideBack()
    {
        // The menu jumps to x -400 on the click and slides back to 0 within half a second.
        Run("wait 0.1", "click MenuGUIManager.OnShopClicked");
        Assert.Equal(-400f, Find("Main Menu").transform.position.x);
        Run("wait 0.5");
        Assert.Equal(0f, Find("Main Menu").transform.position.x);

        // Quitting from level 1 through the pause menu plays the same slide.
        Play(1);
        Run("click LevelGUIManager.OnPauseQuitClicked", "wait 0.02");
        Assert.Equal(-400f, Find("Main Menu").transform.position.x);
        Run("wait 0.5");
        Assert.Equal(0f, Find("Main Menu").transform.position.x);
    }

    [Fact]
    public void QuitPanelOpensClosesAndQuits()
    {
        Run("click MenuGUIManager.OnQuitClicked");
        Assert.NotNull(Find("Quit Panel"));
        Run("click MenuGUIManager.OnQuitPanelCancel");
        Assert.Null(Find("Quit Panel"));
        Run("click MenuGUIManager.OnQuitClicked", "click MenuGUIManager.OnQuitPanelYes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void HouseAdBannerShowsTheConfiguredIconAndText()
    {
        Run("wait 0.1");
        Assert.Null(Find("House Ad"));

        // Without StartWithAds no banner appears; this ad configuration supplies a 3-pixel-wide
        // icon texture.
        StartWithAds("true", 0, 0);
        Run("wait 0.1");
        Assert.Equal(3, Find("House Ad").GetComponent<Image>().sprite.texture.width);
        Assert.Equal("Play Other", Text("House Ad Text"));
        // Rating opens this app's store page, sets Rated to 10 and leaves no rate panel open.
        Run("click GetJSON.HouseAdClicked", "click GetJSON.FRateClicked");
        Assert.Contains("[open url] http://play.google.com/store/apps/details?id=com.example.other", Output);
        Assert.Contains("id=" + Application.identifier, Output);
        Assert.Equal(10, PlayerPrefs.GetInt("Rated"));
        Assert.Null(Find("Rate Panel"));
        Run("click GetJSON.HouseAdCloseClicked");
        Assert.Null(Find("House Ad"));
    }

    [Fact]
    public void MenuCameraSwaysAlongX()
    {
        Run("wait 0.5");
        // Camera x follows 1.5 times sin of twice the elapsed time, compared to four decimal
        // places.
        Assert.Equal(1.5f * Mathf.Sin(Time.time * 2f), Find("Main Camera").transform.position.x, 4);
    }
}
