/*
 * Purchase confirmation window that plays the buy sound when it starts; Close refreshes the shop
 * window so its price and button update, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Paradigm
{
    public class BuySkin : WindowControll
    {
        public Image imgIcon;

        public void Start()
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.BuySkin);
        }

        public void Close()
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.mainMenu.GetWindow(TTypeWindow.ShopSkin).GetComponent<ShopSkin>().Refresh();
            Destroy(this.gameObject);
        }
    }
}
