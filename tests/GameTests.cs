/*
 * Runs the game end to end: each test calls Program.Start, sometimes with --test-level or
 * --clear-data, feeds commands such as click, tap, wait and push through Program.Do, and then
 * checks which named objects are in the scene, the UI texts, GameManager's static values and the
 * lines written to the console. The constructor gives each test its own PlayerPrefs file and
 * captured console, and resets the static sound settings. Restart stands for quitting by making
 * PlayerPrefs reload its file before starting again. Parallel runs are switched off because the
 * console writer, the PlayerPrefs path and the scene's object list are shared static state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the scene that example/ builds, with its commands, as a player would.
/// Each test starts from a fresh PlayerPrefs file.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Game time after New Game: taps at 4.3 s and 6.6 s, then 3 s more, 9.6 s in all; afterwards
    /// the saved level is 02-03.
    /// </summary>
    private const string clearLevel1 = "click NewGame; wait 4.3; tap; wait 2.3; tap; wait 3";

    /// <summary>
    /// Collects the test's console output, including Debug.Log lines, which the stub writes to
    /// Console.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Setting the path also drops PlayerPrefs' cached values, so each test starts from an
        // empty file and sees nothing saved by an earlier one.
        PlayerPrefs.path = Path.GetTempFileName();
        // These are static and would otherwise carry over between tests in one process.
        GlobalValue.isSound = GlobalValue.isMusic = true;
        SoundManager.SoundVolume = 1f;
        Console.SetOut(output);
    }

    private static MenuManager Menu
    {
        get { return MenuManager.instance; }
    }

    private static Transform Player
    {
        // FindObjectOfType gives null when no Player exists, so this throws before a level is
        // built.
        get { return Object.FindObjectOfType<Player>().transform; }
    }

    private static CameraManager View
    {
        get { return Object.FindObjectOfType<CameraManager>(); }
    }

    private static void Do(string script)
    {
        // Split keeps the spaces around each command, so Program.Do gets text such as " wait 4.3".
        foreach (string line in script.Split(';'))
        {
            Program.Do(line);
        }
    }

    private static bool Visible(string name)
    {
        // GameObject.Find returns only an object that is active in the hierarchy, not destroyed
        // and not under a prefab, and null converts to false, so a hidden panel counts as not
        // visible.
        return GameObject.Find(name);
    }

    /// <summary>
    /// Quits and starts the program again: the saved values are read back from the file.
    /// </summary>
    private static void Restart(params string[] args)
    {
        // Assigning the same path still clears the cache, so the next read loads the file as a new
        // program would; nothing is lost because every change is written to the file at once.
        PlayerPrefs.path = PlayerPrefs.path;
        Program.Start(args);
    }

    private int Count(string text)
    {
        // Counts matching lines, not occurrences, over everything since the constructor, so counts
        // add up across several Program.Start calls in one test.
        return output.ToString().Split('\n').Count(l => l.Contains(text));
    }

    [Fact]
    public void TheFirstStartShowsTheMenu()
    {
        Program.Start();
        Assert.True(Visible("Menu") && Visible("NewGame"));
        Assert.False(Visible("Continue") || Visible("UI") || Visible("AskForNewGame") || Visible("CompleteGame") || Visible("RateUsPopup"));
        Assert.Equal("Sound: ON", Object.FindObjectOfType<Menu_UI>().soundText.text);
        Assert.Equal("Try to beat me!", Menu.complete_best_attempt.text);
    }

    [Fact]
    public void NewGameBringsLevelOneAndThePlayerRunsOnIt()
    {
        Program.Start();
        Do("click NewGame; wait 3");
        Assert.True(Visible("UI") && !Visible("Menu"));
        Assert.Equal("01-03", Menu.levelText.text);
        Assert.Equal("0", Menu.attemptText.text);
        Assert.Equal(0.75f, Player.position.y, 2);
        Assert.True(Player.position.x > 1f && View.transform.position.x > 1f);
        FollowObject background = Object.FindObjectOfType<FollowObject>();
        // Each round puts the background back at y 2, z 10 and checks that half a second later
        // only its x has moved, to the camera's x, in both update modes.
        foreach (bool isFixedUpdate in new[] { true, false })
        {
            background.isFixedUpdate = isFixedUpdate;
            background.transform.position = new Vector3(0f, 2f, 10f);
            Do("wait 0.5");
            Assert.Equal(new Vector3(View.transform.position.x, 2f, 10f), background.transform.position);
        }
    }

    [Fact]
    public void WithoutATapThePlayerDiesOnceAndLevelOneComesBack()
    {
        Program.Start();
        // Without a tap the player is dead by 5 s; 4.5 s later level one is playing again with one
        // attempt counted.
        Do("click NewGame; wait 5");
        Assert.Equal(GameManager.GameState.Dead, GameManager.CurrentState);
        Do("wait 4.5");
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
        Assert.Equal("01-03", Menu.levelText.text);
        Assert.Equal("1", Menu.attemptText.text);
        Assert.Equal(1, GameManager.Attempt);
    }

    [Fact]
    public void TappingAtTheRightTimesClearsEveryLevelInItsMode()
    {
        Program.Start();
        // The 0.1 s wait runs five steps of 0.02 s, enough for the tap's camera switch to show.
        Do("click NewGame; wait 4.3; tap; wait 0.1");
        Assert.True(View.SecondCamera.enabled && !View.FirstCamera.enabled);
        Do("wait 2.2; tap; wait 0.1");
        Assert.True(View.FirstCamera.enabled && !View.SecondCamera.enabled);
        Do("wait 7.5; tap; wait 0.1");
        Assert.Equal("02-03", Menu.levelText.text);
        // On level two the player runs below y 0 and the camera is turned, so its rotation's z
        // part is no longer 0.
        Assert.True(Player.position.y < 0f && View.FirstCamera.enabled);
        Assert.NotEqual(0f, View.transform.rotation.z);
        Do("wait 2.4; tap; wait 7.5");
        Assert.Equal("03-03", Menu.levelText.text);
        Assert.True(View.SecondCamera.enabled && !View.FirstCamera.enabled);
        Assert.Equal(5f, View.SecondCamera.orthographicSize);
        Do("tap; wait 0.5");
        Assert.True(Player.position.y > 3f);
        Do("wait 2.5; tap; wait 5.5");
        Assert.True(Visible("CompleteGame") && !Visible("UI"));
        // No death happened, so the completion screen shows 0 attempts and that becomes the best.
        Assert.Equal("Attempts: 0", Menu.attemptTextComplete.text);
        Assert.Equal(0, GameManager.BestAttempt);
    }

    [Fact]
    public void ProgressSurvivesQuittingAndANewGameAsksFirst()
    {
        Program.Start();
        Do(clearLevel1);
        Restart();
        Assert.True(Visible("Continue"));
        Assert.Equal("Current lv: 02-03", Object.FindObjectOfType<Menu_UI>().currentLevel.text);
        Do("click Continue");
        Assert.Equal("02-03", Menu.levelText.text);
        // Saved progress (level two, four attempts) makes New Game ask first; StartNewGame then
        // gives level one with 0 attempts.
        GameManager.Attempt = 4;
        Restart();
        Do("click NewGame");
        Assert.True(Visible("AskForNewGame") && !Visible("Menu"));
        Do("click BackToMenu");
        Assert.True(Visible("Menu") && !Visible("AskForNewGame"));
        Do("click NewGame; click StartNewGame");
        Assert.Equal("01-03", Menu.levelText.text);
        Assert.Equal("0", Menu.attemptText.text);
    }

    [Fact]
    public void RestartAfterTheLastLevelReloadsToTheMenuShowingTheBest()
    {
        Program.Start();
        // Clears all three levels, then Restart reloads to the menu; Assert.Single checks the
        // reload leaves exactly one PushNotificationsManager.
        Do(clearLevel1 + "; wait 4.6; tap; wait 2.5; tap; wait 7.5; tap; wait 3; tap; wait 5.5; click Restart; wait 0.1");
        Assert.True(Visible("Menu") && !Visible("CompleteGame"));
        Assert.Single(Object.FindObjectsOfType(typeof(PushNotificationsManager)));
        Assert.Equal("Best Attempt: 0", Menu.complete_best_attempt.text);
    }

    [Fact]
    public void SoundSwitchMutesClicksJumpsAndMusic()
    {
        Program.Start();
        Do("click Sound");
        Assert.Equal("Sound: OFF", Object.FindObjectOfType<Menu_UI>().soundText.text);
        Do("click NewGame; wait 4.3; tap; wait 0.1");
        // All at volume 0: one music loop, one jump and two clicks, those of Sound and NewGame.
        Assert.Equal(1, Count("Music loops at volume 0"));
        Assert.Equal(2, Count("Click plays at volume 0"));
        Assert.Equal(1, Count("Jump plays at volume 0"));
        // The second start reuses the cached values, so sound is still off; the single click at
        // volume 1 shows the switch's own click plays after sound turns on.
        Program.Start();
        Do("click Sound");
        Assert.Equal("Sound: ON", Object.FindObjectOfType<Menu_UI>().soundText.text);
        Assert.Equal(1, Count("Click plays at volume 1"));
    }

    [Fact]
    public void StoreLinkAndTheRatingPromptOnTheThirdStart()
    {
        Program.Start();
        Do("click OpenStoreLink");
        Assert.Equal(1, Count("[open url] your store link"));
        // Counting the first run, the prompt is absent on the second start and shows on the third;
        // after Yes it stays between 2.9 and 3.1 s.
        Restart();
        Assert.False(Visible("RateUsPopup"));
        Restart();
        Assert.True(Visible("RateUsPopup"));
        Do("click RateBtnYes; wait 2.9");
        Assert.Equal(1, Count("[open url] this app link"));
        Assert.True(Visible("RateUsPopup"));
        Do("wait 0.2");
        Assert.False(Visible("RateUsPopup"));
        PlayerPrefs.SetInt("sessioncount", 6);
        Restart();
        Assert.False(Visible("RateUsPopup"));
    }

    [Fact]
    public void RateBtnNoHidesThePromptForThisSessionOnly()
    {
        // With the count at 13, No hides the prompt and the next start does not show it, but a
        // start with the count at 20 does.
        PlayerPrefs.SetInt("sessioncount", 13);
        Program.Start();
        Do("click RateBtnNo");
        Assert.False(Visible("RateUsPopup"));
        Restart();
        Assert.False(Visible("RateUsPopup"));
        PlayerPrefs.SetInt("sessioncount", 20);
        Restart();
        Assert.True(Visible("RateUsPopup"));
    }

    [Fact]
    public void AnOpenedPushSetsHowOftenAdsShow()
    {
        Program.Start();
        // The opened push saves 45 s: the first ShowAds shows an ad, one 44.9 s later is refused,
        // one at about 45.1 s shows the second.
        Do("push opened Hi timebetweenads=45");
        Assert.Equal(45f, PlayerPrefs.GetFloat("TimeBetweenAds", 0f));
        AdsManager.instance.ShowAds();
        Do("wait 44.9");
        AdsManager.instance.ShowAds();
        Assert.Equal(1, Count("[ad] interstitial shown"));
        Do("wait 0.2");
        AdsManager.instance.ShowAds();
        Assert.Equal(2, Count("[ad] interstitial shown"));
    }

    [Fact]
    public void PushesAreLoggedAndANonNumberLeavesTheTimeBetweenDeathAds()
    {
        Program.Start();
        // "abc" is no number: Debug.LogException prints the FormatException by type name and the
        // saved 60 s stays, so three attempts in 20 s bring only one interstitial.
        Do("push received Hello; push opened Hi timebetweenads=60; push opened Hi timebetweenads=abc action=b1");
        Assert.Equal(1, Count("HandleNotificationReceived: Hello"));
        Assert.Equal(1, Count("FormatException"));
        Assert.Equal(60f, PlayerPrefs.GetFloat("TimeBetweenAds", 0f));
        Do("click NewGame; wait 20");
        Assert.Equal(3, GameManager.Attempt);
        Assert.Equal(1, Count("[ad] interstitial shown"));
    }

    [Fact]
    public void TestLevelSpawnsItsLevelAndClearDataWipesProgress()
    {
        GameManager.HighLevel = 2;
        Program.Start("--test-level", "3");
        Do("click Continue; wait 2.1");
        Assert.Equal("02-03", Menu.levelText.text);
        Assert.Equal(GameManager.PlayerMode.Gravity, GameManager.instance.playerMode);
        // --clear-data wipes saved progress: no Continue and the high level back to 1.
        Restart("--clear-data");
        Assert.False(Visible("Continue"));
        Assert.Equal(1, GameManager.HighLevel);
    }

    [Fact]
    public void ClickingAHiddenButtonSaysSoAndPlayGoesOn()
    {
        Program.Start();
        Do("click Continue; click NewGame");
        Assert.Equal(1, Count("no visible button Continue"));
        Assert.True(Visible("UI"));
    }

    [Fact]
    public void ContinueKeepsTheSavedLevelAndAttemptsUntilPastTheLastLevel()
    {
        GameManager.HighLevel = 2;
        GameManager.Attempt = 5;
        Program.Start();
        Do("click Continue");
        Assert.Equal("02-03", Menu.levelText.text);
        Assert.Equal("5", Menu.attemptText.text);
        // Level 4 is past the last of three, so Continue starts level one with attempts reset to
        // 0.
        GameManager.HighLevel = 4;
        Restart();
        Do("click Continue");
        Assert.Equal("01-03", Menu.levelText.text);
        Assert.Equal("0", Menu.attemptText.text);
    }

    [Fact]
    public void CompletingKeepsTheLowestAttemptsAsTheBest()
    {
        Program.Start();
        // 5 attempts do not beat the best of 3, so 3 stays; 2 does beat it. A completion also sets
        // the high level back to 1.
        GameManager.BestAttempt = 3;
        GameManager.Attempt = 5;
        GameManager.instance.CompleteAllLevels();
        Assert.Equal(3, GameManager.BestAttempt);
        Assert.Equal(1, GameManager.HighLevel);
        GameManager.Attempt = 2;
        GameManager.instance.CompleteAllLevels();
        Assert.Equal(2, GameManager.BestAttempt);
    }

    [Fact]
    public void TheFinishPointCompletesOnlyWhilePlaying()
    {
        Program.Start();
        Do("click NewGame; wait 4.3; tap; wait 2.3; tap; wait 0.5");
        // Forced to Pause before the finish: the player still passes x 24.5, but the state stays
        // Pause and level two is not reached.
        GameManager.CurrentState = GameManager.GameState.Pause;
        Do("wait 2.5");
        Assert.True(Player.position.x > 24.5f);
        Assert.Equal(GameManager.GameState.Pause, GameManager.CurrentState);
        Assert.Equal(1, GameManager.HighLevel);
    }

    [Fact]
    public void MirrorAndGravityFlipsAreUndoneByTheNextLevel()
    {
        // On levels two and three one tap leads to death, and after the reload the flip is gone:
        // scale y 1 and height 0.75.
        foreach (string level in new[] { "2", "3" })
        {
            Program.Start("--test-level", level);
            Do("click NewGame; wait 3; tap; wait 6");
            Assert.Equal(GameManager.GameState.Dead, GameManager.CurrentState);
            Do("wait 4.5");
            Assert.Equal(1f, Player.localScale.y);
            Assert.Equal(0.75f, Player.position.y, 2);
        }
    }
}
