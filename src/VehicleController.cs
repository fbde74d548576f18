using UnityEngine;

/// <summary>
/// A car the hero can ride: its RCCCarControllerV2 takes input only while isCanUse is set by the
/// ride triggers.
/// </summary>
public class VehicleController : MonoBehaviour
{
    public bool isCanUse;

    void Update()
    {
        RCCCarControllerV2 car = GetComponent<RCCCarControllerV2>();
        if (car != null)
        {
            car.canControl = isCanUse;
        }
    }
}
