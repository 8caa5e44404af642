/*
 * Plays the death clip as a one-shot on this object's AudioSource when sound effects are on, at a
 * volume picked between volumeLowRange and volumeHighRange.
 */
using CustomClass;
using UnityEngine;

public class PlayerSoundController : MonoBehaviour {
  public AudioClip deadSoundClip;
  [SerializeField]
  float volumeLowRange = 0.5f;
  [SerializeField]
  float volumeHighRange = 1.0f;

  AudioSource audSource;

  private void Awake() {
    audSource = GetComponent<AudioSource>();
  }

  public void PlayDeadSound() {
    if (SoundStatus.IsSoundEffectOn()) {
      audSource.PlayOneShot(deadSoundClip, Random.Range(volumeLowRange, volumeHighRange));
    }
  }
}
