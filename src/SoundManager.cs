using UnityEngine;

/// <summary>
/// Plays the sound effects by clip or by name and loops the background music, at the volumes that
/// the sound switch sets (1 = on, 0 = off); the volumes last through scene reloads.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioClip[] clips;

    public AudioClip music;

    private static SoundManager instance;

    private static float musicVolume = 1f;

    private AudioSource soundSource;

    private AudioSource musicSource;

    public static float SoundVolume { get; set; } = 1f;

    public static float MusicVolume
    {
        get { return musicVolume; }
        set
        {
            musicVolume = value;
            instance.musicSource.volume = value;
        }
    }

    private void Awake()
    {
        instance = this;
        soundSource = gameObject.AddComponent<AudioSource>();
        musicSource = gameObject.AddComponent<AudioSource>();
    }

    private void Start()
    {
        musicSource.clip = music;
        musicSource.loop = true;
        musicSource.volume = musicVolume;
        musicSource.Play();
    }

    public static void PlaySfx(string name)
    {
        foreach (AudioClip clip in instance.clips)
        {
            if (clip.name == name)
            {
                PlaySfx(clip);
            }
        }
    }

    public static void PlaySfx(AudioClip clip)
    {
        instance.soundSource.PlayOneShot(clip, SoundVolume);
    }
}
