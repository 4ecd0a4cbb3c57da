/*
 * Controls the menu, in-game UI, new-game prompt, completion screen and rating popup panels, and
 * turns button presses into GameManager calls. Start shows only the menu, fills the best-attempt
 * label and counts the session to decide whether the rating popup appears. GameManager calls
 * UpdateLevelName when a level is created and Complete after the last level. Complete reuses the
 * attempt text that UpdateLevelName last wrote.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public static MenuManager instance;
    public GameObject Menu;
    public GameObject AskForNewGame;
    public GameObject UI;
    public GameObject CompleteGame;
    public GameObject RateUsPopup;
    public Text levelText;
    public Text attemptText;
    public Text attemptTextComplete;
    public Text complete_best_attempt;
    public string appLink = "this app link";

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        Menu.SetActive(true);
        AskForNewGame.SetActive(false);
        UI.SetActive(false);
        CompleteGame.SetActive(false);
        RateUsPopup.SetActive(false);

        // BestAttempt is shown only once it has been saved; otherwise its getter would return its
        // large default.
        if (PlayerPrefs.HasKey(GlobalValue.attempt_best))
        {
            complete_best_attempt.text = "Best Attempt: " + GameManager.BestAttempt;
        }
        else
        {
            complete_best_attempt.text = "Try to beat me!";
        }

        CheckIfRateUsPopupIsNeeded();
    }

    /// <summary>
    /// Upate the level name in GUI
    /// </summary>
    /// <param name="level">High level in GameManager, current level.</param>
    /// <param name="totolLevels">Toltal levels in LevelManager</param>
    /// <param name="attempts">attempts times for current level. time for dead</param>
    public void UpdateLevelName(int level, int totolLevels, int attempts)
    {
        // Both numbers are padded to two digits, e.g. level 3 of 12 shows 03-12.
        levelText.text = string.Format("{0:00}-{1:00}", level, totolLevels);
        levelText.gameObject.GetComponent<Animator>().SetTrigger("Effect");

        attemptText.text = attempts + string.Empty;
    }

    /// <summary>
    /// New game button in Menu display
    /// </summary>
    public void NewGame()
    {
        SoundManager.PlaySfx("Click");
        //if highlevel== 1
        if (GameManager.HighLevel == 1)
        {
            StartNewGame();
        }
        else
        {
            //ask for new game
            Menu.SetActive(false);
            AskForNewGame.SetActive(true);
        }
    }

    /// <summary>
    /// Start new game
    /// </summary>
    public void StartNewGame()
    {
        SoundManager.PlaySfx("Click");
        Menu.SetActive(false);
        AskForNewGame.SetActive(false);
        UI.SetActive(true);
        // Passing true makes StartGame delete the saved level and attempt count before it builds
        // level 1.
        GameManager.instance.StartGame(true);
    }

    public void BackToMenu()
    {
        SoundManager.PlaySfx("Click");
        Menu.SetActive(true);
        AskForNewGame.SetActive(false);
        UI.SetActive(false);
    }

    /// <summary>
    /// Continue the game, load level saved
    /// </summary>
    public void Continue()
    {
        SoundManager.PlaySfx("Click");
        Menu.SetActive(false);
        UI.SetActive(true);
        // Passing false keeps the saved level, so play resumes at HighLevel.
        GameManager.instance.StartGame(false);
    }

    /// <summary>
    /// Complete game, display the number of attempts
    /// </summary>
    public void Complete()
    {
        UI.SetActive(false);
        CompleteGame.SetActive(true);
        // Copies the label instead of reading Attempt, so it shows the count last written by
        // UpdateLevelName.
        attemptTextComplete.text = "Attempts: " + attemptText.text;
    }

    /// <summary>
    /// Call the Restart function in GameManager
    /// </summary>
    public void Restart()
    {
        GameManager.instance.Restart();
    }

    public void RateBtnYes(){
        Debug.Log("rate us YESSSS");
        SoundManager.PlaySfx("Click");
        Application.OpenURL(appLink);
        // The saved flag stops CheckIfRateUsPopupIsNeeded from showing the popup again; the popup
        // itself closes three seconds later through Invoke.
        PlayerPrefs.SetInt("UserRatedGame", 1);
        Invoke("turnOffRatePopup", 3);
    }

    public void RateBtnNo(){
        Debug.Log("rate us NO");
        SoundManager.PlaySfx("Click");
        RateUsPopup.SetActive(false);
    }

    void turnOffRatePopup(){
        RateUsPopup.SetActive(false);
    }

    public void CheckIfRateUsPopupIsNeeded(){
        //count session plays
        int sessionCount = PlayerPrefs.GetInt("sessioncount");
        sessionCount += 1;

        Debug.Log("sessions === " + sessionCount);

        PlayerPrefs.SetInt("sessioncount", sessionCount);
        
        if (PlayerPrefs.GetInt("UserRatedGame") != 1)
        {
            // Only these exact counts show the popup, e.g. the 3rd and 7th sessions; past 49 it
            // never appears.
            if(sessionCount == 3 || sessionCount == 7 || sessionCount == 14 || sessionCount == 21 || sessionCount == 28 || sessionCount == 35 || sessionCount == 42 || sessionCount == 49 ){
                RateUsPopup.SetActive(true);
            }
        }
    }
    
}
