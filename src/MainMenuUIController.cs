/*
 * Runs the main menu. On start it syncs the sound switches with the stored settings, picks the
 * endless icon from the unlock state and shows the banner ad if the persistent object exists. The
 * play actions load endless, dynamic endless or the tutorial, and open the unlock dialog when
 * endless play is locked. Escape closes that dialog if it is open and otherwise quits.
 */
using UnityEngine;
using UnityEngine.UI;
using duet.util;

public class MainMenuUIController : MonoBehaviour {

	public Animator MainMenuUIAnimator;
	public GameObject btnPlay, btnRateUs, btnBackgroundMusic, btnSoundEffect, btnCredits;

	/// <summary>
	/// The dialog Escape should close. It is set when the unlock dialog opens and cleared when that
	/// dialog is confirmed.
	/// </summary>
	IModalDialog currentDialog;
	public EscapeEventController escapeEvent;
	
	public Image overlay;

	public ModalDialogController unlockEndlessDialogController;
	public float transition2PlayWait = 1f;

	public LoadOnClick loadOnClick;

	public Image endlessImage;
	public Sprite endlessUnlocked;
	public Sprite endlessLocked;

	void Start() {

		Time.timeScale = 1f;

		if (!CustomClass.SoundStatus.IsBackgroundMusicOn()) {
			btnBackgroundMusic.GetComponent<SwitchButtonController>().IsSwitchOn = false;
		}
		if (!CustomClass.SoundStatus.IsSoundEffectOn()) {
			btnSoundEffect.GetComponent<SwitchButtonController>().IsSwitchOn = false;
		}

		escapeEvent.OnEscapeEvent += OnEscapeEventHandler;
		unlockEndlessDialogController.OnConfirmEvent += OnUnlockEndlessDialogConfirmEventHandler;

		if (LevelController.Instance.IsEndlessUnlocked()) {
			endlessImage.sprite = endlessUnlocked;
		} else {
			endlessImage.sprite = endlessLocked;
		}

		// The banner is shown only when a scene object with this exact name exists.
		GameObject indestructible = GameObject.Find("Indestructable");
		if (indestructible != null) {
			indestructible.GetComponent<BannerAdController>().ShowBannerAd();
		}
	}

	public void PlayGame() {
		MainMenuUIAnimator.SetTrigger("toPlay");
	}

	public void PlayEndless() {
		if (LevelController.Instance.IsEndlessUnlocked()) {
			LevelController.PlayDynamic(false);
			loadOnClick.LoadEndless();
		} else {
			currentDialog = unlockEndlessDialogController;
			// The dialog object is activated before Open so it is enabled when it opens.
			unlockEndlessDialogController.gameObject.SetActive(true);
			unlockEndlessDialogController.Open();
		}
	}

	public void PlayEndlssDynamic() {
		// Dynamic endless needs a reached level of 15 or more, which is a separate check from
		// IsEndlessUnlocked.
		if (LevelController.Instance.LevelReached >= 15) {
			LevelController.PlayDynamic(true);
			loadOnClick.LoadEndless();
		} else {
			currentDialog = unlockEndlessDialogController;
			unlockEndlessDialogController.gameObject.SetActive(true);
			unlockEndlessDialogController.Open();
		}
	}

	public void RateUs() {
		Application.OpenURL("market://details?id=com.jaltedex.duet");
	}
	public void LeaderBoards() {
      GooglePlayGamesController.ShowLeaderboardUI();
    }
	public void QuitGame() {
		Application.Quit();
	}

	void OnEscapeEventHandler() {
		if (currentDialog != null && currentDialog.IsOpen()) {
			currentDialog.Close();
		} else {
			QuitGame();
		}
	}

	void OnUnlockEndlessDialogConfirmEventHandler() {
		currentDialog = null;
	}

	/// <summary>
	/// Goes straight to endless once the tutorial is done, and to the tutorial otherwise.
	/// </summary>
	public void OnClickPlay() {
		if (LevelController.IsTutorialComplete) {
			loadOnClick.LoadEndless();
		} else {
			loadOnClick.LoadTutorial();
		}
	}
}
