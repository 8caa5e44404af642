/*
 * Runs a restartable coroutine that adds up scaled frame time until it reaches time seconds, then
 * raises OnCompleteCountDown once.
 */
using UnityEngine;
using System.Collections;

public class CountDown : MonoBehaviour {
	
	public delegate void CountDownCompleteEvent();
	public event CountDownCompleteEvent OnCompleteCountDown;

	public float time;

	public void StartCountDown() {
		// Stopping first makes a restart begin again from zero rather than run two countdowns side
		// by side.
		StopCoroutine("ActionCountDown");
		StartCoroutine("ActionCountDown");
	}

	public void StopCountDown() {
		StopCoroutine("ActionCountDown");
	}

	IEnumerator ActionCountDown() {
		float elapsed = 0;
		
		// If time is zero or less, the event fires at once inside StartCountDown, because the
		// coroutine runs up to its first yield straight away.
		while (elapsed < time) {
			elapsed = elapsed + Time.deltaTime;
			yield return null;
		}

		FireCountDownCompleteEvent();
	}

	public void FireCountDownCompleteEvent() {
		if (OnCompleteCountDown != null) {
            OnCompleteCountDown();
    	}
	}
}
