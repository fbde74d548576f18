/*
 * Greys out this button's image at start when the SDK's interstitial flag is off; releasing it
 * opens the Shop scene only when that flag is set, and every release logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RemoveAdButton : MonoBehaviour, IPointerUpHandler
{
	void Start ()
	{
		if(!ZallalinSDK.Instance().isAdmobInterstitialOpen)
			GetComponent<Image>().color = new Color(0.5f, 0.5f , 0.5f ,1f);
	}
	
	public void OnPointerUp(PointerEventData eventData) {
		if(ZallalinSDK.Instance().isAdmobInterstitialOpen) {
			// Resets timeScale to 1 before the scene change, so a paused or slowed game does not
			// carry into the Shop.
			Time.timeScale = 1;
			ChangeScene.StartChange("Shop", 2);
		}
		
		GoogleAnalytics.Client.SendEventHit("RemoveAds", Application.loadedLevelName, string.Empty, 0);
	}
}
