using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Keeps one rewarded video loaded; watching it gives the player a life through lifeGiver.
/// </summary>
public class AwardedVideoAdController : MonoBehaviour
{
    private const string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";

    public LifeGiver lifeGiver;

    private RewardedAd rewardedAd;

    void Start()
    {
        this.LoadAwardedVideo();
    }

    public bool IsReady()
    {
        return this.rewardedAd.IsLoaded();
    }

    public void ShowAwardedVideo()
    {
        if (this.rewardedAd.IsLoaded())
        {
            this.rewardedAd.Show();
        }
    }

    /// <summary>
    /// A video plays only once, so each close loads a new one for the next offer.
    /// </summary>
    private void LoadAwardedVideo()
    {
        this.rewardedAd = new RewardedAd(adUnitId);
        this.rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        this.rewardedAd.OnAdClosed += HandleAdClosed;
        this.rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    private void HandleUserEarnedReward(object sender, Reward reward)
    {
        this.lifeGiver.GiveLife(1);
    }

    private void HandleAdClosed(object sender, EventArgs args)
    {
        this.LoadAwardedVideo();
    }
}
