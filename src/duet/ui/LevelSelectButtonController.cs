/*
 * Holds the level grid buttons. The controller stores its level and difficulty in LevelController
 * and loads the level scene when clicked. It also swaps its sprite to mark the current level. The
 * scaler pulses a button between two scales while isAnimate is set.
 */
using UnityEngine;
using UnityEngine.UI;
using duet.util;

namespace duet.ui {
	[RequireComponent(typeof(Button))]
	public class LevelSelectButtonController : MonoBehaviour {

		public int level = 0;
		public int difficulty = 0;

		public Sprite spriteUnlocked;
		public Sprite lastUnlocked;

		public LoadOnClick loadOnClick;

		// Use this for initialization
		void Start () {
			GetComponent<Button>().onClick.AddListener(Onclick);
		}

		public void Onclick() {
			LevelController.LevelSelected = level;
			LevelController.DifficultySelected = difficulty;
			loadOnClick.LoadLevel();
		}

		public void SetText(string text) {
			GetComponentInChildren<Text>().text = text;
		}

		public void Select() {
			GetComponent<Image>().sprite = lastUnlocked;
		}

		public void Deselect() {
			GetComponent<Image>().sprite = spriteUnlocked;
		}
	}

	public class LevelSelectButtonScaler : MonoBehaviour {

		public Vector3 expandTo;
		public Vector3 shrinkTo; 
		public float expandTime;
		public float shrinkTime;
		public bool isAnimate = false;

		float currentTime = 0;
		Vector3 from;

		bool isExpand = true;

		void Start() {
			// Captures the scale at start as the starting point of the first expansion.
			from = transform.localScale;
		}

		void Update() {
			if (isAnimate) {
				if (isExpand) {
					currentTime = currentTime + Time.deltaTime;
					// Lerp clamps t at 1, so once currentTime reaches expandTime the scale equals
					// expandTo and the phase flips. For example, an expandTime of 0.5 flips after
					// half a second.
					transform.localScale = Vector3.Lerp(from, expandTo, currentTime / expandTime);
					if (transform.localScale == expandTo) {
						isExpand = false;
						currentTime = 0;
						from.Set(expandTo.x, expandTo.y, expandTo.z);
					}
				} else {
					currentTime = currentTime + Time.deltaTime;
					transform.localScale = Vector3.Lerp(from, shrinkTo, currentTime / shrinkTime);
					if (transform.localScale == shrinkTo) {
						isExpand = true;
						currentTime = 0;
						from.Set(shrinkTo.x, shrinkTo.y, shrinkTo.z);
					}
				}
			}
		}

	}
}
