/*
 * Gathers scene names, PlayerPrefs keys and tuning constants in R, and reads the music and
 * sound-effect switches from PlayerPrefs through SoundStatus.
 */
using UnityEngine;



namespace CustomClass{
public class R
{
    public const string gameIdAndroid = "";
    public const string gameIdIphone = "";

    public const string sceneMain ="main";
    public const string sceneGame = "gameEndless";
    public const string sceneLevelGame = "gameLevel";
    public const string sceneLevelMap = "levels";
    public const string sceneTutorial = "tutorial";
    public const string sceneCredit= "credit";

    /// <summary>
    /// Matches the six scene-name constants above.
    /// </summary>
    public const int sceneCount = 6;


    public const string backgroundMusicKey = "key_bgm";
    public const string soundEffectKey = "key_sfx";

    /// <summary>
    /// Stored as ints because PlayerPrefs has no boolean type; 1 means on.
    /// </summary>
    public const int switchOn =1;
    public const int switchOff =0;

    public const string keyTutorialComplete = "IsTutorialComplete";
    public const string keyMaxLevelReached = "MaxLevelReached";
    public const string keyCountPlay  = "PlayCount";
    public const string keyCountDeadth = "DeathCount";
    public const string keyHighScore = "HighestScore";

    public const int minScoreToShowVideoAd = 20;


}

public class SoundStatus 
{
    public static bool IsBackgroundMusicOn()
    {
        // With no saved key the default switchOn is returned, so music starts on; any stored value
        // other than 1 reads as off.
        return PlayerPrefs.GetInt(R.backgroundMusicKey, R.switchOn) == R.switchOn;
    }

    public static bool IsSoundEffectOn()
    {
        return PlayerPrefs.GetInt(R.soundEffectKey, R.switchOn) == R.switchOn;
    }

}
}
