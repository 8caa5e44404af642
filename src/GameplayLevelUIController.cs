/*
 * Switches the level gameplay menus and level labels. ShowPlayingMenu and HideMenu only set flags,
 * which the next Update applies. The pause, complete and failed methods set the menus at once and
 * leave the flags alone. ShowLevelOverlay plays a fade, and the fade's completion handler calls
 * ShowPlayingMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using com.cyvavo.tween;

public class GameplayLevelUIController : MonoBehaviour {
	
	public GameObject playingMenu;
	public GameObject pausedMenu;
	public GameObject levelCompleteMenu;
	
	public Text txtLevel;
	public Text txtLevelCompleteMessage;
	public Text txtlevelOverlay;
	public Button btnNextLevel;

	public UIFade levelOverlayFade;

	/// <summary>
	/// Set by the flag-based methods and cleared by Update once it has applied them, so the menus
	/// are rewritten only on a frame after a change.
	/// </summary>
	bool isUIChanged = false;

	bool isShowPlayingMenu = false;
	bool isShowPausedMenu = false;
	bool isShowLevelCompleteMenu = false;
	bool isShowLevelFailedMenu = false;

	// Use this for initialization
	void Start () {
		levelOverlayFade.OnFadeInAndOutCompleteHandler += OnFadeInAndOutCompleteHandler;
	}
	
	// Update is called once per frame
	void Update () {
		if (isUIChanged) {
			playingMenu.SetActive(isShowPlayingMenu);
			pausedMenu.SetActive(isShowPausedMenu);
			levelCompleteMenu.SetActive(isShowLevelCompleteMenu);

			isUIChanged = false;
		}
	}

	public void HideMenu() {
		isShowPlayingMenu = false; isShowPausedMenu = false;
		isShowLevelCompleteMenu = false; isShowLevelFailedMenu = false;
		isUIChanged = true;
	}

	public void ShowPlayingMenu() {
		isShowPlayingMenu = true; isShowPausedMenu = false;
		isShowLevelCompleteMenu = false; isShowLevelFailedMenu = false;
		isUIChanged = true;
	}

	public void ShowPausedMenu() {
		playingMenu.SetActive(false);
		pausedMenu.SetActive(true);
		levelCompleteMenu.SetActive(false);
	}

	public void ShowLevelCompleteMenu(int level) {
		// Displayed numbers are the level index plus two; for example, level 3 gives "Level  5
		// Complete".
		txtLevelCompleteMessage.text = "Level  " + (level + 2).ToString() + "  Complete";

		playingMenu.SetActive(false);
		pausedMenu.SetActive(false);
		levelCompleteMenu.SetActive(true);
	}

	/// <summary>
	/// Hides every menu; no separate failed menu is shown.
	/// </summary>
	public void ShowLevelFailedMenu() {
		playingMenu.SetActive(false);
		pausedMenu.SetActive(false);
		levelCompleteMenu.SetActive(false);
	}

	public void ShowLevelOverlay(int level) {
		txtlevelOverlay.text = "Level  " + (level + 2).ToString();
		levelOverlayFade.FadeInAndOut();
	}

	public void SetLevel(int level) {
		txtLevel.text = (level + 2).ToString();
	}

	public void OnFadeInAndOutCompleteHandler() {
		ShowPlayingMenu();
	}
}
