using UnityEngine;

/// <summary>
/// Spawns the level prefab for a 1-based level number at the spawn point.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public bool testLevel;

    public int testLevelNumber;

    public Transform spawnPoint;

    public GameObject[] levelList;

    private void Start()
    {
        if (levelList == null)
        {
            Debug.LogWarning("You need to place the level in Level List of LevelManager");
        }
    }

    /// <summary>
    /// Create the level with level value
    /// </summary>
    /// <param name="level">High level in GameManager</param>
    public void CreateLevel(int level)
    {
        //test the level wanted?
        if (testLevel)
        {
            // Test mode always spawns testLevelNumber, also 1-based, regardless of the level
            // passed in.
            Instantiate(levelList[testLevelNumber - 1], spawnPoint.position, Quaternion.identity);
            enabled = false;
            return;
        }

        // Level numbers start at 1 while the array starts at 0, so level 1 is levelList[0].
        Instantiate(levelList[level - 1], spawnPoint.position, Quaternion.identity);
    }
}
