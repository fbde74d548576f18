using UnityEngine;

/// <summary>
/// The arrow shown over the bus; it rides on the anchor chosen for it (ArrowPositionList).
/// </summary>
public class ParkingLotArrow : MonoBehaviour
{
    public void SetAnchorPosition(Transform anchor)
    {
        transform.parent = anchor;
        transform.localPosition = Vector3.zero;
    }
}
