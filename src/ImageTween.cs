/*
 * Tweens a UI Image's alpha toward a fade-in or fade-out target over a set time, one coroutine per
 * direction, each stopping the other before it starts. Fading in first activates the object, and
 * fading out deactivates it once the target is reached. The overloads taking a target and a time
 * store them in the public fields, so later parameterless calls reuse them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Image))]
public class ImageTween : MonoBehaviour {
	private Image image;
	public float fadeInAlpha;
	public float fadeOutAlpha;
	public float fadeInTime;
	public float fadeOutTime;

	void Awake()
	{
		this.image = GetComponent<Image>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void FadeIn()
	{
		Debug.Log("here");
		// Coroutines cannot start on an inactive object, so the object is activated before the
		// fade is started.
		gameObject.SetActive(true);
		this.StopCoroutine("ActionFadeOut");
		this.StartCoroutine("ActionFadeIn");
	}

	public void FadeOut()
	{
		this.StopCoroutine("ActionFadeIn");
		this.StartCoroutine("ActionFadeOut");
	}

	public void FadeIn(float to, float time)
	{
		this.fadeInAlpha = to;
		this.fadeInTime = time;

		gameObject.SetActive(true);
		this.StopCoroutine("ActionFadeOut");
		this.StartCoroutine("ActionFadeIn");
	}

	public void FadeOut(float to, float time)
	{
		this.fadeOutAlpha = to;
		this.fadeOutTime = time;

		this.StopCoroutine("ActionFadeIn");
		this.StartCoroutine("ActionFadeOut");
	}

	private IEnumerator ActionFadeIn()
	{
		// A zero time sets the alpha at once and ends without waiting a frame, which also avoids
		// dividing by zero below.
		if(fadeInTime == 0f)
		{
			Color currentColor = this.image.color;
			currentColor.a = this.fadeInAlpha;
			this.image.color = currentColor;

			yield break;
		}
		
		// Only alpha differs between from and to, so Color.Lerp leaves the RGB channels as they
		// were.
		Color from = this.image.color;
		Color to = this.image.color;

		to.a = fadeInAlpha;
		float currentTime = 0f;
		float amt = 0f;
		// Ends once the colour has been set at the full time, that is, at fadeInAlpha.
		while(amt < 1f)
		{
			// amt uses the time before this frame's delta is added, so the first frame shows the
			// start colour; with fadeInTime 0.3 and 0.1 s frames, amt runs 0, 0.33, 0.67, 1 over
			// four frames.
			amt = currentTime  / fadeInTime;
			amt = Mathf.Clamp01(amt);

			currentTime += Time.deltaTime;
			this.image.color = Color.Lerp(from, to, amt);

			yield return null;
		}

		yield break;
	}

	private IEnumerator ActionFadeOut()
	{
		if(fadeOutTime == 0f)
		{
			Color currentColor = this.image.color;
			currentColor.a = this.fadeOutAlpha;
			this.image.color = currentColor;

			yield break;
		}

		Color from = this.image.color;
		Color to = this.image.color;
		to.a = fadeOutAlpha;

		float currentTime = 0.0f;
		float amt = 0f;
		// Ends once the colour has been set at the full time, that is, at fadeOutAlpha.
		while(amt < 1f)
		{
			amt = currentTime / fadeOutTime;
			amt = Mathf.Clamp01(amt);

			currentTime += Time.deltaTime;
			this.image.color = Color.Lerp(from, to, amt);

			yield return null;
		}

		// The object is hidden only after the target alpha has been shown; a FadeIn called before
		// then stops this coroutine, so the object stays active.
		gameObject.SetActive(false);
		yield break;
	}
}
