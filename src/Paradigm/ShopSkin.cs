/*
 * Skin shop window with one content page per gameplay mode: step 0 is Swap, step 1 is Flappy and
 * step 2 is Gravity. Initialization splits the database skins by mode into three lists, hands each
 * list to a SkinManager page and hides the arrow icon on each page's last skin. Refresh recomputes
 * the buy button and price for the current page whenever the page changes, the window opens or a
 * purchase finishes. Buy charges for the first unbought skin of the current mode, marks it bought
 * and saves, then selects it after the BuySkin dialog's delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Paradigm
{
    public class ShopSkin : WindowControll
    {
        [Header("Data")]
        public InitContent initContent;

        public Color enableColor, disableColor;

        public Image imgPrice;
        public Button buttonBuy;

        public  TextMeshProUGUI txtBuy;
        public TextMeshProUGUI txtPrice;

        /// <summary>
        /// Skins of each mode in database order; GetPrice and Refresh count purchases within these
        /// lists.
        /// </summary>
        List<DataSkin> listSkinSwap = new List<DataSkin>();
        List<DataSkin> listSkinFly = new List<DataSkin>();
        List<DataSkin> listSkinGravity = new List<DataSkin>();

        /// <summary>
        /// Last page seen by CoreUpdate. The value 999 matches no real step, so the first update
        /// always refreshes.
        /// </summary>
        int lookStep = 999;

        public override void Initialization()
        {
            base.Initialization();

            initContent.Initialization();

            for (int i = 0; i < MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin.Count; i++)
            {
                switch (MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[i].type)
                {
                    case PlayerController.TGamePlay.Swap:
                        listSkinSwap.Add(MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[i]);
                        break;
                    case PlayerController.TGamePlay.Flappy:
                        listSkinFly.Add(MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[i]);
                        break;
                    case PlayerController.TGamePlay.Gravity:
                        listSkinGravity.Add(MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[i]);
                        break;
                }
            }

            // Loaded in Swap, Flappy, Gravity order, which is the same order Refresh, Buy and
            // GetPrice use for steps 0 to 2.
            initContent.GetLoad().GetComponent<SkinManager>().LoadList(listSkinSwap);
            initContent.GetLoad().GetComponent<SkinManager>().LoadList(listSkinFly);
            initContent.GetLoad().GetComponent<SkinManager>().LoadList(listSkinGravity);

            for (int i = 0; i < initContent.listContents.Count; i++)
            {
                // Hides the arrow on the last skin entry of every page, so each page needs at
                // least one entry.
                initContent.listContents[i].GetComponent<SkinManager>().listSkins[initContent.listContents[i].GetComponent<SkinManager>().listSkins.Count - 1].iconArrow.enabled = false;
            }
        }

        public override void CoreUpdate()
        {
            base.CoreUpdate();

            initContent.CoreUpdate();

            if (lookStep != initContent.step)
            {
                Refresh();
                lookStep = initContent.step;
            }
        }

        public override void Open()
        {
            base.Open(); 
            // Opening the window always returns to the first page before refreshing.
            initContent.SwapForest(0);
            Refresh();
        }

        public void Refresh()
        {
            for (int i = 0; i < initContent.listContents.Count; i++)
            {
                initContent.listContents[i].GetComponent<SkinManager>().Refresh();
            }

            PlayerController.TGamePlay targetType = PlayerController.TGamePlay.Swap;

            switch (initContent.step)
            {
                case 0:
                    targetType = PlayerController.TGamePlay.Swap;
                    break;
                case 1:
                    targetType = PlayerController.TGamePlay.Flappy;
                    break;
                case 2:
                    targetType = PlayerController.TGamePlay.Gravity;
                    break;
            }

            // Unbought skins of the current mode; when this list is empty the buy button stays
            // disabled.
            List<DataSkin> offSkin = new List<DataSkin>();

            foreach (var cell in MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin)
            {
                if (cell.type == targetType && cell.buy == false)
                {
                    offSkin.Add(cell);
                }
            }
            

            int index = initContent.step;

            List<DataSkin> targetList = new List<DataSkin>();

            switch (index)
            {
                case 0:
                    targetList = listSkinSwap;
                    break;
                case 1:
                    targetList = listSkinFly;
                    break;
                case 2:
                    targetList = listSkinGravity;
                    break;
            }

            int countBuy = 0;
            for (int i = 0; i < targetList.Count; i++)
            {
                if (targetList[i].buy)
                {
                    countBuy++;
                }
            }

            // The price and its text show only while some skin of this mode is unbought. The
            // button also needs enough money to cover GetPrice.
            if (countBuy < targetList.Count)
            {
                txtBuy.enabled = true;
                txtPrice.enabled = true;
                imgPrice.enabled = true;

                if (offSkin.Count > 0 && Globals.Instance.coreProfile.money >= GetPrice())
                {
                    buttonBuy.interactable = true;
                    txtBuy.color = enableColor;
                }
                else
                {
                    buttonBuy.interactable = false;
                    txtBuy.color = disableColor;
                }
               
                txtPrice.text = GetPrice().ToString();
            }
            else
            {
                buttonBuy.interactable = false;
                txtPrice.enabled = false;
                imgPrice.enabled = false;
                txtBuy.color = disableColor;
            }
        }

        public void Selected(DataSkin dataSkin)
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.SwitchPrefab(dataSkin.id);
        }

        public void Buy()
        {
            PlayerController.TGamePlay targetindex = PlayerController.TGamePlay.Swap;
            SkinManager targetManager = null;

            switch (initContent.step)
            {
                case 0:
                    targetindex = PlayerController.TGamePlay.Swap;
                    targetManager = initContent.listContents[0].GetComponent<SkinManager>();
                    break;
                case 1:
                    targetindex = PlayerController.TGamePlay.Flappy;
                    targetManager = initContent.listContents[1].GetComponent<SkinManager>();
                    break;
                case 2:
                    targetindex = PlayerController.TGamePlay.Gravity;
                    targetManager = initContent.listContents[2].GetComponent<SkinManager>();
                    break;
            }

            List<DataSkin> offSkin = new List<DataSkin>();

            foreach (var cell in MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin)
            {
                if (cell.type == targetindex && cell.buy == false)
                {
                    offSkin.Add(cell);
                }
            }

            // Buys the first unbought skin of the mode in database order. Refresh enables the
            // button only when such a skin exists. The skin is then fetched using its id as a list
            // index, so ids must match positions in listSkin.
            int curIndex = offSkin[0].id;
            DataSkin dataSkin = MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[curIndex];

            MonoBehaviourSingleton<CoreAppControl>.Instance.DialogApp.CellWindow(TTypeWindow.BuySkin, false);

            StartCoroutine(DelayBuy(dataSkin, targetManager));
        }

        IEnumerator DelayBuy(DataSkin dataSkin, SkinManager targetManager)
        {
            // The price is taken before the skin is marked bought. Reversing these lines would
            // charge the next tier, for example 75 instead of 37 after one purchase.
            Globals.Instance.coreProfile.money -= GetPrice();
            MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[dataSkin.id].buy = true;

            Globals.Instance.Save();

            // Waits while the BuySkin dialog shows, then refreshes the shop and equips the new
            // skin.
            yield return new WaitForSeconds(2.5f);
            Refresh();

            Selected(dataSkin);
            targetManager.SetActiveSkinButton(dataSkin.id);

        }

        int GetPrice()
        {
            int index = initContent.step;

            List<DataSkin> targetList = new List<DataSkin>();

            switch (index)
            {
                case 0:
                    targetList = listSkinSwap;
                    break;
                case 1:
                    targetList = listSkinFly;
                    break;
                case 2:
                    targetList = listSkinGravity;
                    break;
            }

            int countBuy = 0;
            for (int i = 0; i < targetList.Count; i++)
            {
                if (targetList[i].buy)
                {
                    countBuy++;
                }
            }

            // The price grows with the skins already bought in this mode. With 0 bought it costs
            // 0, with 1 bought it costs 37 (37.5 truncated) and with 2 bought it costs 75. Steps
            // outside 0 to 2 count an empty list and return 0.
            return (int)(25 * countBuy * 1.5f);
        }
    }
}
