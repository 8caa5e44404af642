/*
 * Drives the music by playing, pausing or stopping every AudioSource on this object and by
 * blending between audio mixer snapshots. Starting, pausing and each snapshot transition are gated
 * by the music preference stored in PlayerPrefs. Transition lengths are derived from the tempo in
 * Start, so snapshot calls made before Start use zero-length transitions.
 */
using UnityEngine;
using UnityEngine.Audio;
using CustomClass;

public class BackgroundMusicController : MonoBehaviour {
  public const string bgmKey = "bgm";

  public AudioMixerSnapshot mute;
  public AudioMixerSnapshot pause;
  public AudioMixerSnapshot bgm;
  public AudioMixerSnapshot[] audSnaps;
  float m_TransitionIn;
  float m_TransitionOut;
  [SerializeField] float bpm = 128f;
  float m_QuarterNote;

  AudioSource[] audSources;

  private void Awake() {
    // Collects every AudioSource on this same GameObject, and later calls act on all of them
    // together.
    audSources = GetComponents<AudioSource>();
  }

  // Use this for initialization
  void Start() {
    // At 128 bpm a quarter note lasts 60 / 128 = 0.46875 s, so fading in takes 4 quarters (1.875
    // s) and fading out takes 32 quarters (15 s).
    m_QuarterNote = 60 / bpm;
    m_TransitionIn = m_QuarterNote * 4;
    m_TransitionOut = m_QuarterNote * 32;
  }

  public bool IsBackgroundMusicEnabled {
    set {
      if (value)
        PlayerPrefs.SetInt(R.backgroundMusicKey, R.switchOn);
      else
        PlayerPrefs.SetInt(R.backgroundMusicKey, R.switchOff);
    }
    get {
      // An unset key defaults to on, so music counts as enabled until something stores the off
      // value.
      return PlayerPrefs.GetInt(R.backgroundMusicKey, R.switchOn) == R.switchOn ? true : false;
    }
  }

  public bool IsBackgroundMusicPlaying { set; get; }

  /// <summary>
  /// Play the Background music, it will check [IsBackgroundMusciEnabled]
  /// </summary>
  public void StartBackgroundMusic() {
    if (IsBackgroundMusicEnabled) {
      for (int i = 0; i < audSources.Length; i++) {
        audSources[i].Play();
      }

      IsBackgroundMusicPlaying = true;
    }
  }
  /// <summary>
  /// Stop the Background music, it WILL NOT check [IsBackgroundMusciEnabled]
  /// </summary>
  public void StopBackgroundMusic() {
    foreach (AudioSource aud in audSources) {
      aud.Stop();
    }

    IsBackgroundMusicPlaying = false;
  }

  public void PauseBackgroundMusic() {
    // Pausing leaves IsBackgroundMusicPlaying unchanged.
    if (IsBackgroundMusicEnabled) {
      foreach (AudioSource aud in audSources) {
        aud.Pause();
      }
    }
  }

  /// <summary>
  /// Player the Background music,check [IsBackgroundMusicEnabled]
  /// </summary>
  public void PlayRandomMusic() {
    if (IsBackgroundMusicEnabled) {
      // The integer overload excludes the upper bound and picks an index from 0 to Length - 1, so
      // audSnaps needs at least one snapshot.
      var random = Random.Range(0, audSnaps.Length);
      audSnaps[random].TransitionTo(m_TransitionIn);
    }
  }

  public void ChangeMusic() {
    PlayRandomMusic();
  }

  public void PlayMuteMusic() {
    if (IsBackgroundMusicEnabled) {
      mute.TransitionTo(m_TransitionOut);
    }
  }

  public void PlayPauseMusic() {
    if (IsBackgroundMusicEnabled) {
      pause.TransitionTo(m_TransitionIn);
    }
  }
}
