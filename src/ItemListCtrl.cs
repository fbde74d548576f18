/*
 * Fills a row of item buy buttons from game data in one of two modes. With a template object set,
 * it clones one button per item. Without one, it loads the data into a prebuilt button list sorted
 * by sibling order. FreshSelect then marks the button whose data key matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemListCtrl : MonoBehaviour
{

    public List<GameObject> list=new List<GameObject>();
    public List<ItemBuyButton> itemButtonList = new List<ItemBuyButton>();
    public RectTransform plane;
    public GameObject copyobj;
    void Start()
    {
        // Keeps the template itself from showing as an item.
        if (copyobj != null)
        {
            copyobj.SetActive(false);
        }

    }

    public void CreatList(List<GameDataEditor.GDEItemData> datas)
    {
        if (copyobj != null)
        {
           

            // Removes the clones from the previous call before rebuilding.
            for (int i = 0; i < list.Count; i++)
            {
                Destroy(list[i]);
            }
            list = new List<GameObject>();

            for (int i = 0; i < datas.Count; i++)
            {
                var newObj = Instantiate(copyobj);
                newObj.transform.SetParent(plane);
                newObj.transform.localScale = copyobj.transform.localScale;
                newObj.SetActive(true);
                // Each clone sits 90 units right of the previous one, starting at x 50, so i = 2
                // lands at 230.
                newObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(50 + i * 90, 0);

                newObj.GetComponent<ItemBuyButton>().LoadData(datas[i]);

                list.Add(newObj);
            }
        }
        else {
            // itemButtonList needs at least as many entries as datas; extra buttons keep their old
            // data.
            for (int i = 0; i < datas.Count; i++)
            {
                itemButtonList[i].LoadData(datas[i]);
            }
        }
    }

    [ContextMenu("GetChildrenItemList")]
    public void GetChildrenItemList() {
        itemButtonList.Clear();
        itemButtonList.AddRange(gameObject.GetComponentsInChildren<ItemBuyButton>());
        itemButtonList.Sort((a, b) =>
        {
            // Ascending sibling index, so list order matches hierarchy order.
            return  a.transform.GetSiblingIndex()-b.transform.GetSiblingIndex();

        });

    }

    /// <summary>
    /// Only itemButtonList is checked, and clone mode never fills it.
    /// </summary>
    public void FreshSelect(string keyName) {

        for (int i = 0; i < itemButtonList.Count; i++)
        {
            if (itemButtonList[i].data.Key== keyName)
            {
                itemButtonList[i].ToggleSelectFlag(true);
            }
            else {
                itemButtonList[i].ToggleSelectFlag(false);
            }
        }
    }
}
