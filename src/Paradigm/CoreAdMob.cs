using UnityEngine;
using GoogleMobileAds.Api;

namespace Paradigm
{
    /// <summary>
    /// Shows the ads. networkEnable follows the device's network, read once a frame.
    /// </summary>
    public class CoreAdMob : MonoBehaviourSingleton<CoreAdMob>
    {
        public static bool networkEnable;

        [Header("Data")]
        public string appId;
        public string interstitialId;
        public string rewardId;

        private InterstitialAd interstitial;

        protected override void Awake()
        {
            base.Awake();
            MobileAds.Initialize(appId);
            Update();
        }

        private void Update()
        {
            networkEnable = Application.internetReachability != NetworkReachability.NotReachable;
        }

        public void CellVideoAdv()
        {
            if (interstitial != null)
            {
                interstitial.Destroy();
            }
            interstitial = new InterstitialAd(interstitialId);
            interstitial.LoadAd(new AdRequest.Builder().Build());
            interstitial.Show();
        }

        /// <summary>
        /// Shows a rewarded ad and returns it; its OnAdRewarded comes once it was watched.
        /// </summary>
        public RewardBasedVideoAd CellRewardAdv()
        {
            RewardBasedVideoAd rewardAd = new RewardBasedVideoAd();
            rewardAd.LoadAd(new AdRequest.Builder().Build(), rewardId);
            rewardAd.Show();
            return rewardAd;
        }
    }
}
