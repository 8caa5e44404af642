using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class InterstitialAdController : MonoBehaviour
{
    private const string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    private InterstitialAd interstitial;

    /// <summary>
    /// Loads a new interstitial, which is shown as soon as it has loaded.
    /// </summary>
    public void RequestInterstitialAd()
    {
        this.interstitial = new InterstitialAd(adUnitId);
        this.interstitial.OnAdLoaded += HandleAdLoaded;
        this.interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void HandleAdLoaded(object sender, EventArgs args)
    {
        this.interstitial.Show();
    }
}
