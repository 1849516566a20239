/*
 * One entry in an item list: Initialization stores the id and fills the label, price text and icon
 * through the CoreUI setters.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Paradigm
{
    public class DataItemUI : CoreUI
    {
        public int id;
        [Header("Data")]
        public TextMeshProUGUI label;
        public TextMeshProUGUI price;
        public Image icon;


        public void Initialization(int _id,string _label, int _price, Sprite _icon)
        {
            id = _id;
            SetString(label, _label);
            // The price is shown as the plain integer text, e.g. 250 becomes "250".
            SetString(price, _price.ToString());
            SetImage(icon, _icon);
        }
    }
}
