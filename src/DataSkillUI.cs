/*
 * Skill upgrade row: SetState shows progress and price and enables the button only while the skill
 * is below its maximum and the profile can pay; CellUpSkill pays and notifies SkillsUI.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Paradigm;

public class DataSkillUI : CoreUI
{
    public TextMeshProUGUI txtPrice;
    public Image imgFill;
    public Button buttonUp;

    int price;
    public SkillsUI skillManager;

    public void SetState(int curCounter, int maxCounter, int newPrice)
    {
        // The fill is cur/max; for 3 of 10 it is 300/10/100 = 0.3.
        imgFill.fillAmount = curCounter * 100f / maxCounter / 100f;

        price = newPrice;

        SetString(txtPrice, newPrice.ToString());
        if (curCounter < maxCounter && Singleton<Globals>.Instance.coreProfile.money >= price)
        {
            buttonUp.interactable = true;
        }
        else
        {
            buttonUp.interactable = false;
        }
    }

    public void CellUpSkill()
    {
        if (!skillManager)
        {
            return;
        }
        // Deducts the price from the last SetState call before the manager is told.
        Singleton<Globals>.Instance.coreProfile.money -= price;
        skillManager.CellUpSkill(this);
    }
}
