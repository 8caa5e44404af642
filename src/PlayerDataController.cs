using UnityEngine;

public class PlayerDataController {
    /// <summary>
    /// Only play count and max level are reset; the high score stays.
    /// </summary>
    public static void ClearData()
    {
        PlayerDataController.PlayCount = 0;
        PlayerDataController.MaxLevelReached = 0;
    }

    public static int PlayCount
    {
        set
        {
            // PlayerPrefs keeps these values between runs; the high score key is HighestScore.
            PlayerPrefs.SetInt("PlayCount", value);
        }
        get
        {
            return PlayerPrefs.GetInt("PlayCount", 0);
        }
    }

    public  static int MaxLevelReached
    {
        set
        {
            PlayerPrefs.SetInt("MaxLevelReached", value);
        }
        get
        {
            return PlayerPrefs.GetInt("MaxLevelReached", 0);
        }
    }

    public static int HighScore
    {
        set
        {
            PlayerPrefs.SetInt("HighestScore", value);
        }
        get
        {
            return PlayerPrefs.GetInt("HighestScore", 0);
        }
    }
	
}
