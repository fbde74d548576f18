/*
 * Drives one purchase button: ClickBuy hands ZallalinSDK the item key along with the button
 * itself, and the BuySucceeded override credits AddCoin to the user's money and, when removeAd is
 * set, turns the interstitial ads off for good. FillInfo copies the configured numbers into the
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCashButton : ZallalinComponent {
    public string key;
    public int AddCoin;
    public bool removeAd;
    public Text addText;
    public int tempAddCoin;
    public Text tempAddCoinText;
    public float price;
    public Text priceText;
    public Image icon;
    public Image hotImage;
    // Use this for initialization
    void Start() {

    }

    public void ClickBuy() {
        ZallalinSDK.Instance().BillItem(this, key);
    }


    public override void BuySucceeded() {
        Main.Sington().GetUserData().money += AddCoin;
        Debug.Log("BuyOK");
        if (removeAd) {
            ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
        }
    }
    [ContextMenu("FillInfo")]
    public void FillInfo() {
        addText.text = AddCoin.ToString();
        if (tempAddCoinText != null) {
            tempAddCoinText.text = tempAddCoin.ToString();
        }
        // Two decimals, so a price of 0.5 shows as 0.50.
        priceText.text = price.ToString("f2");
    }

}
