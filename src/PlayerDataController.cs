/*
 * Reads and writes the play count, highest level reached and high score straight through
 * PlayerPrefs under keys taken from R, each returning 0 when nothing is stored.
 */
using CustomClass;
using UnityEngine;

public class PlayerDataController {
    /// <summary>
    /// Resets the play count and max level but leaves the stored high score as it is.
    /// </summary>
    public static void ClearData()
    {
        PlayerDataController.PlayCount = 0;
        PlayerDataController.MaxLevelReached = 0;
    }

    /// <summary>
    /// Every get and set goes to PlayerPrefs, so PlayCount++ is a stored read followed by a stored
    /// write.
    /// </summary>
    public static int PlayCount
    {
        set
        {
            PlayerPrefs.SetInt(R.keyCountPlay, value);
        }
        get
        {
            return PlayerPrefs.GetInt(R.keyCountPlay, 0);
        }
    }

    public  static int MaxLevelReached
    {
        set
        {
            PlayerPrefs.SetInt(R.keyMaxLevelReached, value);
        }
        get
        {
            return PlayerPrefs.GetInt(R.keyMaxLevelReached, 0);
        }
    }

    public static int HighScore
    {
        set
        {
            PlayerPrefs.SetInt(R.keyHighScore, value);
        }
        get
        {
            return PlayerPrefs.GetInt(R.keyHighScore, 0);
        }
    }
	
}
