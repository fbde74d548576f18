/*
 * Opens a fixed web page in the browser when a pointer is released over this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TwitterButton : MonoBehaviour, IPointerUpHandler
{
    public TwitterButton()
    {
    }

    #region IPointerUpHandler implementation

    public void OnPointerUp(PointerEventData eventData)
    {
        Application.OpenURL("https://twitter.com/examplestudio");
    }

    #endregion
}
