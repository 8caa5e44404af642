/*
 * Shows one gameplay menu at a time and fills in the score texts. ShowPlayingMenu sets flags that
 * Update applies on the next frame. The other Show methods set the menus directly and leave the
 * flags as they were. The extra life view is shown by opening its dialog controller rather than by
 * activating ExtraLifeMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayUIController : MonoBehaviour {

	public GameObject playingMenu;
	public GameObject pausedMenu;
	public GameObject ScoreMenu;
	public GameObject ExtraLifeMenu;

	public Text txtFinalScore;
	public Text txtBestScore;
	public Text txtLiveScore;

	public ExtraLifeDialogController extraLifeDialogController;
	public ModalDialogController gameOverModal;

	/// <summary>
	/// Starts true with only the playing flag set, so the first Update shows the playing menu and
	/// hides the rest.
	/// </summary>
	bool isUIChanged = true;

	bool isShowPlayingMenu = true;
	bool isShowPausedMenu = false;
	bool isShowLevelCompleteMenu = false;
	bool isShowLevelFailedMenu = false;
	bool isShowScoreMenu = false;
	bool isShowExtraLifeMenu = false;

	// Update is called once per frame
	void Update () {
		if (isUIChanged) {
			playingMenu.SetActive(isShowPlayingMenu);
			pausedMenu.SetActive(isShowPausedMenu);
			ScoreMenu.SetActive(isShowScoreMenu);
			ExtraLifeMenu.SetActive(isShowExtraLifeMenu);

			isUIChanged = false;
		}
	}

	public void ShowPlayingMenu() {
		isShowPlayingMenu = true; isShowPausedMenu = false;
		isShowLevelCompleteMenu = false; isShowLevelFailedMenu = false; isShowScoreMenu = false; isShowExtraLifeMenu = false;
		isUIChanged = true;
	}

	public void ShowPausedMenu() {
		playingMenu.SetActive(false);
		pausedMenu.SetActive(true);
		ScoreMenu.SetActive(false);
		ExtraLifeMenu.SetActive(false);
	}

	public void ShowLevelFailedMenu() {
		playingMenu.SetActive(false);
		pausedMenu.SetActive(false);
		ScoreMenu.SetActive(false);
		ExtraLifeMenu.SetActive(false);
	}

	/// <summary>
	/// Activates the score menu and writes the final score and the "BEST" line in the same call.
	/// </summary>
	public void ShowScoreMenu(int score, int highScore) {
		playingMenu.SetActive(false);
		pausedMenu.SetActive(false);
		ScoreMenu.SetActive(true);
		txtFinalScore.text = (score).ToString();
		txtBestScore.text = "BEST  " + highScore.ToString();
		ExtraLifeMenu.SetActive(false);
	}

	public void ShowExtraLifeDialog() {
		playingMenu.SetActive(false);
		pausedMenu.SetActive(false);
		ScoreMenu.SetActive(false);
		extraLifeDialogController.Open();
	}

	/// <summary>
	/// Hands out the live score Text so other code can write to it directly.
	/// </summary>
	public Text GetScoreUI() {
		return txtLiveScore;
	}
}
