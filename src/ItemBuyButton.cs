using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

/// <summary>
/// One paint or wheel entry of the garage lists: shows its item's price and lock, and a flag when
/// it is the car's current choice. A click buys or chooses it in the garage.
/// </summary>
public class ItemBuyButton : MonoBehaviour
{
    public GDEItemData data;
    public Text priceText;
    public GameObject lockMark;
    public GameObject selectFlag;

    public void LoadData(GDEItemData item)
    {
        data = item;
        if (priceText != null)
        {
            priceText.text = data.money.ToString();
        }
        if (lockMark != null)
        {
            lockMark.SetActive(!data.isunlcok);
        }
    }

    public void ToggleSelectFlag(bool selected)
    {
        if (selectFlag != null)
        {
            selectFlag.SetActive(selected);
        }
    }

    public void OnClick()
    {
        FindObjectOfType<Garage>().BuyOrUseItem(this);
    }
}
