using UnityEngine;

/// <summary>
/// Sits on the last control point of a traffic spline and names the splines a car may drive on
/// next.
/// </summary>
public class TrafficPointInfo : MonoBehaviour
{
    public CurvySpline[] nextPaths = new CurvySpline[0];

    /// <summary>
    /// One of nextPaths at random; the list must not be empty.
    /// </summary>
    public CurvySpline GetNextPath()
    {
        return nextPaths[Random.Range(0, nextPaths.Length * 100) % nextPaths.Length];
    }
}
