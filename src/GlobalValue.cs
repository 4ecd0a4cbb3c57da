using UnityEngine;

public class GlobalValue : MonoBehaviour
{
    /// <summary>
    /// Static fields persist across scene reloads, which is how isRestart survives Restart.
    /// </summary>
    public static bool isRestart;

    public static bool isSound = true;
    public static bool isMusic = true;

    /// <summary>
    /// Level is rendering
    /// </summary>
    public static int levelPlaying = 1;

    public static int levelPlayingPathLeft = 1;

    /// <summary>
    /// Levle of platform will come for player
    /// </summary>
    public static int levelPathLeft = 1;

    //Save levelHighest
    public static string levelHighest = "levelHighest";

    //Save attempt
    public static string attempt = "attempt";

    //Save attempt_best
    public static string attempt_best = "attempt_best";
}
