/*
 * Sets up the main menu: the continue button and current-level label appear only when progress is
 * saved, and a button toggles sound and music together.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_UI : MonoBehaviour
{
    public GameObject NewGame;
    public GameObject Continue;
    public Text currentLevel;
    public Text soundText;
    public string storeLink = "your store link";

    private void Start()
    {
        NewGame.SetActive(true);

        if (GameManager.HighLevel == 1)
        {
            Continue.SetActive(false);
        }
        else
        {
            Continue.SetActive(true);
            // Example: HighLevel 4 of 20 levels shows Current lv: 04-20.
            currentLevel.text = "Current lv: " + string.Format("{0:00}-{1:00}", GameManager.HighLevel, GameManager.instance.totalLevels);
        }

        if (GlobalValue.isSound)
        {
            soundText.text = "Sound: ON";
        }
        else
        {
            soundText.text = "Sound: OFF";
        }
    }

    public void Sound()
    {
        // Both flags are flipped, and the label and both volumes follow isSound; the click plays
        // only after the volume is back at 1.
        GlobalValue.isSound = !GlobalValue.isSound;
        GlobalValue.isMusic = !GlobalValue.isMusic;

        if (GlobalValue.isSound)
        {
            soundText.text = "Sound: ON";
            SoundManager.SoundVolume = 1;
            SoundManager.MusicVolume = 1;
            SoundManager.PlaySfx("Click");
        }
        else
        {
            soundText.text = "Sound: OFF";
            SoundManager.SoundVolume = 0;
            SoundManager.MusicVolume = 0;
        }
    }

    public void OpenStoreLink()
    {
        SoundManager.PlaySfx("Click");
        Application.OpenURL(storeLink);
    }
}
