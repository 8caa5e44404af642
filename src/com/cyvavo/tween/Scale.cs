/*
 * Animates this object's local scale between the min and max vectors through named coroutines.
 * When the component is enabled and startOnAwake is set, a loop scales to max, waits
 * repeatInterval, scales to min, waits again, and repeats this repeat times, or without end when
 * repeat is negative; disabling stops it. Each phase lerps from the scale it finds, so a restarted
 * loop picks up from wherever the scale was left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handle object scaling based on its localscale 
/// </summary>
namespace com.cyvavo.tween 
{
	public class Scale : MonoBehaviour {
		public enum Type
		{
			toMax,
			toMin,
			loopMinMax,
			loopMaxMin
		}

		public Transform targeTransform;
		public float repeatInterval;
		public Vector3 max = Vector3.one;
		public Vector3 min = Vector3.one;
		public float scaleDuration = 1f;
		public int repeat = 1;
		public Type scaleType;
		public bool startOnAwake;

		private Vector3 startScale;

		void Start()
		{
			this.startScale =  this.transform.localScale;
		}

		/// <summary>
		/// OnEnable runs on every activation, so re-enabling the object restarts the loop from its
		/// first cycle.
		/// </summary>
		void OnEnable()
		{
			if(this.startOnAwake)
			{
				this.StartCoroutine("ActionScaleRepeatMaxMin");
			}
		}

		void OnDisable()
		{
			this.StopCoroutine("ActionScaleRepeatMaxMin");
		}

		/// <summary>
		/// Lerps from the current scale to max over scaleDuration, stopping once within 0.01 of max
		/// or once the elapsed time passes the duration.
		/// </summary>
		private IEnumerator ActionScaleToMax()
		{
			//for debugging
			if(this.scaleDuration == 0)
			{
				this.transform.localScale = this.max;
				yield break;

			}

			this.startScale =  this.transform.localScale;
			float currentTime = 0f;
			while(Vector3.Distance(this.max, this.transform.localScale) >= 0.01f && currentTime <= this.scaleDuration)
			{
				float amt = currentTime / this.scaleDuration;
				amt = Mathf.Clamp01(amt);

				currentTime += Time.deltaTime;

				this.transform.localScale = Vector3.Lerp(this.startScale, this.max, amt);

				yield return null;
			}

			yield break;
		}

		/// <summary>
		/// Same steps as the scale to max, but toward min.
		/// </summary>
		private IEnumerator ActionScaleToMin()
		{
			//for debugging
			if(this.scaleDuration == 0)
			{
				this.transform.localScale = this.min;
				yield break;
			}

			this.startScale =  this.transform.localScale;
			float currentTime = 0f;
			while(Vector3.Distance(this.transform.localScale, this.min) >= 0.01f && currentTime <= this.scaleDuration)
			{
				float amt = currentTime / this.scaleDuration;
				amt = Mathf.Clamp01(amt);

				currentTime += Time.deltaTime;

				this.transform.localScale = Vector3.Lerp(this.startScale, this.min, amt);

				yield return null;
			}

			yield break;

		}

		//Dont use this one
		private IEnumerator ActionScaleRepeatMinMax()
		{
       
			yield break;
		} 

		private IEnumerator ActionScaleRepeatMaxMin()
		{
			int repeatCount = 0;

			int incr = 1;
			// A negative repeat leaves repeatCount at 0, so the loop runs until stopped; repeat 0
			// runs no cycle and repeat 2 runs two max-then-min cycles.
			if(this.repeat < 0)
			{
				incr = 0;
			}

			while(this.repeat < 0 || repeatCount < this.repeat)
			{

				repeatCount +=incr;
				//to max
				//for debugging
				if(this.scaleDuration == 0)
				{
					// A zero duration snaps to max without yielding, but the repeatInterval wait
					// below still runs.
					this.transform.localScale = this.max;
					
				}
				else
				{
					// Taken afresh for each half, so max and min can be reached from any starting
					// size.
					this.startScale =  this.transform.localScale;
					float currentTime = 0f;
					// This loop has no time limit; it ends only once the scale is within 0.01 of
					// max.
					while(Vector3.Distance(this.max, this.transform.localScale) >= 0.01f)
					{
						float amt = Mathf.Clamp01(currentTime / this.scaleDuration);
            			// Smoothstep easing 3t² − 2t³: t = 0.5 gives 0.5 and t = 0.25 gives 0.156;
            			// t is held at 1, so the last step lands on the target.
            			amt = (amt)*(amt)* (3 - 2*(amt));

						currentTime += Time.deltaTime;
						this.transform.localScale = Vector3.Lerp(this.startScale, this.max, amt);

						yield return null;
					}
				}

				// A wait follows each half, so one cycle takes about two scaleDurations plus two
				// repeatIntervals.
				yield return new WaitForSeconds(this.repeatInterval);

				//to min
				//for debugging
				if(this.scaleDuration == 0)
				{
					this.transform.localScale = this.min;
				}
				else
				{
					this.startScale =  this.transform.localScale;
					float currentTime = 0f;
					while(Vector3.Distance(this.transform.localScale, this.min) >= 0.01f)
					{
						float amt = Mathf.Clamp01(currentTime / this.scaleDuration);
						amt = (amt)*(amt)* (3 - 2*(amt));

						currentTime += Time.deltaTime;
						this.transform.localScale = Vector3.Lerp(this.startScale, this.min, amt);

						yield return null;
					}
				}

				yield return new WaitForSeconds(this.repeatInterval);

			}

			yield break;

		}



		public void ScaleToMax()
		{
		}

		public void ScaleToMin()
		{
		}

		public void ScaleRepeatMaxMin()
		{
		}

		public void ScaleRepeatMinMax()
		{
		}
	}
}
