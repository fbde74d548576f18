/*
 * Scales this object's local position by anchorValue one axis at a time, then moves each direct
 * child back by the resulting world offset so the children stay where they were.
 */
using UnityEngine;

public class AnchorLocalPosition : MonoBehaviour
{

    public Vector3 anchorValue = Vector3.zero;

    [ContextMenu("SetToAnchorPositionWithoutChangeChildren")]
    public void SetToAnchorPositionWithoutChangeChildren()
    {
        Vector3 targetOldPosition=transform.position;
        Vector3 oldPosition = transform.localPosition;

        oldPosition.x *= anchorValue.x;
        oldPosition.y *= anchorValue.y;
        oldPosition.z *= anchorValue.z;

        transform.localPosition = oldPosition;

        // World displacement caused by the scaling; for example, local (4,2,0) with anchor
        // (0.5,1,1) becomes (2,2,0).
        Vector3 offsetValue = transform.position - targetOldPosition;

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child=transform.GetChild(i);
            // Subtracting the offset cancels the parent's move for this child in world space.
            child.transform.position -= offsetValue;
        }
    }
}
