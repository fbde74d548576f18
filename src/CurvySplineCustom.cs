/*
 * Finds the control point of the attached CurvySpline that lies nearest to paintedPosition. It
 * stores that point, its distance and its transform in public fields.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class CurvySplineCustom : MonoBehaviour
{
    public CurvySpline targetCurvySpline;
    public CurvySplineSegment nearstPoint;
    public float minDistance;
    public Vector3 distanceVector3;
    public Vector3 paintedPosition = new Vector3(-10000000, 0, 0);
    public Transform temptransform;

    public void Reset()
    {
        targetCurvySpline = gameObject.GetComponent<CurvySpline>();
    }

    public void CheckNearestPoint()
    {
        // Starting at float.MaxValue lets the first point always win. With no control points,
        // nearstPoint stays null and minDistance stays at MaxValue.
        minDistance = float.MaxValue;
        nearstPoint = null;

        for (int i = 0; i < targetCurvySpline.ControlPoints.Count; i++)
        {
            distanceVector3 = targetCurvySpline.ControlPoints[i].Position - paintedPosition;

            // Strict less-than keeps the earlier point when two distances are equal.
            if (distanceVector3.magnitude < minDistance)
            {
                minDistance = distanceVector3.magnitude;
                nearstPoint = targetCurvySpline.ControlPoints[i];
                temptransform = nearstPoint.transform;
            }
        }
    }
}
