using UnityEngine;

public class SoundEffectSwitch : MonoBehaviour {
  public void Switch() {
    // The default is 1, so sound effects count as on until switched off.
    if (PlayerPrefs.GetInt("key_sfx", 1) == 1) {
      SwitchOff();
    } else {
      SwitchOn();
    }
  }

  public void SwitchOff() {
    PlayerPrefs.SetInt("key_sfx", 0);
  }

  public void SwitchOn() {
    PlayerPrefs.SetInt("key_sfx", 1);
  }
}
