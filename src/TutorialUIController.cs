/*
 * Holds the tutorial's instruction panel; the menu fields and show methods are marked obsolete
 * with the error flag set, so any reference to them fails to compile and only instructionPanel is
 * usable.
 */
using UnityEngine;

public class TutorialUIController : MonoBehaviour {


    [System.Obsolete("no more use", true)]
    public GameObject playingMenu;
    [System.Obsolete("no more use", true)]
    public GameObject pauseMenu;

    public GameObject instructionPanel;
	// Use this for initialization
	void Start () {
		
	}

    [System.Obsolete("no more use", true)]
    public void ShowPlayingMenu()
    {
        playingMenu.SetActive(true);
        instructionPanel.SetActive(true);
        pauseMenu.SetActive(false);
    }

    [System.Obsolete("no more use", true)]
    public void ShowPausedMenu()
    {
        playingMenu.SetActive(false);
        instructionPanel.SetActive(false);
        pauseMenu.SetActive(true);
    }


}
