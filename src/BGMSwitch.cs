/*
 * Toggles the stored music preference and writes the sound-effect preference to the same state.
 */
using CustomClass;
using UnityEngine;

public class BGMSwitch : MonoBehaviour {
  public void Switch() {
    // A missing key counts as on, so the first toggle switches both off.
    if (PlayerPrefs.GetInt(R.backgroundMusicKey, R.switchOn) == R.switchOn) {
      SwitchOff();
    } else {
      SwitchOn();
    }
  }

  public void SwitchOff() {
    PlayerPrefs.SetInt(R.backgroundMusicKey, R.switchOff);
    PlayerPrefs.SetInt(R.soundEffectKey, R.switchOff);
  }

  public void SwitchOn() {
    PlayerPrefs.SetInt(R.backgroundMusicKey, R.switchOn);
    PlayerPrefs.SetInt(R.soundEffectKey, R.switchOn);
  }
}
