/*
 * Pulses this object's x and y scale around its starting x scale while isBlink is set, adding or
 * subtracting speed every frame and reversing direction at the bounds fixed in Start.
 */
using UnityEngine;

public class Blink : MonoBehaviour {
	
	public bool isBlink = false;
	public float speed = 0f;
	public float amplitude = 0f;

	private float min = 0f;
	private float max = 0f;

	private int dir = 1;

	// Use this for initialization
	void Start () {
		// The bounds come once from the starting x scale; y moves step for step with x but is
		// never checked against them.
		min = transform.localScale.x - amplitude;
		max = transform.localScale.x + amplitude;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isBlink)
			BlinkMotion();
	}

	public void BlinkMotion()
	{
		Vector3 tempScale = transform.localScale;

		if(dir == 1)
		{
			tempScale.x += speed;
			tempScale.y += speed;

			// The step that crosses a bound is kept before reversing: with start 1, amplitude 0.25
			// and speed 0.1, x goes 1.1, 1.2, 1.3, then down to 0.7 and back up.
			if(tempScale.x > max)
			{
				dir = -1;
			}
		}
		else
		{
			tempScale.x -= speed;
			tempScale.y -= speed;

			if(tempScale.x < min)
			{
				dir = 1;
			}
		}

		transform.localScale = tempScale;

	}
}
