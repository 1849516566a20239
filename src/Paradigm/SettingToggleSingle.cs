/*
 * Settings toggle button. On Start it asks Settings to show the stored value without changing it,
 * and on Enter it asks Settings to flip that value. State shows the enabled setting with the
 * enable color and imgIconState hidden.
 */
using UnityEngine;

using TMPro;
using UnityEngine.UI;


namespace Paradigm
{
    public class SettingToggleSingle : CoreUI
    {
        [Header("Data")]
        public TType type;

        public Image imgIcon;

        public Color colorEnable;
        public Color colorDisable;

        public GameObject imgIconState;

        public Settings settings;

        void Start()
        {
            settings.Cell(this, true);
        }

        public void State(bool state)
        {
            if (state)
            {
                imgIconState.SetActive(false);
                imgIcon.color = colorEnable;
            }
            else
            {
                imgIconState.SetActive(true);
                imgIcon.color = colorDisable;
            }
        }

        public void Enter()
        {
            settings.Cell(this);
        }

        /// <summary>
        /// Settings.Cell handles only Music, Sound and HD; the other types have no effect there.
        /// </summary>
        public enum TType
        {
            Music,
            Sound,
            HD,
            Facebook,
            Instagram,
            Ads
        }
    }
}
