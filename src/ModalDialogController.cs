/*
 * Shows and hides a dialog through its CanvasGroup alpha: Open, Close, Confirm and Cancel each set
 * isOpen, run the transition chosen by the transition field and then raise their matching event.
 * Fades run as named coroutines that stop each other, so closing interrupts an opening fade, and
 * each fade raises its own completion event when done. An optional overlay with an ImageTween
 * fades along with the dialog for some transitions, and auto close schedules Close a fixed time
 * after Open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup))]
public class ModalDialogController : MonoBehaviour, IModalDialog
{
    public delegate void OnConfirm();
    public delegate void OnCancel();
    public delegate void OnOpen();
    public delegate void OnClose();
    public delegate void OnFadeInComplete();
    public delegate void OnFadeOutComplete();

    /// <summary>
    /// Values are bit flags (fade 2, scale 4, fadeAndScale 6), but the switches below match each
    /// value exactly rather than testing bits, so scale alone changes no alpha.
    /// </summary>
    public enum Transition
    {
        none            = 0,
        fade            = 1 << 1,
        scale           = 1 << 2,
        fadeAndScale    = fade | scale
    }

    /// <summary>
    /// Set before any transition runs, so IsOpen reports the target state even while a fade is
    /// still in progress.
    /// </summary>
    protected bool isOpen = false;
    protected CanvasGroup canvasGroup;

    public GameObject overlay;

    public Transition transition;

    public float fadeInTime;
    public float fadeOutTime;

    //alpha is from 0-1
    public float fadeInAlpha = 1f;
    public float fadeOutAlpha = 0f;

    public bool isAutoClose = false;
    public float autoCloseAfter = 1f;     //Wait time(in second) before modal is closed

    public event OnConfirm OnConfirmEvent;
    public event OnCancel OnCancelEvent;
    public event OnOpen OnOpenEvent;
    public event OnClose OnCloseEvent;
    public event OnFadeInComplete OnFadeInCompleteEvent;
    public event OnFadeOutComplete OnFadeOutCompleteEvent;

	void Awake()
	{
        canvasGroup = this.GetComponent<CanvasGroup>();
	}

	// Use this for initialization
	void Start () {

	}
	
    public bool IsAutoClose()
    {
        return isAutoClose;
    }

    public void SetAutoClose(bool autoClose)
    {
        this.isAutoClose = autoClose;
    }

    public bool IsOpen()
    {
        return isOpen;
    }

    public virtual void Open()
    {
        this.isOpen = true;
        // Activating here also covers the none and scale cases, which start no coroutine.
        this.gameObject.SetActive(true);

        switch(transition)
        {
            case Transition.none:
                // With no transition the dialog is shown fully opaque at once, regardless of
                // fadeInAlpha.
                canvasGroup.alpha = 1f;
                break;

            case Transition.fade:
                this.FadeIn();
                if(overlay != null)
                {
                    // The overlay must carry an ImageTween, or GetComponent returns null and this
                    // call throws.
                    overlay.GetComponent<ImageTween>().FadeIn();
                }
                break;

            case Transition.fadeAndScale:
                this.FadeIn();
                if(overlay != null)
                {
                    overlay.GetComponent<ImageTween>().FadeIn();
                }
                break;
            case Transition.scale:
                break;

        }

        if(OnOpenEvent != null)
        {
            OnOpenEvent();
        }

        // The auto close waits autoCloseAfter seconds and then calls Close, so it raises
        // OnCloseEvent rather than the confirm or cancel events.
        if(isAutoClose) {
            this.StartCoroutine("ActionAutoClose");
        }
    }

    public virtual void Close()
    {
        this.isOpen = false;

        switch(transition)
        {
            case Transition.none:
                // Alpha is zeroed as well as the object hidden, so a later fade-in starts from 0.
                this.gameObject.SetActive(false);
                canvasGroup.alpha = 0f;
                break;

            case Transition.fade:
                this.FadeOut();
                if(overlay != null)
                {
                    overlay.GetComponent<ImageTween>().FadeOut();
                }
                break;

            case Transition.fadeAndScale:
                this.FadeOut();
                break;
            case Transition.scale:
                break;

        }

        if(OnCloseEvent != null)
        {
            OnCloseEvent();
        }
    }

    /// <summary>
    /// Hides the dialog with the same steps as Close, then raises OnConfirmEvent instead of
    /// OnCloseEvent.
    /// </summary>
    public virtual void Confirm()
    {
        this.isOpen = false;

        switch (transition)
        {
            case Transition.none:
                this.gameObject.SetActive(false);
                canvasGroup.alpha = 0f;
                break;

            case Transition.fade:
                this.FadeOut();
                if(overlay != null)
                {
                    overlay.GetComponent<ImageTween>().FadeOut();
                }
                break;
            case Transition.fadeAndScale:
                this.FadeOut();
                break;
            case Transition.scale:
                break;

        }

        if (OnConfirmEvent != null)
        {
            OnConfirmEvent();
        }
    }

    /// <summary>
    /// Uses the same hiding steps as Close, except the overlay is not faded under any transition,
    /// then raises OnCancelEvent.
    /// </summary>
    public void Cancel()
    {
        this.isOpen = false;

        switch(transition)
        {
            case Transition.none:
                this.gameObject.SetActive(false);
                canvasGroup.alpha = 0f;
                break;

            case Transition.fade:
                this.FadeOut();
                break;

            case Transition.fadeAndScale: 
                this.FadeOut();
                break;

            case Transition.scale:
                break;

        }
        if (OnCancelEvent != null)
        {
            OnCancelEvent();
        }
    }

    protected void FadeIn()
    {
        this.gameObject.SetActive(true);
        this.StopCoroutine("ActionFadeOut");
        this.StartCoroutine("ActionFadeIn");
    }

    protected void FadeOut()
    {
        this.StopCoroutine("ActionFadeIn");
        this.StartCoroutine("ActionFadeOut");
    }

    private IEnumerator ActionFadeIn()
    {
        // A zero fadeInTime snaps alpha and still raises the completion event, so listeners are
        // notified on both paths.
        if(fadeInTime == 0f)
        {
            this.canvasGroup.alpha = fadeInAlpha;

            this.FireFadeInComplete();

            yield break;
        }


        float fromAlpha = this.canvasGroup.alpha;
        float currentTime = 0f;
        // If alpha already meets fadeInAlpha the loop is skipped and completion fires at once;
        // otherwise Lerp clamps amt to 1, so alpha reaches the target exactly. With fadeInTime 0.5
        // and 0.1 s frames from 0 to 1, alpha goes 0, 0.2, 0.4, 0.6, 0.8, 1.
        while( this.canvasGroup.alpha < fadeInAlpha )
        {
            float amt = currentTime / fadeInTime;
            amt = Mathf.Clamp01(amt);

            currentTime += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(fromAlpha, fadeInAlpha, amt);

            yield return null;
        }

        this.FireFadeInComplete();
        yield break;
    }

    private IEnumerator ActionFadeOut()
    {
        if(fadeOutTime == 0f)
        {
            this.canvasGroup.alpha = fadeOutAlpha;
            this.FireFadeOutComplete();
            yield break;
        }

        float fromAlpha = this.canvasGroup.alpha;
        float currentTime = 0.0f;
        // Mirrors the fade-in loop downward; only once alpha reaches fadeOutAlpha is the object
        // deactivated and OnFadeOutCompleteEvent raised.
        while (this.canvasGroup.alpha > fadeOutAlpha)
        {
            float amt = currentTime / fadeOutTime;
            amt = Mathf.Clamp01(amt);

            currentTime += Time.deltaTime;

                      
            canvasGroup.alpha = Mathf.Lerp(fromAlpha, fadeOutAlpha, amt);

            yield return null;

        }

        this.gameObject.SetActive(false);
        this.FireFadeOutComplete();
        yield break;
    }

    private IEnumerator ActionAutoClose()
    {
        // This wait runs on this object, so deactivating the object before it ends stops it and
        // Close is never called.
        yield return new WaitForSeconds(autoCloseAfter);
        this.Close();
        yield break;
    }

    public void FireFadeInComplete()
    {
         if(OnFadeInCompleteEvent != null) { OnFadeInCompleteEvent(); }
    }

    public void FireFadeOutComplete()
    {
         if(OnFadeOutCompleteEvent != null) { OnFadeOutCompleteEvent(); }
    }
}
