/*
 * Fades a SpriteRenderer's alpha toward fadeInAlpha or fadeOutAlpha over a set time, with one
 * coroutine per direction. Starting either fade stops the other first, so the two never fight over
 * the colour. Each fade starts from the alpha it finds, so an interrupted fade continues from
 * where it stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fade : MonoBehaviour {

	public SpriteRenderer spriteRenderer;
	public bool isLoop;
	public float fadeOutTime;
	public float fadeInTime;

	//alpha is from 0-1
	private bool isFadingOut;
	private bool isFadingIn;
	public float fadeOutAlpha = 0f;
	public float fadeInAlpha = 1f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Both coroutines are started and stopped by name, because StopCoroutine with a string only
	/// stops coroutines launched with that same string.
	/// </summary>
	public void FadeIn()
	{
		this.StopCoroutine("ActionFadeOut");
		this.StartCoroutine("ActionFadeIn");
	}

	public void FadeOut()
	{
		this.StopCoroutine("ActionFadeIn");
		this.StartCoroutine("ActionFadeOut");
	}

	private IEnumerator ActionFadeIn()
	{
		this.isFadingIn = true;
		float activeFadeInTime = 0f;

		Color currentColor = this.spriteRenderer.color;
		float fromAlpha = currentColor.a;

		// Time is added before t is computed, so the first frame already moves; Mathf.Lerp clamps
		// t at 1, so alpha lands exactly on the target and the loop ends. With fadeInTime 2 from
		// alpha 0, one second in gives 0.5.
		while (this.spriteRenderer.color.a != this.fadeInAlpha)
		{
			activeFadeInTime += Time.deltaTime;
			float t = activeFadeInTime / this.fadeInTime;
			currentColor.a = Mathf.Lerp(fromAlpha, this.fadeInAlpha, t);
			this.spriteRenderer.color = currentColor;
			yield return null;
		}

		this.isFadingIn = false;
		yield break;
	}

	private IEnumerator ActionFadeOut()
	{
		this.isFadingOut = true;
		float activeFadeOutTime = 0f;

		Color currentColor = this.spriteRenderer.color;
		float fromAlpha = currentColor.a;

		while (this.spriteRenderer.color.a != this.fadeOutAlpha)
		{
			// The fade-out mirrors the fade-in loop, ending once the alpha equals fadeOutAlpha
			// exactly after fadeOutTime has passed.
			activeFadeOutTime += Time.deltaTime;
			float t = activeFadeOutTime / this.fadeOutTime;
			currentColor.a = Mathf.Lerp(fromAlpha, fadeOutAlpha, t);
			this.spriteRenderer.color = currentColor;
			yield return null;
		}

		this.isFadingOut = true;
		yield break;
	}
}
