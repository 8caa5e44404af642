/*
 * Toggles only the stored sound-effect preference, treating a missing key as on and leaving the
 * music preference unchanged.
 */
using CustomClass;
using UnityEngine;

public class SoundEffectSwitch : MonoBehaviour {
  public void Switch() {
    if (PlayerPrefs.GetInt(R.soundEffectKey, R.switchOn) == R.switchOn) {
      SwitchOff();
    } else {
      SwitchOn();
    }
  }

  public void SwitchOff() {
    PlayerPrefs.SetInt(R.soundEffectKey, R.switchOff);
  }

  public void SwitchOn() {
    PlayerPrefs.SetInt(R.soundEffectKey, R.switchOn);
  }
}
