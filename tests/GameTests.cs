/*
 * Drives a Host the way a player would, by typed commands. The tests check what it prints, the
 * objects it finds by name, and the stored PlayerPrefs. Each test starts from a first launch
 * because the constructor wipes PlayerPrefs before booting. Prefs a test needs are set after the
 * Host exists but before "wait 2" ends the splash, so the menu scripts read them when they wake.
 * Some tests quit and build a second Host to check what survives a restart through the saved file.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly Host host;

    public GameTests()
    {
        // The order matters. Host's Boot drops the in-memory prefs and rereads the file, so any
        // SetInt made before new Host would be lost.
        PlayerPrefs.DeleteAll();
        host = new Host();
    }

    // Runs the commands and gives back what the last one printed.
    string Play(params string[] commands)
    {
        // Only the last command's output is kept; earlier outputs are overwritten.
        var output = "";
        foreach (var command in commands) output = host.Run(command);
        return output;
    }

    void StartLevel(int level)
    {
        // The value is set before the menu wakes, so level buttons up to this number are enabled
        // when "select" opens the level panel.
        PlayerPrefs.SetInt("UnLockLevel", level);
        Play("wait 2", "play", "select", "level" + level);
    }

    [Fact]
    public void SplashLoadsTheMenuAfterTwoSeconds()
    {
        // 1.9 s rounds to 122 frames (1.90625 s). Adding "wait 0.1" gives 6 more frames, making
        // 128 frames, exactly 2 s.
        Assert.Contains("scene: Splash", Play("wait 1.9"));
        Assert.Contains("scene: Menu", Play("wait 0.1"));
    }

    [Fact]
    public void FirstLaunchStoresStartingValuesAndShowsTheMenu()
    {
        var output = Play("wait 2");
        Assert.Contains("banner: banner", output);
        Assert.Contains("buttons: play settings exit rateus more freecash", output);
        Assert.Contains("totalEarningText=100", output);
        // Method-group form, which reads each key in turn.
        Assert.Equal(new[] { 100, 1, 1 }, new[] { "TotalEarning", "Sound", "Music" }.Select(PlayerPrefs.GetInt));
        Assert.True(host.Find("car0").activeSelf && host.Find("spec0").activeSelf);
        Assert.False(host.Find("car1").activeSelf || host.Find("spec1").activeSelf);
    }

    [Fact]
    public void LaterLaunchKeepsWhatWasStored()
    {
        PlayerPrefs.SetInt("TotalEarning", 40);
        PlayerPrefs.SetInt("Sound", 0);
        Assert.Contains("totalEarningText=40", Play("wait 2"));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
    }

    [Fact]
    public void MenuButtonsMoveBetweenPanelsWithAClick()
    {
        Play("wait 2");
        var output = Play("play");
        Assert.Contains("sound: click", output);
        Assert.Contains("ad: video", output);
        Assert.Contains("buttons: left right select carback", output);
        Assert.Contains("buttons: play", Play("carback"));
        output = Play("settings");
        Assert.Contains("ad: video", output);
        Assert.Contains("buttons: soundon musicon settingsclose", output);
        Assert.Contains("buttons: play", Play("settingsclose"));
        Assert.Contains("buttons: left right select carback", Play("play", "select", "modeback"));
        Assert.True(host.Find("car0").activeInHierarchy);
        Assert.Contains("buttons: play", Play("carback"));
        output = Play("exit");
        Assert.Contains("ad: video", output);
        Assert.Contains("buttons: exityes exitno", output);
        Assert.Contains("buttons: play", Play("exitno"));
        // Exit opens the confirm panel, and its yes button ends the run through Application.Quit.
        Play("exit", "exityes");
        Assert.True(host.ended);
    }

    [Fact]
    public void StoreLinksOpenTheirPages()
    {
        Play("wait 2");
        Assert.Contains("open: https://play.google.com/store/apps/details?id=", Play("rateus"));
        Assert.Contains("open: https://play.google.com/store/apps/developer?id=Example+Studio", Play("more"));
    }

    [Fact]
    public void SoundAndMusicSettingsMuteAndSurviveARestart()
    {
        Play("wait 2", "settings", "soundon", "musicon");
        Assert.True(host.Find("soundoff").activeSelf && host.Find("musicoff").activeSelf);
        Assert.DoesNotContain("sound: click", Play("settingsclose"));
        // Quitting saves PlayerPrefs to the file. The second Host's Boot reloads them from there,
        // which is what the restart check depends on.
        Play("quit");

        var restarted = new Host();
        restarted.Run("wait 2");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound") + PlayerPrefs.GetInt("Music"));
        Assert.True(restarted.Find("soundoff").activeSelf && restarted.Find("musicoff").activeSelf);
        restarted.Run("settings");
        restarted.Run("musicoff");
        restarted.Run("soundoff");
        Assert.Contains("sound: click", restarted.Run("settingsclose"));
        Assert.Equal(2, PlayerPrefs.GetInt("Sound") + PlayerPrefs.GetInt("Music"));
        Assert.False(restarted.Find("soundoff").activeSelf || restarted.Find("musicoff").activeSelf);
    }

    [Fact]
    public void OnlyAFinishedRewardedVideoPaysCoins()
    {
        // With 100 starting coins, the finished rewarded video (the stub always reports Finished)
        // brings the total to 300.
        Assert.Contains("totalEarningText=300", Play("wait 2", "freecash"));
        var menu = host.Find("MenuManager").GetComponent<MenuManager>();
        menu.HandleShowResult(UnityEngine.Advertisements.ShowResult.Skipped);
        menu.HandleShowResult(UnityEngine.Advertisements.ShowResult.Failed);
        Assert.Equal(300, PlayerPrefs.GetInt("TotalEarning"));
    }

    [Fact]
    public void LeftAndRightBrowseCarsZeroToTwo()
    {
        // A third "right" stays on car 2.
        Play("wait 2", "play", "right", "right", "right");
        Assert.Equal(new[] { false, false, true }, new[] { "car0", "car1", "car2" }.Select(n => host.Find(n).activeSelf));
        Assert.True(host.Find("spec2").activeSelf && !host.Find("spec1").activeSelf);
        Play("left", "left", "left");
        Assert.True(host.Find("car0").activeSelf && !host.Find("car1").activeSelf);
    }

    [Fact]
    public void BuyingUnlocksACarOnlyWithEnoughCoins()
    {
        Play("wait 2", "play", "right");
        var spec1 = host.Find("spec1").transform;
        Assert.True(spec1.GetChild(0).gameObject.activeSelf && spec1.GetChild(1).gameObject.activeSelf);
        Assert.False(host.Find("spec0").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("UnLockCar5"));

        Assert.Contains("notEnoughCash=not enough coins", Play("buy"));
        // The message is still shown after 122 frames and gone once the total reaches 128 frames
        // (2 s).
        Assert.Contains("notEnoughCash", Play("wait 1.9"));
        Assert.DoesNotContain("notEnoughCash", Play("wait 0.1"));
        Assert.Contains("totalEarningText=100", Play("select"));

        // freecash raises the coins from 100 to 300. Buying car 1 at its price of 300 leaves 0.
        // The car panel stays on car 1 across carback and play.
        Assert.Contains("totalEarningText=0", Play("carback", "freecash", "play", "buy"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnLockCar1"));
        Assert.False(spec1.GetChild(0).gameObject.activeSelf || spec1.GetChild(1).gameObject.activeSelf);
        Assert.Contains("buttons: modeback level0", Play("select"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarSelect"));
    }

    [Fact]
    public void LevelsUpToUnLockLevelOpen()
    {
        PlayerPrefs.SetInt("UnLockLevel", 2);
        Play("wait 2", "play", "select");
        // level3 is disabled, so the click only prints a message. The trailing newline proves the
        // button list ends at level2.
        Assert.Contains("buttons: modeback level0 level1 level2\n", Play("level3"));
        Assert.True(host.Find("level3").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(host.Find("level2").transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void LevelButtonLaunchesGamePlayWithTheChosenCar()
    {
        PlayerPrefs.SetInt("TotalEarning", 500);
        PlayerPrefs.SetInt("UnLockLevel", 1);
        // 500 coins buy car 2 at its price of 500, leaving 0.
        var output = Play("wait 2", "play", "right", "right", "buy", "select", "level1");
        Assert.Contains("ad: video", output);
        Assert.Contains("scene: GamePlay", output);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedLevel"));
        Assert.Equal(new[] { false, false, true }, new[] { "car0", "car1", "car2" }.Select(n => host.Find(n).activeSelf));
        Assert.True(host.Find("AI0").activeSelf && host.Find("AI1").activeSelf);
    }

    [Fact]
    public void LevelZeroHasNoAICarsAndTheIntroFreezesTime()
    {
        StartLevel(0);
        Assert.False(host.Find("AI0").activeSelf || host.Find("AI1").activeSelf);
        // During the intro three seconds pass with the clock still at 60. After "ok", five seconds
        // bring it to 55.
        Assert.Contains("time=60", Play("wait 3"));
        Assert.Contains("score=40, time=55", Play("ok", "wait 5"));
    }

    [Fact]
    public void LevelCompletesOnceWhenTheClockRunsOut()
    {
        StartLevel(0);
        var output = Play("ok", "hit car0 box1", "wait 60");
        // Only one interstitial is shown even though frames keep running after the clock reaches
        // zero. The earnings, 5 on top of the starting 100, are paid once, as the later check
        // after "wait 2" confirms.
        Assert.Single(Regex.Matches(output, "ad: video"));
        Assert.Contains("time=0, scoreForComplete=5", output);
        Assert.Contains("earningForComplete=5", output);
        Assert.Equal(105, PlayerPrefs.GetInt("TotalEarning"));
        Play("wait 2");
        Assert.Equal(105, PlayerPrefs.GetInt("TotalEarning"));
    }

    [Fact]
    public void PlayerCollectsAnythingButTheStreetAndCrashesIntoAI()
    {
        StartLevel(1);
        Play("ok");
        var box = host.Find("box1").transform;
        var output = Play("hit car0 box1");
        Assert.Contains("sound: collect", output);
        Assert.Contains("collected=5", output);
        // Find returns the first tornado made, which is car0's.
        Assert.Same(host.Find("tornado").transform, box.parent);
        Assert.False(box.GetComponent<BoxCollider>().enabled);
        Assert.Contains("collected=5", Play("hit car0 street"));
        Assert.Null(host.Find("street").transform.parent);

        Play("hit car0 AI0");
        Assert.False(host.Find("AI0").activeSelf || host.Find("tornado").activeSelf);
        // After the crash the completion screen appears 2 s later: not yet at 122 frames, but by
        // 128.
        Assert.DoesNotContain("scoreForComplete", Play("wait 1.9"));
        Assert.Contains("earningForComplete=5", Play("wait 0.1"));
    }

    [Fact]
    public void AICarsCollectAnythingButTheStreetAndPlayer()
    {
        StartLevel(1);
        Play("ok", "hit AI1 box2", "hit AI1 street", "hit AI1 car0");
        Assert.Same(host.Find("AI1").transform.GetChild(0), host.Find("box2").transform.parent);
        Assert.False(host.Find("box2").GetComponent<BoxCollider>().enabled);
        Assert.Null(host.Find("street").transform.parent);
        Assert.Null(host.Find("car0").transform.parent);
    }

    [Fact]
    public void GamePlayButtonsPauseResumeAndLoadScenes()
    {
        StartLevel(1);
        var output = Play("ok", "pause");
        Assert.Contains("ad: video", output);
        Assert.Contains("buttons: pause resume home restart", output);
        // Pausing sets AudioListener.pause. "wait 2" leaves the clock at 60, so the clock also
        // stops while paused.
        Assert.True(AudioListener.pause);
        Assert.Contains("time=60", Play("wait 2"));
        Assert.Contains("time=58", Play("resume", "wait 2"));
        Assert.False(AudioListener.pause);
        // A muted player stays muted after resume.
        PlayerPrefs.SetInt("Sound", 0);
        Play("pause", "resume");
        Assert.True(AudioListener.pause);

        output = Play("pause", "restart");
        Assert.Contains("ad: video", output);
        // Restart rebuilds the scene, so the texts are back to their built values: an empty score
        // and a time of 60.
        Assert.Contains("buttons: ok pause\ntexts: score=, time=60", output);
        output = Play("ok", "pause", "home");
        Assert.Contains("ad: video", output);
        Assert.Contains("scene: Menu", output);

        StartLevel(1);
        // Waiting out 60 s completes level 1, and "next" stores level 2 as SelectedLevel and
        // reloads GamePlay with the clock at 60.
        output = Play("ok", "wait 60", "next");
        Assert.Contains("ad: video", output);
        Assert.Contains("time=60", output);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
    }

    [Fact]
    public void CarsTornadoAndStarsMoveOnlyWhileTimeRuns()
    {
        Play("wait 2", "play", "wait 1");
        // Only the y component is compared, to 3 decimals, after one second (64 frames) on the car
        // panel.
        Assert.Equal(Quaternion.Euler(0, 50, 0).y, host.Find("car0").transform.rotation.y, 3);
        Play("wait 11");
        var offset = host.Find("background").GetComponent<Renderer>().material.mainTextureOffset.x;
        Assert.Equal(0.2f, offset, 3);

        StartLevel(0);
        var tornado = host.Find("tornado").transform;
        Play("wait 1");
        // Before "ok" the tornado is still unrotated (w of the identity rotation), because the
        // intro has time stopped.
        Assert.Equal(Quaternion.Euler(0, 0, 0).w, tornado.rotation.w, 3);
        Play("ok", "wait 1");
        Assert.Equal(Quaternion.Euler(0, 250, 0).y, tornado.rotation.y, 3);
    }

    [Fact]
    public void MinimapGivesItsRadiusAndTurnsItsArrow()
    {
        var map = new GameObject("map");
        map.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 150);
        // The expected 75 is half of the 150 height.
        Assert.Equal(75, map.AddComponent<InnerMap>().getMapRadius());

        var arrow = new GameObject("arrow");
        arrow.AddComponent<RectTransform>();
        var turn = Quaternion.Euler(0, 0, 30);
        arrow.AddComponent<MapArrow>().rotate(turn);
        // A rotation about z only, so comparing its z component checks that the arrow's rotation
        // was set from it.
        Assert.Equal(turn.z, arrow.transform.rotation.z);
    }
}
