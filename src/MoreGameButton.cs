/*
 * Opens a store search page on pointer release and logs the click together with the active scene
 * name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoreGameButton : MonoBehaviour, IPointerUpHandler {

    public void OnPointerUp(PointerEventData eventData)
    {
        Application.OpenURL("market://search?q=pub:ZalriRio");
        GoogleAnalytics.Client.SendEventHit("Moregames", Application.loadedLevelName, "", 0);
    }
}
