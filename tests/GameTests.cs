/*
 * Drives the game through Program.Run commands and checks the state line it returns, the saved
 * prefs, the captured console output and static fields. The constructor gives each test no prefs
 * file, a time scale of 1 and a fresh output capture. A wait of s seconds is round(10·s) frames of
 * 0.1 s, and the Game scene starts with a 60 s timer and a coinToRetrieve of 10.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, as the engine's state is static: its tests run one at a time.
public class GameTests {

    StringWriter ads = new();

    public GameTests () {
        File.Delete("prefs.txt");
        Time.timeScale = 1;
        Console.SetOut(ads);
    }

    /// <summary>
    /// Runs the commands in turn and returns only the last command's state.
    /// </summary>
    static string Do (params string[] commands) => commands.Aggregate("", (state, command) => Program.Run(command));

    static int Pref (string key) => PlayerPrefs.GetInt(key);

    [Fact]
    public void HomeRestoresSoundSwitch () {
        Assert.Contains("toggle True", Do("load Home"));
        Assert.Equal(1, Pref("soundOnOff"));
        Assert.Contains("banner", ads.ToString());
        PlayerPrefs.SetInt("soundOnOff", 0);
        Assert.Contains("toggle False volume 0", Do("load Home"));
        PlayerPrefs.SetInt("soundOnOff", 1);
        Assert.Contains("toggle True volume 1", Do("load Home"));
    }

    [Fact]
    public void ToggleClicksSavesAndSetsVolume () {
        // One toggle from the default of on turns the sound off, saves 0 and plays the Home
        // manager's AudioSource.
        Assert.Contains("toggle False volume 0", Do("load Home", "toggle"));
        Assert.True(Program.manager.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, Pref("soundOnOff"));
        Assert.Contains("toggle True volume 1", Do("toggle"));
        Assert.Equal(1, Pref("soundOnOff"));
    }

    [Fact]
    public void LevelPanelShowsAndHides () {
        Assert.Contains("levelPanel+", Do("load Home", "ShowLevelPanel"));
        Assert.Contains("levelPanel-", Do("BackToHome"));
    }

    [Fact]
    public void RateGameOpensStorePage () {
        Do("load Home", "RateGame");
        Assert.Contains("store/apps/details", Application.openedURL);
    }

    [Fact]
    public void TimerRoundsUpAndCoinsShow () {
        PlayerPrefs.SetInt("Coin", 7);
        // 15 frames leave 60 − 1.5 = 58.5 s, shown rounded up as 59; the 7 coins come from the
        // saved Coin key.
        Assert.Contains("timer 59 coins 7", Do("load Game", "wait 1.5"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeRunsIt () {
        // Pause sets timeScale 0, so five more seconds leave the timer at 59.
        Assert.Matches(@"maskPanel\+ pausePanel\+.* timer 59 ", Do("load Game", "wait 1.5", "Pause", "wait 5"));
        Assert.Contains("interstitial", ads.ToString());
        // One running second takes 58.5 to 57.5, shown as 58.
        Assert.Matches("maskPanel- pausePanel-.* timer 58 ", Do("Resume", "wait 1"));
    }

    [Fact]
    public void TimeOutEndsGameOrOffersRetrieve () {
        // 605 frames use up the 60 s; the game-over panel is still hidden at that moment.
        Assert.Contains("gameOverPanel-", Do("load Game", "wait 60.5"));
        Assert.True(AudioManager.Instance.outOfTimeSound.isPlaying && AudioManager.Instance.mainMusic.mute);
        GameManager._gotCoin = 9;
        // 9 coins are below coinToRetrieve's 10, so a second later game over shows instead of the
        // retrieve panel.
        Assert.Contains("retrievePanel- gameOverPanel+", Do("wait 1"));
        Assert.Equal(9, Pref("Coin"));
        Assert.Contains("interstitial", ads.ToString());
        PlayerPrefs.SetInt("Coin", 10);
        // With 10 coins saved, the replayed round's time-out offers the retrieve panel.
        Assert.Contains("maskPanel+ pausePanel- retrievePanel+ gameOverPanel-", Do("Replay", "wait 62"));
    }

    [Fact]
    public void RetrieveBuysAContinue () {
        PlayerPrefs.SetInt("Coin", 12);
        Do("load Game", "wait 62");
        GameManager._heart = 1;
        LevelManager.Instance.player.SetActive(false);
        // From one heart, the continue is expected to show two hearts, leave 12 − 10 = 2 coins,
        // bring the player back and run time at scale 1.
        Assert.Matches(@"player\+.* maskPanel- pausePanel- retrievePanel- .*heart1\+ heart2\+ heart3- .* coins 2 .*timeScale 1$", Do("Retrieve", "wait 0.1"));
        Assert.False(AudioManager.Instance.mainMusic.mute);
    }

    [Fact]
    public void LevelClearGivesStarsByTimeLeftAndMovesLevels () {
        Do("load Game");
        GameManager._gotCoin = 4;
        // Cleared with 50 of 60 s left, the level gets three stars and shows the round's 4 coins.
        Assert.Matches(@"levelClearPanel\+.* result 4 star 3stars", Do("wait 10", "LevelClear", "wait 1.5"));
        Assert.Contains("interstitial", ads.ToString());
        Assert.Contains("star 2stars", Do("NextLevel", "wait 20", "LevelClear", "wait 1.5"));
        Assert.Equal((3, 2, 2, 2, 4), (Pref("Star0"), Pref("Star1"), Pref("Level"), Pref("CurrentLevel"), Pref("Coin")));
        PlayerPrefs.SetInt("CurrentLevel", 0);
        // From CurrentLevel 0, a clear with 20 s left gives one star, saved over Star0, while
        // Level stays 2.
        Assert.Contains("star 1star", Do("NextLevel", "wait 40", "LevelClear", "wait 1.5"));
        Assert.Equal((1, 2, 1), (Pref("Star0"), Pref("Level"), Pref("CurrentLevel")));
    }

    [Theory]
    [InlineData("Back")]
    [InlineData("QuitToHome")]
    // Replay and NextLevel load Game with time running in the time-out and level-clear tests.
    public void SceneMovesRunTime (string handler) {
        var state = Do("load Game", "Pause", handler);
        Assert.StartsWith("HomeManager+", state);
        // Pause set timeScale 0, so the scene move must set it back to 1.
        Assert.EndsWith("timeScale 1", state);
    }

    [Theory]
    [InlineData(3, "heart1+ heart2+ heart3+")]
    [InlineData(1, "heart1+ heart2- heart3-")]
    [InlineData(4, "heart1- heart2- heart3-")]
    public void SetHeartShowsHearts (int hearts, string shown) {
        Do("load Game");
        ((UIManager)Program.manager).SetHeart(hearts);
        // wait 0 runs no frame, so the hearts shown are those that SetHeart set.
        Assert.Contains(shown, Do("wait 0"));
    }
}
