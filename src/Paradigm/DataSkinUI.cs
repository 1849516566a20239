/*
 * Button for one skin in a skin list. Initialization stores the SkinManager, ShopSkin and DataSkin
 * it belongs to, shows its 1-based number and applies the bought state through Refresh. Selected
 * tells the shop about the skin, moves the active marker to it and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using Paradigm;
using TMPro;

namespace Paradigm
{
    public class DataSkinUI : CoreUI
    {
        public DataSkin dataSkin { get; private set; }
        public ShopSkin shopSkin { get; private set; }
        public SkinManager skinManager { get; private set; }

        [Header("Data")]
        public Button button;
        public Image iconArrow;
        public GameObject lockedObject;
        public GameObject activeObject;
        public TextMeshProUGUI txtNumber;

        public Color colorEnable;
        public Color colorDisable;


        public void Initialization(SkinManager targetManager, ShopSkin targetShop, DataSkin targetSkin, short index)
        {
            // The active marker starts hidden; SkinManager.SetActiveSkinButton switches it on for
            // the current skin.
            SetActive(activeObject, false);

            dataSkin = targetSkin;
            shopSkin = targetShop;
            skinManager = targetManager;

            SetString(txtNumber, index.ToString());
            Refresh(dataSkin);
        }

        public void Refresh(DataSkin skin)
        {
            // An unbought skin gets a locked, non-interactable button, so Selected can be reached
            // through the button only for bought skins.
            if (skin.buy)
            {
                button.interactable = true;
                SetActive(lockedObject, false);
                SetActive(txtNumber.gameObject, true);
                iconArrow.color = colorEnable;
            }
            else
            {
                button.interactable = false;
                SetActive(lockedObject, true);
                SetActive(txtNumber.gameObject, false);
                iconArrow.color = colorDisable;
            }
            // Keeps the passed record so that later Selected calls use the refreshed data.
            dataSkin = skin;
        }

        public void Selected()
        {
            shopSkin.Selected(dataSkin);
            skinManager.SetActiveSkinButton(dataSkin.id);
            Singleton<Globals>.Instance.Save();
        }
    }
}
