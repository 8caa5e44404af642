/*
 * Builds the level select grid at startup: 32 buttons made from the prefab for level indices 0 to
 * 31, each wired to the shared LoadOnClick and labelled with its index plus two. Levels below the
 * reached level are unlocked. The reached level is selected and pulses. Later levels are locked
 * and show no label. Escape returns home.
 */
using UnityEngine;
using UnityEngine.UI;
using duet.util;

public class LevelMenuUIController : MonoBehaviour {

	LoadOnClick loadOnClick;

	public GameObject buttonPrefab;
	public GameObject buttonPanel;

	public Button[] levelButtons;

	// Use this for initialization
	void Start () {
		// Resets the time scale so scaled-time animation, such as the button pulse, runs here.
		Time.timeScale = 1;

		loadOnClick = GetComponent<LoadOnClick>();

		// -1 when the tutorial is unfinished, so every button takes the locked branch. With 5
		// reached, buttons 0 to 4 unlock and button 5 is selected.
		int levelReached = LevelController.IsTutorialComplete ? LevelController.Instance.LevelReached : -1;
		Vector3 buttonScale = Vector3.one;

		for (int i = 0; i <= 31; i++) {
			GameObject buttonObject = Instantiate(buttonPrefab);
			buttonObject.transform.SetParent(buttonPanel.transform);
			// SetParent keeps the world transform by default, so the local scale is reset to one
			// afterwards.
			buttonObject.transform.localScale = buttonScale;

			duet.ui.LevelSelectButtonController button = buttonObject.GetComponent<duet.ui.LevelSelectButtonController>();

			button.level = i;
			button.loadOnClick = loadOnClick;
			button.SetText((i + 2).ToString());

			if (i < levelReached) {
				buttonObject.GetComponent<Button>().interactable = true;
				buttonObject.GetComponent<duet.ui.LevelSelectButtonScaler>().isAnimate = false;
				buttonObject.GetComponent<duet.ui.LevelSelectButtonController>().Deselect();
			} else if (i > levelReached) {
				buttonObject.GetComponent<Button>().interactable = false;
				button.SetText(string.Empty);
				buttonObject.GetComponent<duet.ui.LevelSelectButtonScaler>().isAnimate = false;
				buttonObject.GetComponent<duet.ui.LevelSelectButtonController>().Deselect();
			} else if (i == levelReached) {
				buttonObject.GetComponent<Button>().interactable = true;
				buttonObject.GetComponent<duet.ui.LevelSelectButtonScaler>().isAnimate = true;
				buttonObject.GetComponent<duet.ui.LevelSelectButtonController>().Select();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			loadOnClick.LoadHome();
		}
	}
}
