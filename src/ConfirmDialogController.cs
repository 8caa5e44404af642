/*
 * Drives a confirm/cancel dialog by toggling one GameObject and keeping an open flag in step with
 * it, then raising a C# event after each change so listeners see the new state. Open and Close
 * raise the open and close events. Confirm and Cancel hide the dialog and raise only their own
 * event, not the close event.
 */
using UnityEngine;

public class ConfirmDialogController : MonoBehaviour, IModalDialog {

	public delegate void ConfirmEvent();
    public event ConfirmEvent onConfirm;

	public delegate void CancelEvent();
    public event CancelEvent onCancel;

	public delegate void DialogOpenEvent();
    public event DialogOpenEvent onOpenDialog;

    public delegate void DialogCloseEvent();
    public event DialogCloseEvent onCloseDialog;

    public GameObject dialog;

    protected bool isOpen = false;

    public void FireConfirmEvent() {
		if (onConfirm != null) {
            onConfirm();
        }
	}
	
	public void FireCencelEvent() {
		if (onCancel != null) {
            onCancel();
        }
	}

    public void FireDialogOpen() {
		if (onOpenDialog != null) {
            onOpenDialog();
        }
	}

    public void FireDialogClose() {
		if (onCloseDialog != null) {
            onCloseDialog();
        }
	}

	/// <summary>
	/// Starts hidden whatever state the scene saved, so the flag and the object agree from the
	/// first frame.
	/// </summary>
	void Start () {
		isOpen = false;
		dialog.SetActive(false);
	}

	public bool IsOpen() {
		return isOpen;
	}

	public void Open() {
		dialog.SetActive(true);
		isOpen = true;

		FireDialogOpen();
	}

	public void Close() {
		dialog.SetActive(false);
		isOpen = false;

		FireDialogClose();
	}

	public void Confirm() {
		dialog.SetActive(false);
		isOpen = false;
		FireConfirmEvent();
	}

	public void Cancel() {
		dialog.SetActive(false);
		isOpen = false;
		FireCencelEvent();
	}
}
