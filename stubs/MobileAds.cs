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

        internal static bool Load(object ad, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            bool reachable = Application.internetReachability != NetworkReachability.NotReachable;
            if (reachable)
            {
                loaded?.Invoke(ad, EventArgs.Empty);
            }
            else
            {
                failed?.Invoke(ad, new AdFailedToLoadEventArgs { Message = "No internet connection" });
            }
            return reachable;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        /// <summary>Stand-in only: the rewarded video on screen now, or null.</summary>
        public static RewardBasedVideoAd Showing { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
#pragma warning disable CS0067
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public void LoadAd(AdRequest request, string adUnitId) => loaded = MobileAds.Load(this, OnAdLoaded, OnAdFailedToLoad);
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Console.WriteLine("[ad] rewarded video shown");
                Showing = this;
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Stand-in only (host): the player watched the video to the end; clears Showing, rewards, then closes it.</summary>
        public void WatchToEnd()
        {
            if (Showing == this)
            {
                Showing = null;
            }
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request) => loaded = MobileAds.Load(this, OnAdLoaded, OnAdFailedToLoad);
        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        /// <summary>Shows the loaded ad; the stand-in's player closes it at once, so OnAdClosed follows.</summary>
        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Console.WriteLine("[ad] interstitial shown");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
