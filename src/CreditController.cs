using UnityEngine;
using duet.util;

/// <summary>
/// Escape, which is also the Android back button, goes back to the home scene.
/// </summary>
public class CreditController : MonoBehaviour {

	public LoadOnClick loadOnClick;
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			loadOnClick.LoadHome();
		}
	}
}
