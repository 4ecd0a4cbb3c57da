using UnityEngine;

/// <summary>
/// Single scene-wide instance that holds the current level's modes and the game state, and saves
/// level and attempt counts in PlayerPrefs.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public bool clearAllData;

    public enum PlayerMode { Jump, Mirror, Gravity };

    [HideInInspector]
    public PlayerMode playerMode;

    public enum CameraMode { FirstCamera, SecondCamera, SwitchCamera };

    [HideInInspector]
    public CameraMode cameraMode;

    public enum CameraRotate { None, RotateLeft, RotateRight, PingPong };

    [HideInInspector]
    public CameraRotate cameraRotate;

    public enum GameState { Menu, Playing, Pause, Success, Dead };

    private GameState state;

    private Player player;

    private CameraManager MainCamera;

    private LevelManager lvManager;

    /// <summary>
    /// Total levels in this game
    /// </summary>
    [HideInInspector]
    public int totalLevels;

    public static GameState CurrentState
    {
        // Reads through the static instance, so it throws if accessed before Awake has run.
        get { return instance.state; }
        set { instance.state = value; }
    }

    //Current level
    public static int HighLevel

    {
        get { return PlayerPrefs.GetInt(GlobalValue.levelHighest, 1); }
        set { PlayerPrefs.SetInt(GlobalValue.levelHighest, value); }
    }

    //Attempt for current level
    public static int Attempt

    {
        get { return PlayerPrefs.GetInt(GlobalValue.attempt, 0); }
        set { PlayerPrefs.SetInt(GlobalValue.attempt, value); }
    }

    //Best attempts in total
    public static int BestAttempt

    {
        // The large default acts as "no best yet", so the first completion always counts as a new
        // best.
        get { return PlayerPrefs.GetInt(GlobalValue.attempt_best, 77777); }
        set { PlayerPrefs.SetInt(GlobalValue.attempt_best, value); }
    }

    private void Awake()
    {
        if (clearAllData)
        {
            // Wipes every saved key, including the rating and session counters, before anything
            // reads them.
            PlayerPrefs.DeleteAll();
        }

        instance = this;
        player = FindObjectOfType<Player>();
        MainCamera = FindObjectOfType<CameraManager>();
        lvManager = GetComponent<LevelManager>();
        // Level numbers run from 1 to this count; HighLevel above it means every level is
        // finished.
        totalLevels = lvManager.levelList.Length;
        CurrentState = GameState.Menu;
    }

    /// <summary>
    /// When start the game, create a plarform and display the level name
    /// </summary>
    /// <param name="isNewGame"></param>
    public void StartGame(bool isNewGame)
    {
        // Deleting the keys makes HighLevel read back as 1 and Attempt as 0 through their
        // defaults.
        if (isNewGame || HighLevel > totalLevels)
        {
            PlayerPrefs.DeleteKey(GlobalValue.levelHighest);
            PlayerPrefs.DeleteKey(GlobalValue.attempt);
        }

        lvManager.CreateLevel(HighLevel);
        SoundManager.PlaySfx("ShowUp");
        MenuManager.instance.UpdateLevelName(HighLevel, totalLevels, Attempt);
    }

    /// <summary>
    /// Change the state to Playing
    /// </summary>
    public void Play()
    {
        CurrentState = GameState.Playing;
        player.Play();
    }

    /// <summary>
    /// Complete the current level
    /// </summary>
    public void GameSuccess()
    {
        CurrentState = GameState.Success;

        // The level is saved as advanced before the platform leaves, so CreatePlatform then loads
        // the next one.
        HighLevel++;
        player.Stop();
        MainCamera.Stop();
        FindObjectOfType<PlatformLevel>().Disappear();

        AdsManager.instance.ShowAds();
    }

    /// <summary>
    /// Dead, and save attempt time
    /// </summary>
    public void GameOver()
    {
        CurrentState = GameState.Dead;

        // Attempts count deaths across the whole run, not per level, since only a new game deletes
        // the key.
        Attempt++;
        player.Stop();
        MainCamera.Stop();
        FindObjectOfType<PlatformLevel>().Disappear();

        AdsManager.instance.ShowAds();
    }

    /// <summary>
    /// Restart the game, load level with Application.loaded
    /// </summary>
    public void Restart()
    {
        GlobalValue.isRestart = true;
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Let's a new platform come
    /// </summary>
    public void CreatePlatform()
    {
        //All levels complete
        if (HighLevel > totalLevels)
        {
            // Past the last level the run ends here and no new platform is created.
            CompleteAllLevels();
        }
        else
        {
            ResetPosition();
            lvManager.CreateLevel(HighLevel);
            SoundManager.PlaySfx("ShowUp");
            MenuManager.instance.UpdateLevelName(HighLevel, totalLevels, Attempt);
        }
    }

    /// <summary>
    /// Reset player and camera position
    /// </summary>

    private void ResetPosition()
    {
        player.Reset();
        MainCamera.Reset();
    }

    /// <summary>
    /// Complete all levles
    /// </summary>
    public void CompleteAllLevels()
    {
        Debug.Log("Complete game");
        MenuManager.instance.Complete();
        HighLevel = 1;

        // Fewer deaths is better, so the best is the lowest attempt count seen.
        if (Attempt < BestAttempt)
        {
            BestAttempt = Attempt;
        }
    }
}
