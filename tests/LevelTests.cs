/*
 * Checks play in the level scene by sending the host text commands such as walk, look, touch,
 * click, wait and prefs, then asserting on the found objects, Time.timeScale, PlayerPrefs, the
 * active build index and the "[audio]", "[ad]" and "[open url]" lines written to the console.
 * Every test enters a level through Play, which sets the Tutorial and UnlockedLevels prefs first
 * and then clicks into the level. Output keeps growing for the whole test, so a later count also
 * includes the lines from earlier steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void LevelStartsAtItsSpawnPointWithItsTitle()
    {
        Play(3);
        Assert.NotNull(Find("Level 3"));
        Assert.Null(Find("Level 1"));
        Assert.Null(Find("Tutorial"));
        Assert.Equal(new Vector3(0f, 1f, 0f), Find("Player").transform.position);
        Assert.Equal("LEVEL 3", Text("Level Text"));
        Assert.Equal(0f, Find("Fade Image").GetComponent<Image>().color.a);
        // The title text is expected to be gone once three seconds have passed.
        Run("wait 3");
        Assert.Null(Find("Level Text"));
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheControlsUntilResumed()
    {
        Play(1);
        Run("click LevelGUIManager.OnPauseClicked");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("Pause Menu"));
        Assert.Null(Find("Look-TrackPad"));
        Run("click LevelGUIManager.OnPauseResumeClicked");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Find("Look-TrackPad"));
        Run("click LevelGUIManager.OnPauseClicked", "click LevelGUIManager.OnPauseQuitClicked", "wait 0.02");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EnemySeesOnlyANearUnhiddenPlayerAheadAndChasesForNineSeconds()
    {
        Play(1);
        Enemy enemy = Find("Enemy").GetComponent<Enemy>();
        // None of these three places may start a chase, while the later place 4 1 0 must start
        // one.
        foreach (string place in new[] { "2 1 0", "5 1 2.5", "4.5 1 -1.5" })
        {
            Run("walk " + place, "wait 0.1");
            Assert.False(enemy.Chasing, place);
        }
        Run("walk 4 1 0", "wait 0.2");
        Assert.True(enemy.Chasing);
        Assert.Equal("Player", enemy.GetComponent<AICharacterControl>().target.name);
        // The chase speed here is 0.9, and the patrol speed after the chase ends is 0.5.
        Assert.Equal(0.9f, enemy.GetComponent<NavMeshAgent>().speed);
        Assert.Contains("[audio] chase music", Output);
        Assert.True(Find("Vignette").GetComponent<Image>().color.a > 0f);
        // The chase started during the 0.2 s wait, so it is about 8.9 s old after this wait and
        // still on, and about 9.1 s old after the next one and over. The two checks bracket the
        // nine-second limit.
        Run("walk 0 1 0", "wait 8.7");
        Assert.True(enemy.Chasing);
        Run("wait 0.2");
        Assert.False(enemy.Chasing);
        Assert.Equal("Waypoint", enemy.GetComponent<AICharacterControl>().target.name);
        Assert.Equal(0.5f, enemy.GetComponent<NavMeshAgent>().speed);
        Assert.Contains("[audio] level music", Output);
    }

    [Fact]
    public void CaughtEndsTheRunAndAsksForARatingOncePerEvenLevel()
    {
        Play(2);
        Run("walk 4 1 0", "wait 0.1", "touch Enemy");
        Assert.Contains("[audio] level failed jingle", Output);
        // Being caught slows time to 0.3 instead of stopping it, and the Use button must disappear
        // at once.
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Null(Find("Button-Use"));
        Run("wait 0.02", "walk 0 1 0");
        Assert.Null(Find("Interactive Text"));
        Assert.Null(Find("Player Camera").GetComponent<Raycast>());
        // A walk after the catch must not move the player, who stays at 4 1 0.
        Assert.Equal(new Vector3(4f, 1f, 0f), Find("Player").transform.position);
        // The Game Over menu must be absent after 4.9 s and present after 5.1 s.
        Run("wait 4.9");
        Assert.Null(Find("Game Over Menu"));
        Run("wait 0.2");
        Assert.NotNull(Find("Game Over Menu"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        // The first game over on level 2 asks for a rating, but the second one after Retry
        // (checked further down) must not.
        Assert.NotNull(Find("Rate Menu"));

        Run("click LevelGUIManager.OnGameOverRetryClicked", "wait 0.02");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Find("Player Body"));
        Run("walk 4 1 0", "wait 0.1", "touch Enemy", "wait 5.2");
        Assert.NotNull(Find("Game Over Menu"));
        Assert.Null(Find("Rate Menu"));
        Run("click LevelGUIManager.OnGameOverMenuClicked", "wait 0.02");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void InstantGameOverShowsTheMenuAtOnceThenStopsTime()
    {
        Play(1);
        Run("click LevelManager.GameOver");
        Assert.NotNull(Find("Game Over Menu"));
        Assert.Null(Find("Button-Jump"));
        Run("wait 0.3");
        // After an instant game over, time has slowed to 0.02 by 0.3 s and stopped by 0.5 s.
        Assert.Equal(0.02f, Time.timeScale);
        Run("wait 0.2");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ExitCompletesTheLevelAndAsksForARatingOnEvenLevels()
    {
        Play(2);
        Run("touch Exit");
        Assert.NotNull(Find("Level Complete Menu"));
        Assert.Null(Find("Pause Button"));
        // Play(2) set UnlockedLevels to 1, so completing level 2 must raise it to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Contains("[audio] level complete jingle", Output);
        // Time keeps running at 1 until about 2 s and then stops, by which point the fade image is
        // fully opaque.
        Run("wait 1.9");
        Assert.Equal(1f, Time.timeScale);
        Run("wait 0.2");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, Find("Fade Image").GetComponent<Image>().color.a);
        Assert.NotNull(Find("Rate Menu"));

        Run("click LevelGUIManager.OnLevelCompletedContinueClicked", "wait 0.02");
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.NotNull(Find("Level 3"));
        Run("touch Exit", "wait 2.1");
        // Level 3 is odd, so completing it must not show the Rate Menu.
        Assert.Null(Find("Rate Menu"));
    }

    [Fact]
    public void TutorialExitShowsItsOwnMenuAndContinueLeavesTheTutorial()
    {
        Play(0);
        Assert.Equal("Tutorial", Text("Level Text"));
        Run("touch Exit");
        Assert.NotNull(Find("Tutorial Complete Menu"));
        Assert.Null(Find("Level Complete Menu"));
        Run("wait 2.1", "click LevelGUIManager.OnLevelCompletedContinueClicked", "wait 0.02");
        // Finishing the tutorial clears the Tutorial pref and continues into level 1.
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial"));
        Assert.NotNull(Find("Level 1"));
    }

    [Fact]
    public void LastLevelContinuesToTheMenu()
    {
        Play(9);
        Run("touch Exit", "wait 2.1", "click LevelGUIManager.OnLevelCompletedContinueClicked", "wait 0.02");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RateButtonsCloseTheMenuAndOnlyRateAndNeverStopThePrompts()
    {
        Play(2);
        Run("touch Exit", "wait 2.1", "click LevelGUIManager.OnRateLaterClicked");
        Assert.Null(Find("Rate Menu"));
        // Later leaves Rated at 0, Never sets it to 10, and Rate opens the store page and also
        // sets it to 10.
        Assert.Equal(0, PlayerPrefs.GetInt("Rated"));
        Run("click LevelGUIManager.OnRateNeverClicked");
        Assert.Equal(10, PlayerPrefs.GetInt("Rated"));
        Run("prefs Rated 0", "click LevelGUIManager.OnRateClicked");
        Assert.Contains("[open url] http://play.google.com/store/apps/details?id=" + Application.identifier, Output);
        Assert.Equal(10, PlayerPrefs.GetInt("Rated"));
    }

    [Fact]
    public void InterstitialFollowsTheConfiguredPercentages()
    {
        // A thousand rolls each: a percentage p must pass on exactly p of the 100 rolls.
        StartWithAds("false", 0, 0);
        Play(1);
        Run(Enumerable.Repeat("click AdsManager.ShowInterstitial", 1000).Append("wait 0.1").ToArray());
        Assert.DoesNotContain("[ad]", Output);
        Assert.Null(Find("House Interstitial"));

        StartWithAds("false", 100, 0);
        Play(1);
        Run(Enumerable.Repeat("click AdsManager.ShowInterstitial", 1000).Append("wait 0.1").ToArray());
        // With a total of 100 and a house share of 0, all 1000 calls must print a Unity ad line
        // and no house interstitial may appear.
        Assert.Equal(1000, Output.Split('\n').Count(line => line == "[ad] Unity ad shown"));
        Assert.Null(Find("House Interstitial"));

        StartWithAds("false", 100, 100);
        Play(1);
        Run("click LevelManager.GameOver", "wait 0.5");
        Assert.Equal(3, Find("House Interstitial").GetComponent<Image>().sprite.texture.width);
        Assert.NotNull(Find("Close Button"));
        // The count is still the 1000 lines from the previous round, so showing the house
        // interstitial must not add any "[ad]" line of its own.
        Assert.Equal(1000, Output.Split('\n').Count(line => line.StartsWith("[ad]")));
    }

    [Fact]
    public void PropsKeepOneCoinBeepForThePlayerAndMove()
    {
        Play(1);
        Run("touch Beep", "wait 0.5");
        // Exactly one of the three coins may remain, and the beep must sound only once.
        Assert.Single(new[] { "Coin 1", "Coin 2", "Coin 3" }, coin => Find(coin) != null);
        Assert.Single(Output.Split('\n'), line => line == "[audio] beep");
        // Arrow x must follow -3 + 1.5·sin(2t), and the Blades' z angle must equal 5·(t − 1/60),
        // both at the current Time.time.
        Assert.Equal(-3f + 1.5f * Mathf.Sin(Time.time * 2f), Find("Arrow").transform.position.x, 4);
        Assert.Equal(5f * (Time.time - 1f / 60f), Find("Blades").transform.eulerAngles.z, 1);
    }
    [Fact]
    public void KeyUnlocksTheDoorWhichThenSwingsOpenAndShut()
    {
        Play(0);
        Run("walk 0 1 4.5", "look 0 1 6", "wait 0.02");
        Assert.Equal("Locked", Text("Interactive Text"));
        Run("click Raycast.OnUseClicked", "wait 1.1");
        // Without the key, the door must stay at 0° after 1.1 s, and no unlock sound may play.
        Assert.Equal(0f, Find("Door").transform.eulerAngles.y, 1);
        Assert.DoesNotContain("door unlock", Output);

        Run("walk 0 1 1.5", "look 0 1 3", "wait 0.02");
        Assert.Equal("Gold Key", Text("Interactive Text"));
        Run("click Raycast.OnUseClicked");
        Assert.Null(Find("Key"));
        Assert.NotNull(Find("Slot 1"));
        Assert.Null(Find("Slot 2"));

        Run("walk 0 1 4.5", "look 0 1 6", "click Raycast.OnUseClicked", "click Raycast.OnUseClicked", "wait 0.5");
        Assert.Contains("[audio] door unlock", Output);
        // The door swings from 0° (that is, 360°) toward 270°, so it must be at 315° after 0.5 s
        // and at 270° after 1.1 s.
        Assert.Equal(315f, Find("Door").transform.eulerAngles.y, 0);
        Run("wait 0.6");
        Assert.Equal(270f, Find("Door").transform.eulerAngles.y, 1);
        Assert.Equal("Close", Text("Interactive Text"));
        // Using the open door shuts it, bringing it back to 0° within 1.1 s.
        Run("click Raycast.OnUseClicked", "wait 1.1");
        Assert.Equal(0f, Find("Door").transform.eulerAngles.y, 1);
    }
}
