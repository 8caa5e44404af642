/*
 * Swaps the on-screen instruction by fading the current text out and then, when new text is
 * pending, fading the new text back in. pendingText is read by the fade-out coroutine when it
 * finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InstructionController : MonoBehaviour {
  public Text txtInstruction;
  Color txtColor;
  string pendingText;

  // Use this for initialization
  void Start() {
    // Starts fully transparent white, so nothing shows until the first fade-in.
    txtColor = new Color(1f, 1f, 1f, 0f);
    txtInstruction.color = txtColor;
  }

  public void ShowInstruction(string text) {
    this.pendingText = text;
    StartCoroutine("FadeOutText");
  }

  public void HideInstruction() {
    this.pendingText = null;
    StartCoroutine("FadeOutText");
  }

  IEnumerator FadeInText() {

    float alpha = 0.0f;
    float inc = 0.01f;

    // With a step of 0.01 per frame, the fade-in takes about 100 frames.
    while (alpha <= 1) {
      txtInstruction.color = new Color(1f, 1f, 1f, alpha);
      alpha += inc;
      yield return null;
    }

    yield return new WaitForSeconds(3.0f);
  }

  IEnumerator FadeOutText() {

    float alpha = 1f;
    float dec = 0.02f;

    // Always starts from opaque, and at 0.02 per frame the fade-out takes about 50 frames.
    while (alpha >= 0.0f) {
      txtInstruction.color = new Color(1f, 1f, 1f, alpha);
      alpha -= dec;
      yield return null;
    }

    txtColor = new Color(1f, 1f, 1f, 0f);
    // A hide leaves no text, so it stays faded out.
    if (pendingText == null)
      yield break;
    txtInstruction.text = pendingText;

    StartCoroutine("FadeInText");
  }
}
