// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): ads are "shown" as a line of text; a reward comes only when the host says the video was watched. Not the real package.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }

        internal static bool Load() => Application.internetReachability != NetworkReachability.NotReachable;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        /// <summary>Stand-in only: the rewarded video on screen now, or null.</summary>
        public static RewardBasedVideoAd Showing { get; private set; }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = MobileAds.Load();

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Console.WriteLine("[ad] rewarded video shown");
                Showing = this;
            }
        }

        /// <summary>Stand-in only (host): the player watched the video to the end; clears Showing, then rewards.</summary>
        public void WatchToEnd()
        {
            if (Showing == this)
            {
                Showing = null;
            }
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request) => loaded = MobileAds.Load();
        public void Destroy() => loaded = false;

        /// <summary>Shows the loaded ad; the stand-in's player closes it at once.</summary>
        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Console.WriteLine("[ad] interstitial shown");
            }
        }
    }
}
