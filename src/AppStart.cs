/*
 * Records the first AppStart whose Start runs as the static Instance, initializing Mobile Ads once
 * at that moment, and exposes a per-session game-over counter and a debug flag set in the
 * Inspector.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AppStart : MonoBehaviour
{


    public static AppStart Instance { get { return instance; } private set { } }
    private int gameOverCountThisSession;
    private static AppStart instance = null;

    [SerializeField]
    private bool isDebug = false;

    private static bool isInitiated = false;


    // Use this for initialization
    void Start()
    {
        if(isDebug)
        {
            Debug.Log("AppStart.Start(): app is in debug mode");
        }

        // Later AppStart objects skip this block, so ads are initialized only once.
        if (instance == null)
        {
            instance = this;
            isInitiated = true;

            MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        }
        
    }

    public int GameOverCountThisSession
    {
        set { this.gameOverCountThisSession = value; }
        get { return this.gameOverCountThisSession; }
    }

   

    public bool IsDebug()
    {
        return this.isDebug;
    }


}
