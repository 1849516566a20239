/*
 * Runs the in-app purchase window. On Initialization it gathers the DataBankUI rows under this
 * object, binds each one to the database bank entry with the same index, and subscribes to
 * PurchaseManager's events. A consumable purchase credits money by mapping the product id to a
 * bank index. The premium purchase sets the profile flag, locks row 4 and saves. Buy credits
 * directly when a row calls it.
 */
using UnityEngine.Purchasing;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Paradigm;

public class Bank : WindowControll
{
    /// <summary>
    /// LoadList fills this in child order, so position i must be the row for bank entry i; slot 4
    /// is the one treated as the premium row.
    /// </summary>
    private List<DataBankUI> listBankUI = new List<DataBankUI>();

    public override void Initialization()
    {
        base.Initialization();
        LoadList();

        // The rows are bound before the handlers are attached, so the handlers always find
        // listBankUI filled when they index slot 4.
        PurchaseManager.OnPurchaseNonConsumable += PurchaseManager_OnPurchaseNonConsumable;
        PurchaseManager.OnPurchaseConsumable += PurchaseManager_OnPurchaseConsumable;
    }

    void Update()
    {
        // This is polled every frame, so a premium state reported by PurchaseManager sets the flag
        // and locks row 4 even if the purchase event was not handled here.
        if (PurchaseManager.CheckBuyState("premium"))
        {
            Singleton<Globals>.Instance.coreProfile.premium = true;
            listBankUI[4].buttonBuy.interactable = false;
        }
    }

    private void PurchaseManager_OnPurchaseNonConsumable(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.id == "premium")
        {
            Singleton<Globals>.Instance.coreProfile.premium = true;
            listBankUI[4].buttonBuy.interactable = false;
            Singleton<Globals>.Instance.Save();
        }
    }

    private void PurchaseManager_OnPurchaseConsumable(PurchaseEventArgs args)
    {
        // Any product id outside the four cases leaves id at 0, so bank entry 0's value is
        // credited; for add_money_2, entry 2's value is added.
        int id = 0;
        switch (args.purchasedProduct.definition.id)
        {
            case "add_money_0": id = 0; break;
            case "add_money_1": id = 1; break;
            case "add_money_2": id = 2; break;
            case "add_money_3": id = 3; break;
        }
        Singleton<Globals>.Instance.coreProfile.money += MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBank[id].value;
    }

    private void LoadList()
    {
        listBankUI.Clear();
        DataBankUI[] arrDataBankUI = GetComponentsInChildren<DataBankUI>();
        foreach (DataBankUI dataBankUI in arrDataBankUI)
        {
            listBankUI.Add(dataBankUI);
        }

        // There must be at least as many rows as bank entries; an entry of any type other than
        // Money or Premium leaves its row uninitialized.
        for (int i = 0; i < MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBank.Count; i++)
        {
            if (MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBank[i].type == DataBank.TType.Money)
            {
                listBankUI[i].Initialization(this, i, MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBank[i].value, MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBank[i].price);
            }

            else if (MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBank[i].type == DataBank.TType.Premium)
            {
                // A value of 0 makes DataBankUI skip the "+value" text, so the premium row shows
                // only its price.
                listBankUI[i].Initialization(this, i, 0, MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBank[i].price);
                if (Singleton<Globals>.Instance.coreProfile.premium)
                {
                    listBankUI[i].buttonBuy.interactable = false;
                }
                else
                {
                    listBankUI[i].buttonBuy.interactable = true;
                }
            }
        }
    }

    public void Buy(int index)
    {
        // This credits straight from the database entry and, unlike the premium event handler,
        // does not call Save.
        switch (MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBank[index].type)
        {
            case DataBank.TType.Money:
                Singleton<Globals>.Instance.coreProfile.money += MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listBank[index].value;
                break;
            case DataBank.TType.Premium:
                Singleton<Globals>.Instance.coreProfile.premium = true;
                listBankUI[index].buttonBuy.interactable = false;
                break;
        }
    }
}
