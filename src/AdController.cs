using CustomClass;
using UnityEngine;

/// <summary>
/// The rules for which ad follows a game over.
/// </summary>
public class AdController : MonoBehaviour
{
    /// <summary>
    /// Rewarded videos watched this round; GameController resets it in Start.
    /// </summary>
    public int awardVideoWatchCount;

    public InterstitialAdController interstitialAdController;
    public AwardedVideoAdController awardedVideoAdController;

    public bool IsAwardVideoWatched
    {
        get;
        private set;
    }

    public bool IsReady()
    {
        return this.awardedVideoAdController.IsReady();
    }

    public bool IsShowAwardVideo(int score)
    {
        return score >= R.minScoreToShowVideoAd;
    }

    /// <summary>
    /// Interstitials are shown only once a game over has been counted this session.
    /// </summary>
    public bool IsShowInterstitial()
    {
        return AppStart.Instance.GameOverCountThisSession > 0;
    }

    public void AwardedVideoWatched()
    {
        this.IsAwardVideoWatched = true;
    }
}
