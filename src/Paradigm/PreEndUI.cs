/*
 * Handles the continue screen's two buttons. Continuing respawns through GameManager, at once with
 * premium or after a rewarded ad, and ending calls EndGame.
 */
using System;
using GoogleMobileAds.Api;

namespace Paradigm
{
    /// <summary>
    /// Offers one continue after a death: a rewarded ad, or at once with premium.
    /// </summary>
    public class PreEndUI : WindowControll
    {
        public void OnContinue()
        {
            if (Globals.Instance.coreProfile.premium)
            {
                MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.RespawnGame();
                return;
            }

            RewardBasedVideoAd getAdv = MonoBehaviourSingleton<CoreAdMob>.Instance.CellRewardAdv();
            // The respawn waits for the ad's reward event, and without that event the run does not
            // continue.
            getAdv.OnAdRewarded += OnRewarded;
        }

        public void OnEnd()
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.EndGame();
        }

        void OnRewarded(object sender, EventArgs args)
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.RespawnGame();
        }
    }
}
