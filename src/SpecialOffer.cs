/*
 * Purchase button: ClickBuy sends the key to the SDK's billing, and on success the coins are
 * added, interstitial ads can be stopped for good, and the offer object is removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialOffer : ZallalinComponent
{
    public string key;
    public int AddCoin;
    public bool removeAd;

	public void ClickBuy()
	{
		ZallalinSDK.Instance().BillItem(this, key);
	}

	public override void BuySucceeded()
	{
        Main.Sington().GetUserData().money += AddCoin;
		Debug.Log ("BuyOK");
        if(removeAd)
        {
            ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
        }
        Destroy(gameObject);
	}

}
