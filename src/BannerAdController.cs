using GoogleMobileAds.Api;
using UnityEngine;

public class BannerAdController : MonoBehaviour
{
    private const string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

    private BannerView bannerView;

    /// <summary>
    /// The banner is made here, not in Start, because the scenes call ShowBannerAd and
    /// HideBannerAd from their own Start.
    /// </summary>
    void Awake()
    {
        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        this.bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowBannerAd()
    {
        this.bannerView.Show();
    }

    public void HideBannerAd()
    {
        this.bannerView.Hide();
    }
}
