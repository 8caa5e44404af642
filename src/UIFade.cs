/*
 * FadeInAndOut activates the object and restarts ActionFadeInAndOut by name, so a call mid-fade
 * starts over; the coroutine sets the CanvasGroup alpha each frame from Time.deltaTime and fires
 * the event after both phases.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades its CanvasGroup in over fadeInTime, then out over fadeOutTime, then raises
/// OnFadeInAndOutCompleteHandler.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UIFade : MonoBehaviour {

	public delegate void FadeInAndOutComplete();
	public event FadeInAndOutComplete OnFadeInAndOutCompleteHandler;

	public float fadeInTime;
	public float fadeOutTime;

	CanvasGroup canvasGroup;

	void Awake () {
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public void FadeInAndOut() {
		gameObject.SetActive(true);
		StopCoroutine("ActionFadeInAndOut");
		StartCoroutine("ActionFadeInAndOut");
	}

	IEnumerator ActionFadeInAndOut() {
		float currentTime = 0f;
		// A zero fadeInTime skips this phase, leaving alpha unchanged; an overshooting last step
		// is clamped to 1 by Lerp.
		while (currentTime < fadeInTime) {
			currentTime = currentTime + Time.deltaTime;
			canvasGroup.alpha = Mathf.Lerp(0f, 1f, currentTime / fadeInTime);
			yield return null;
		}

		currentTime = 0f;
		while (currentTime < fadeOutTime) {
			currentTime = currentTime + Time.deltaTime;
			canvasGroup.alpha = Mathf.Lerp(1f, 0f, currentTime / fadeOutTime);
			yield return null;
		}

		if (OnFadeInAndOutCompleteHandler != null) {
			OnFadeInAndOutCompleteHandler();
		}
	}
}
