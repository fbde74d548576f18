using UnityEngine;

/// <summary>
/// Finds the ground under a position.
/// </summary>
public static class SetGroundPosition
{
    /// <summary>
    /// Casts a ray straight down from detectOffset above the position against layerMask and
    /// returns the point hit, or the position itself when nothing is hit.
    /// </summary>
    public static Vector3 GetGroundPosition(Vector3 position, float detectOffset, int layerMask)
    {
        RaycastHit hit;
        if (Physics.Raycast(position + Vector3.up * detectOffset, -Vector3.up, out hit, float.PositiveInfinity, layerMask))
        {
            return hit.point;
        }
        return position;
    }
}
