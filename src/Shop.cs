/*
 * Fills the store's cash buttons from parallel inspector lists through two context-menu commands,
 * run in order. GetCashButtons collects the BuyCashButton children and sorts them by sibling
 * index; FillInfos copies the i-th entry of each list into the i-th button and shows a hot badge
 * on the last hotCount buttons. Back returns to the previous scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public List<BuyCashButton> cashButtons = new List<BuyCashButton>();
    public List<Sprite> cashButtonsIcons = new List<Sprite>();
    public List<string> itemsPurchaseKey = new List<string>();
    public List<float> itemsPurchasePrice = new List<float>();
    public List<int> itemsAddCoinCount = new List<int>();
    public List<int> itemsTempAddCoinCount = new List<int>();
    public int hotCount = 3;
    // Use this for initialization
    void Start()
    {

    }

    [ContextMenu("GetCashButtons")]
    public void GetCashButtons()
    {
        cashButtons.Clear();
        cashButtons.AddRange(gameObject.GetComponentsInChildren<BuyCashButton>());
        // Sibling index is relative to each button's own parent, so the order only means something
        // when the buttons share a parent.
        cashButtons.Sort((a, b) => { return a.transform.GetSiblingIndex() - b.transform.GetSiblingIndex(); });
    }

    [ContextMenu("FillInfos")]
    public void FillInfos()
    {
        // Every list must have at least as many entries as there are buttons.
        for (int i = 0; i < cashButtons.Count; i++)
        {
            cashButtons[i].key = itemsPurchaseKey[i];
            cashButtons[i].price = itemsPurchasePrice[i];
            cashButtons[i].AddCoin = itemsAddCoinCount[i];
            cashButtons[i].tempAddCoin = itemsTempAddCoinCount[i];
            cashButtons[i].FillInfo();
            cashButtons[i].icon.sprite = cashButtonsIcons[i];
            cashButtons[i].icon.SetNativeSize();

            // With 6 buttons and hotCount 3, buttons 0 to 2 hide the badge and 3 to 5 show it.
            if (i < cashButtons.Count - hotCount)
            {
                cashButtons[i].hotImage.gameObject.SetActive(false);
            }
            else
            {
                cashButtons[i].hotImage.gameObject.SetActive(true);
            }
        }
    }
    public void Back()
    {
        // The garage is reached through the loading scene; any other scene uses a direct change.
        if(ChangeScene.lastSceneName=="Garage")
        {
             Loading.LoadScene(ChangeScene.lastSceneName, "Loading");
        }
        else
        {
               ChangeScene.StartChange(ChangeScene.lastSceneName);
        }
     
    }
    void OnBuy1()
    {
        
    }
    void OnBuy2()
    {

    }
    void OnBuy3()
    {

    }
    void OnBuy4()
    {

    }
    void OnBuy5()
    {

    }
    void OnBuy6()
    {

    }

}
