/*
 * Game-over screen that counts distance, record and souls up frame by frame, offers a doubled soul
 * reward and may show a video ad. SetInfo starts the count-up coroutine. The counters valueDist,
 * valueRecordDist and valueSouls persist, so a later SetInfo resumes from the values already
 * shown. Doubling is applied directly for premium profiles. Otherwise it goes through DelayAds,
 * which shows the Ads window, requests a rewarded video and grants the bonus in OnActiveBooster.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GoogleMobileAds.Api;

namespace Paradigm
{
    public class EndUI : WindowControll
    {
        public TextMeshProUGUI txtDistance, txtSouls, txtRecord;

        public GameObject doubleBonus;

        public Image imgNew;

        /// <summary>
        /// Currently displayed values. They start at zero and only grow, and both doubling paths
        /// reuse them as the amounts to grant.
        /// </summary>
        int valueDist, valueRecordDist, valueSouls;

        private void Awake()
        {
            imgNew.enabled = false;
        }

        private void Start()
        {
            if (!Globals.Instance.coreProfile.premium)
            {
                // Random.Range with ints excludes the upper bound, so the threshold is anywhere
                // from 5 to 9 sessions.
                if (MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.sessionCounterAdv >= UnityEngine.Random.Range(5, 10))
                {
                    MonoBehaviourSingleton<CoreAdMob>.Instance.CellVideoAdv();
                    MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.sessionCounterAdv = 0;
                }
            }
        }

        public void SetInfo(int curDist, int recordDist, int souls, bool bonus = false)
        {
            StartCoroutine(AnimStatistic(curDist, recordDist, souls, bonus));
        }

        IEnumerator AnimStatistic(int curDist, int recordDist, int souls, bool bonus = false)
        {
            yield return new WaitForSeconds(.3f);

            // Adds one per frame, so a distance of 120 takes about 120 frames to display.
            while (curDist > valueDist)
            {
                yield return new WaitForEndOfFrame();
                SetString(txtDistance, (++valueDist).ToString());
            }

            yield return new WaitForSeconds(.1f);

            // On a new record the record counter runs up to the current distance and imgNew is
            // shown; otherwise it runs up to the old record.
            if (curDist > recordDist)
            {
                imgNew.enabled = true;

                while (curDist > valueRecordDist)
                {
                    yield return new WaitForEndOfFrame();
                    SetString(txtRecord, (++valueRecordDist).ToString());
                }
            }
            else
            {
                while (recordDist > valueRecordDist)
                {
                    yield return new WaitForEndOfFrame();
                    SetString(txtRecord, (++valueRecordDist).ToString());
                }
            }

            yield return new WaitForSeconds(.1f);

            while (souls > valueSouls)
            {
                yield return new WaitForEndOfFrame();
                SetString(txtSouls, "+" + (++valueSouls).ToString());

                if (CoreAdMob.networkEnable)
                {
                    // The threshold is rolled again on every frame of the count and falls between
                    // 15 and 29. So 29 or more souls always reveal the offer, fewer than 15 never
                    // do unless bonus is set, and values in between have a chance that grows with
                    // each frame.
                    if (bonus || souls >= UnityEngine.Random.Range(15, 30))
                    {
                        SetActive(doubleBonus, true);
                    }
                }
            }

            // Resets the double-bonus session counter only when a forced bonus was offered while
            // the network was available.
            if(CoreAdMob.networkEnable && bonus)
            {
                MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.sessionCounterDoubleBonus = 0;
            }
        }

        public void OnDoudleMoney()
        {
            if (!Globals.Instance.coreProfile.premium)
            {
                StartCoroutine(DelayAds());
            }
            else
            {
                Globals.Instance.coreProfile.money += valueSouls;
                // Passes the current values as targets, so only the souls line moves; for example,
                // 12 shown souls count on up to 24.
                SetInfo(valueDist, valueRecordDist, valueSouls * 2, false);

                SetActive(doubleBonus, false);
            }

            
        }

        IEnumerator DelayAds()
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(TTypeWindow.Ads, true);
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(TTypeWindow.Ads).GetComponent<AdsUI>().StartAds();

            // Waits for the Ads window animation before requesting the rewarded video, then allows
            // that length plus five seconds before closing the window.
            yield return new WaitForSeconds(MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(TTypeWindow.Ads).GetComponent<AdsUI>().defaultTimer);

            RewardBasedVideoAd getAdv = MonoBehaviourSingleton<CoreAdMob>.Instance.CellRewardAdv();
            getAdv.OnAdRewarded += OnActiveBooster;

            yield return new WaitForSeconds(MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(TTypeWindow.Ads).GetComponent<AdsUI>().defaultTimer + 5);

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(TTypeWindow.Ads).GetComponent<AdsUI>().StopAds();
        }

        /// <summary>
        /// Rewarded-video callback that grants valueSouls again, recounts souls up to double,
        /// closes the Ads window and hides the offer.
        /// </summary>
        void OnActiveBooster(object sender, System.EventArgs args)
        {
            Globals.Instance.coreProfile.money += valueSouls;
            SetInfo(valueDist, valueRecordDist, valueSouls * 2, false);

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(TTypeWindow.Ads).GetComponent<AdsUI>().StopAds();

            SetActive(doubleBonus, false);
        }

        public void OnHome()
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.Home();

            // Home uses a narrower threshold than Start, either 5 or 6 sessions.
            if (MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.sessionCounterAdv >= UnityEngine.Random.Range(5, 7))
            {
                MonoBehaviourSingleton<CoreAdMob>.Instance.CellVideoAdv();
                MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.sessionCounterAdv = 0;
            }
        }

        public void OnPlay()
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.RePlay();
        }
    }
}
