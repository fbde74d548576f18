using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// The garage's car choice: nowCar indexes carShows, one show model per car in data order, and
/// GarageCameraControl and GaragePlaneControl bring the shown model to it. The shown car's paints and
/// wheels fill the two lists; a car, paint or wheel still locked is paid for in coins when chosen.
/// </summary>
public class Garage : MonoBehaviour
{
    public int nowCar;
    public List<GameObject> carShows = new List<GameObject>();

    public List<string> carNames = new List<string>();
    public GDECarData carData;

    public ItemListCtrl paintList;
    public ItemListCtrl wheelList;
    public Text carPriceText;
    public GameObject carLockMark;
    public BuYcarShakeButton shakeButton;

    void Start()
    {
        carNames = Main.Sington().GetKeysBySchema("Car");
        nowCar = carNames.IndexOf(Main.Sington().GetUserData().nowcar);
        FreshCar();
    }

    public void NextCar()
    {
        nowCar = (nowCar + 1) % carNames.Count;
        FreshCar();
    }

    public void PreCar()
    {
        nowCar = (nowCar + carNames.Count - 1) % carNames.Count;
        FreshCar();
    }

    /// <summary>
    /// Shows the price and lock of the car at nowCar and fills the lists with its items, its current
    /// paint and wheel flagged.
    /// </summary>
    void FreshCar()
    {
        Main.Sington().GetGameDate().TryGetCustom(carNames[nowCar], out carData);
        carPriceText.text = carData.money.ToString();
        carLockMark.SetActive(!carData.isunlcok);
        paintList.CreatList(carData.paint_list);
        paintList.FreshSelect(carData.nowpaint.Key);
        wheelList.CreatList(carData.wheel_list);
        wheelList.FreshSelect(carData.nowwheel.Key);
    }

    /// <summary>
    /// True when the thing is unlocked or its price is paid; with too few coins nothing is paid, the
    /// buy button shakes and false comes back.
    /// </summary>
    bool Pay(bool isunlcok, int price)
    {
        if (isunlcok)
        {
            return true;
        }
        GDEUserDataData user = Main.Sington().GetUserData();
        if (user.money < price)
        {
            shakeButton.Shake();
            return false;
        }
        user.money -= price;
        return true;
    }

    /// <summary>
    /// The buy-or-use button: the shown car, bought if it is locked, becomes the player's bus.
    /// </summary>
    public void BuyOrUseCar()
    {
        if (Pay(carData.isunlcok, carData.money))
        {
            carData.isunlcok = true;
            carLockMark.SetActive(false);
            Main.Sington().GetUserData().nowcar = carNames[nowCar];
        }
    }

    /// <summary>
    /// A paint or wheel button of the shown car: the item, bought if it is locked, becomes the car's
    /// choice in its list, and the show models repaint.
    /// </summary>
    public void BuyOrUseItem(ItemBuyButton button)
    {
        if (!Pay(button.data.isunlcok, button.data.money))
        {
            return;
        }
        button.data.isunlcok = true;
        button.LoadData(button.data);
        ItemListCtrl list = button.GetComponentInParent<ItemListCtrl>();
        if (list == paintList)
        {
            carData.nowpaint = button.data;
        }
        else
        {
            carData.nowwheel = button.data;
        }
        list.FreshSelect(button.data.Key);
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPartyBusSurface");
    }

    public void OnPlay()
    {
        ChangeScene.StartChange("LevelSelect", 2);
    }
}
