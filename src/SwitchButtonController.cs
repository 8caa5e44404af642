/*
 * Toggles a button between on and off visuals by enabling one Image and Text pair and disabling
 * the other, limited to whichever of images and text the flags allow. Start applies the flags and
 * forces the on state, then SwitchButton flips the state on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchButtonController : MonoBehaviour {

    public bool hasImage;
    public bool hasText;

    public Image onImage;
    public Image offImage;
    public Text onText;
    public Text offText;

    private bool isOn = true;

	// Use this for initialization
	void Start () {
        // All four references are used here whatever the flags say, so each must be assigned or
        // Start fails.
        this.onImage.enabled = this.hasImage;
        this.offImage.enabled = this.hasImage;

        this.onText.enabled = this.hasText;
        this.offText.enabled = this.hasText;

        // Set through the property, not the field, so the visible pair matches the state from the
        // first frame.
        this.IsSwitchOn = true;
	}

    public bool IsSwitchOn
    {
        set
        {
            this.isOn = value;
            // With the image flag false, both images stay disabled from Start because this branch
            // is skipped.
            if(this.HasImage)
            {
                this.onImage.enabled = value;
                this.offImage.enabled = !value;
            }

            if(this.HasText)
            {
                this.onText.enabled = value;
                this.offText.enabled = !value;    
            }
        }

        get
        {
            return this.isOn;
        }
    }

    public bool HasImage
    {
        set
        {
            this.hasImage = value;
        }
        get
        {
            return this.hasImage;
         }
    }

    public bool HasText
    {
        set
        {
            this.hasText = value;
        }

        get
        {
            return this.hasText;
        }
    }

    public void SwitchButton()
    {
        this.IsSwitchOn = !this.IsSwitchOn;
    }
}
