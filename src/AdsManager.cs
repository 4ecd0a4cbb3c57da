using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows an interstitial ad, at most once in the "TimeBetweenAds" seconds that a push
/// notification can set.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    private float lastAdTime = float.NegativeInfinity;

    private void Awake()
    {
        instance = this;
    }

    public void ShowAds()
    {
        if (Time.time - lastAdTime >= PlayerPrefs.GetFloat("TimeBetweenAds", 30f))
        {
            lastAdTime = Time.time;
            Advertisement.Show();
        }
    }
}
