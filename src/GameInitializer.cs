/*
 * Forces the camera to a 1080:1920 aspect on screens narrower than that.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GameInitializer : MonoBehaviour
{
    float targetAspect = 1080f / 1920f;
    // Use this for initialization
    void Start()
    {
        float windowAspect = (float)Screen.width / Screen.height;

        float scaleHeight = windowAspect / targetAspect;
        Camera camera = GetComponent<Camera>();

        // For example, 720x1600 gives 0.45 / 0.5625 = 0.8, which is below 1, so the 0.5625 aspect
        // is forced.
        if (scaleHeight < 1.0f)
            camera.aspect = targetAspect;

    }

  
}
