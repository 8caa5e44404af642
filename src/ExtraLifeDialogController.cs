/*
 * Extends the modal dialog with a countdown. Opening restarts it, and its completion reveals the
 * cancel object. Closing or confirming stops it and hides cancel again, so cancel appears only
 * after the countdown runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraLifeDialogController : ModalDialogController {
	
	public GameObject cancel;
	public CountDown countDown;

	// Use this for initialization
	void Start () {
		countDown.OnCompleteCountDown += OnCompleteCountDownEventHandler;
	}

	public override void Open() {
		base.Open();
		countDown.StartCountDown();
	}

	public override void Close() {
		base.Close();
		countDown.StopCountDown();
		cancel.SetActive(false);
	}

	public override void Confirm() {
		base.Confirm();
		countDown.StopCountDown();
		cancel.SetActive(false);
	}

	void OnCompleteCountDownEventHandler() {
		cancel.SetActive(true);
	}
}
