using UnityEngine;
using CustomClass;

/// <summary>
/// The player's choices between scenes: the level picked, the dynamic seed and mode, and the saved
/// tutorial mark.
/// </summary>
public class LevelController {

    public static bool isPlayDynamic;
    /// <summary>
    /// Seed of the dynamic obstacle sequence; DynamicSeedInput keeps 3537 as its default too.
    /// </summary>
    public static int dynamicSeed = 3537;

    private static LevelController instance = null;

    public static LevelController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelController();
            }
            return instance;
        }
    }

    public static int LevelSelected
    {
        get;
        set;
    }

    public static int DifficultySelected
    {
        get;
        set;
    }

    /// <summary>
    /// Saved in PlayerPrefs as R.switchOn or R.switchOff; a missing key reads as not complete.
    /// </summary>
    public static bool IsTutorialComplete
    {
        set
        {
            PlayerPrefs.SetInt(R.keyTutorialComplete, value ? R.switchOn : R.switchOff);
        }
        get
        {
            return PlayerPrefs.GetInt(R.keyTutorialComplete, R.switchOff) == R.switchOn;
        }
    }

    public static void PlayDynamic(bool isDynamic)
    {
        isPlayDynamic = isDynamic;
    }

    public int LevelReached
    {
        get
        {
            return PlayerDataController.MaxLevelReached;
        }
    }

    /// <summary>
    /// Endless play opens at level 14, the same bar MainMenuUIController.PlayEndless uses.
    /// </summary>
    public bool IsEndlessUnlocked()
    {
        return LevelReached >= 14;
    }
}
