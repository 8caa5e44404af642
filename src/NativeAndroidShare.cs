/*
 * Opens the Android share sheet with a fixed subject and body of plain text, going through the
 * Java bridge to build a send intent and launch a chooser from the current activity; on any other
 * platform ActionShare does nothing.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class NativeAndroidShare : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//Action share
	public void ActionShare()
	{
        string subject = "I challenge you to beat my high score inDuet Endless";
        string body = "I challenge you to beat my high score inDuet EndlessGet the Fire Block app from the link below.\n\nhttps://play.google.com/store/apps/details?id=com.jaltedex.duet&hl=en";
        // The Java classes exist only on Android, so every bridge call is kept inside this
        // platform check.
        if (Application.platform == RuntimePlatform.Android)
        {
            // Each Intent setter returns the intent itself, which is why the
            // Call<AndroidJavaObject> form is used and the result discarded.
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
            intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
            intent.Call<AndroidJavaObject>("setType", "text/plain");
            intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", body);
            intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.SUBJECT", subject);
            // createChooser is a static Java method called through the intent object; the chooser
            // is then started from the Unity player's current activity, which supplies the context
            // needed to launch it.
            AndroidJavaObject jChooser = intent.CallStatic<AndroidJavaObject>("createChooser", intent, "Share");


            AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jClass.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", jChooser);
        }

	}

}
