using UnityEngine;

/// <summary>
/// Shows a vehicle's cockpit details in the first-person view and its outside parts in the other
/// views.
/// </summary>
public class VehicleDetailControl : MonoBehaviour
{
    public GameObject[] firstViewObjects = new GameObject[0];
    public GameObject[] otherViewObjects = new GameObject[0];

    public void ToggleFirstCameraView(bool isFirstPerson)
    {
        for (int i = 0; i < firstViewObjects.Length; i++)
        {
            firstViewObjects[i].SetActive(isFirstPerson);
        }
        for (int i = 0; i < otherViewObjects.Length; i++)
        {
            otherViewObjects[i].SetActive(!isFirstPerson);
        }
    }
}
