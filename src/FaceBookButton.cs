/*
 * Opens a fixed web page when a pointer is released on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class FaceBookButton : MonoBehaviour,IPointerUpHandler {


    public void OnPointerUp(PointerEventData eventData)
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudio");
    }
}
