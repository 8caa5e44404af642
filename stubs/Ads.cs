// Stand-in for the Google Mobile Ads service: loading succeeds at once; showing prints and reports closed.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static int initializations;

        public static void Initialize(string appId)
        {
            initializations++;
            Console.WriteLine("[ads] initialize " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder()
            {
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[ads] banner loaded");
        }

        public void Show()
        {
            Console.WriteLine("[ads] banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("[ads] banner hidden");
        }
    }

    // Full-screen ads: loading succeeds at once; showing prints it and reports it closed.
    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        protected virtual string Kind => "interstitial";

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            // Raised synchronously inside LoadAd here, while the real SDK raises it later, after
            // the ad request completes.
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            Console.WriteLine("[ads] " + Kind + " shown");
            loaded = false;
            Watched();
            // Closed at once within Show; a real ad closes when the user dismisses it.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Watched()
        {
        }
    }

    // A rewarded video also reports its reward before it closes.
    public class RewardedAd : InterstitialAd
    {
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId)
        {
        }

        protected override string Kind => "rewarded video";

        protected override void Watched()
        {
            // A fixed reward; the real one comes from the ad unit's settings.
            OnUserEarnedReward?.Invoke(this, new Reward { Type = "life", Amount = 1 });
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }
}
