using UnityEngine;

public class BGMSwitch : MonoBehaviour {
  public void Switch() {
    // The toggle follows the music key, and sound effects are always set to match it.
    if (PlayerPrefs.GetInt("key_bgm", 1) == 1) {
      SwitchOff();
    } else {
      SwitchOn();
    }
  }

  public void SwitchOff() {
    PlayerPrefs.SetInt("key_bgm", 0);
    PlayerPrefs.SetInt("key_sfx", 0);
  }

  public void SwitchOn() {
    PlayerPrefs.SetInt("key_bgm", 1);
    PlayerPrefs.SetInt("key_sfx", 1);
  }
}
