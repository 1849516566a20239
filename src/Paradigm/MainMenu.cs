/*
 * Main menu window that drives a set of timed boosters, each cycling from Default to Active to
 * Couldown and back to Default. InitBoosters gives each booster two slots in the shared world-time
 * timer list and restores its state from them. LoopBoosters runs on each CoreUpdate, shows the
 * remaining time and advances a booster's state when its timer runs out. SelectedBooster starts a
 * booster directly or after a rewarded video. Every state change goes through SwitchState, which
 * sets the timers, updates the booster UI and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace Paradigm
{
    public class MainMenu : WindowControll 
    {
        public List<DataBooster> listBoosters = new List<DataBooster>();

        /// <summary>
        /// Booster chosen in SelectedBooster that OnActiveBooster activates when the rewarded video
        /// pays out.
        /// </summary>
        DataBooster targetDataBooster = new DataBooster();

        /// <summary>
        /// Handle of the fallback DelayAds coroutine, kept so the reward callback can cancel it.
        /// </summary>
        Coroutine delayAds;

        public override void Initialization()
        {
            base.Initialization();

            InitBoosters();
        }

        public override void CoreUpdate()
        {
            base.CoreUpdate();

            LoopBoosters();
        }

        void InitBoosters()
        {
            int counter = 0;

            for (int i = 0; i < listBoosters.Count; i++)
            {
                // Each booster takes two consecutive timer slots: booster 0 uses slots 0 and 1,
                // and booster 2 uses slots 4 and 5. So listDataTime needs at least twice as many
                // entries as there are boosters.
                listBoosters[i].inedexActive = (short)counter++;
                listBoosters[i].inedexCould = (short)counter++;

                listBoosters[i].linkUI.adv = listBoosters[i].adv;

                var resActive = Globals.Instance.coreWorldTime.listDataTime[listBoosters[i].inedexActive].result;
                var resCouldown = Globals.Instance.coreWorldTime.listDataTime[listBoosters[i].inedexCould].result;

                // A running active timer wins over a running cooldown, so a booster restored
                // mid-activation resumes as Active.
                if (resActive.TotalSeconds > 0)
                {
                    listBoosters[i].state = DataBooster.TState.Active;
                    listBoosters[i].linkUI.SwitchState(DataBooster.TState.Active);
                }
                else if (resCouldown.TotalSeconds > 0)
                {
                    listBoosters[i].state = DataBooster.TState.Couldown;
                    listBoosters[i].linkUI.SwitchState(DataBooster.TState.Couldown);
                }
                else
                {
                    listBoosters[i].state = DataBooster.TState.Default;
                    listBoosters[i].linkUI.SwitchState(DataBooster.TState.Default);
                }

                listBoosters[i].linkUI.Initialization(this);
            }
        }

        void LoopBoosters()
        {
            bool isActiveRefresh = false;

            foreach (var cell in listBoosters)
            {
                if (cell.state == DataBooster.TState.Active)
                {
                    var res = Globals.Instance.coreWorldTime.listDataTime[cell.inedexActive].result;

                    // Shows the whole minutes and seconds as a count of seconds; for example, 2
                    // min 5 s shows as 125.
                    SetTimeString(cell.linkUI.txtTime, res.Minutes * 60 + res.Seconds);

                    // Treats one remaining second as finished, so an Active booster moves to
                    // Couldown as soon as its timer reads 1 s or less.
                    if (res.TotalSeconds <= 1)
                    {
                        SwitchState(cell, DataBooster.TState.Couldown);
                    }
                }
                else if(cell.state == DataBooster.TState.Couldown)
                {
                    var res = Globals.Instance.coreWorldTime.listDataTime[cell.inedexCould].result;

                    SetTimeString(cell.linkUI.txtTime, res.Minutes * 60 + res.Seconds);

                    if (res.TotalSeconds <= 1)
                    {
                        SwitchState(cell, DataBooster.TState.Default);
                    }

                    // Marks that some non-Refresh booster is cooling down. Because the flag is
                    // built in the same pass, only Refresh boosters listed after such a booster
                    // see it set.
                    if(cell.type != DataBooster.TType.Refresh)
                        isActiveRefresh = true;
                }
                else if(cell.state == DataBooster.TState.Default)
                {
                    if (cell.type != DataBooster.TType.Refresh)
                    {
                        // A non-Refresh booster in Default can be pressed only while the ad
                        // network is available. A Refresh booster can be pressed only while
                        // another booster's cooldown is there to clear.
                        cell.linkUI.button.interactable = CoreAdMob.networkEnable;
                    }
                    else
                    {
                        cell.linkUI.button.interactable = isActiveRefresh;
                    }
                }
            }
        }

        public void SelectedBooster(BoosterUI target)
        {
            foreach (var cell in listBoosters)
            {
                // Acts on the first booster that matches the pressed UI, and only when that
                // booster is idle; presses on Active or cooling boosters do nothing.
                if(cell.linkUI == target && cell.state == DataBooster.TState.Default)
                {
                    if (cell.adv)
                    {
                        if (!Globals.Instance.coreProfile.premium)
                        {
                            // Non-premium players must watch a rewarded video. The handler is
                            // attached before DelayAds starts, so a reward can activate
                            // targetDataBooster and cancel the fallback.
                            RewardBasedVideoAd getAdv = MonoBehaviourSingleton<CoreAdMob>.Instance.CellRewardAdv();
                            getAdv.OnAdRewarded += OnActiveBooster;

                            targetDataBooster = cell;

                            delayAds = StartCoroutine(DelayAds());
                        }
                        else
                        {
                            targetDataBooster = cell;
                            ActiveBooster(targetDataBooster);
                        }
                    }
                    else
                    {
                        ActiveBooster(cell);
                    }

                    return;
                }
            }
        }

        IEnumerator DelayAds()
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(TTypeWindow.Ads, true);
            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(TTypeWindow.Ads).GetComponent<AdsUI>().StartAds();

            // If no reward arrives within the animation length plus three seconds, this fallback
            // closes the Ads window without activating anything.
            yield return new WaitForSeconds(MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(TTypeWindow.Ads).GetComponent<AdsUI>().defaultTimer + 3);

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(TTypeWindow.Ads).GetComponent<AdsUI>().StopAds();
        }

        void OnActiveBooster(object sender, System.EventArgs args)
        {
            ActiveBooster(targetDataBooster);

            if (delayAds != null)
            {
                StopCoroutine(delayAds);
                delayAds = null;
            }

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.GetWindow(TTypeWindow.Ads).GetComponent<AdsUI>().StopAds();
        }

        void ActiveBooster(DataBooster dataBooster)
        {
            SwitchState(dataBooster, DataBooster.TState.Active);

            if (dataBooster.type == DataBooster.TType.Refresh)
            {
                foreach (var cell in listBoosters)
                {
                    if (cell.type != DataBooster.TType.Refresh && cell.state != DataBooster.TState.Active)
                    {
                        SwitchState(cell, DataBooster.TState.Default);
                    }
                }
            }
        }

        public void SwitchState(DataBooster target, DataBooster.TState newState)
        {
            target.state = newState;

            // Default stops both timers. Active and Couldown each reset their own timer to the
            // configured seconds before starting it.
            if (newState == DataBooster.TState.Default)
            {
                Globals.Instance.coreWorldTime.StopTimer(target.inedexActive);
                Globals.Instance.coreWorldTime.StopTimer(target.inedexCould);
            }
            else if (newState == DataBooster.TState.Active)
            {
                Globals.Instance.coreWorldTime.RefreshTimer(target.inedexActive, target.secondActive);
                Globals.Instance.coreWorldTime.StartTimer(target.inedexActive);
            }
            else if (newState == DataBooster.TState.Couldown)
            {
                Globals.Instance.coreWorldTime.RefreshTimer(target.inedexCould, target.secondCouldown);
                Globals.Instance.coreWorldTime.StartTimer(target.inedexCould);
            }

            target.linkUI.SwitchState(newState);
            Globals.Instance.Save();
        }
    }
}
