// Stand-in for the Curvy splines asset: a spline is a polyline through its control points (child objects
// with CurvySplineSegment, in sibling order); TF runs from 0 to 1 evenly along its length.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Curvy also has a PingPong clamping mode, which is missing here, so the move methods in this stub
/// never flip direction.
/// </summary>
public enum CurvyClamping { Clamp, Loop }
/// <summary>
/// This enum has no values in the stub, while Curvy's enum lists its interpolation modes, such as
/// Linear and Catmull-Rom.
/// </summary>
public enum CurvyInterpolation { }

public class CurvySplineSegment : MonoBehaviour
{
    public Vector3 Position { get { return transform.position; } set { transform.position = value; } }
    public Transform Transform { get { return transform; } }
}

public class CurvySpline : MonoBehaviour
{
    // Read live from the children, so nothing is cached.
    public List<CurvySplineSegment> ControlPoints
    {
        get
        {
            List<CurvySplineSegment> list = new List<CurvySplineSegment>();
            for (int i = 0; i < transform.childCount; i++)
            {
                CurvySplineSegment s = transform.GetChild(i).GetComponent<CurvySplineSegment>();
                if (s != null) list.Add(s);
            }
            return list;
        }
    }
    public int ControlPointCount { get { return ControlPoints.Count; } }
    public CurvySplineSegment FirstVisibleControlPoint { get { List<CurvySplineSegment> l = ControlPoints; return l.Count > 0 ? l[0] : null; } }
    public CurvySplineSegment LastVisibleControlPoint { get { List<CurvySplineSegment> l = ControlPoints; return l.Count > 0 ? l[l.Count - 1] : null; } }
    public bool IsInitialized { get { return ControlPointCount > 1; } }
    public float Length { get { Vector3[] p = Points(); float len = 0; for (int i = 1; i < p.Length; i++) len += Vector3.Distance(p[i - 1], p[i]); return len; } }

    /// <summary>
    /// This method does nothing here because every query reads the control points live, while Curvy
    /// recalculates the spline's cached data at once.
    /// </summary>
    public void RefreshImmediately(bool refreshLength, bool refreshOrientation, bool skipIfInitialized) { }

    // Appends control points at these world positions.
    public CurvySplineSegment[] Add(params Vector3[] positions)
    {
        CurvySplineSegment[] added = new CurvySplineSegment[positions.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            GameObject go = new GameObject("CP" + transform.childCount.ToString("D4"));
            go.transform.SetParent(transform, false);
            go.transform.position = positions[i];
            added[i] = go.AddComponent<CurvySplineSegment>();
        }
        return added;
    }

    public float TFToDistance(float tf) { return Mathf.Clamp01(tf) * Length; }
    public float DistanceToTF(float distance) { float len = Length; return len > 0 ? Mathf.Clamp01(distance / len) : 0f; }

    // Moves tf by a world distance along the line (in direction dir) and returns the position there.
    public Vector3 MoveBy(ref float tf, ref int direction, float distance, CurvyClamping clamping)
    {
        float len = Length;
        return MoveFast(ref tf, ref direction, len > 0 ? distance / len : 0f, clamping);
    }

    public Vector3 MoveByLengthFast(ref float tf, ref int direction, float distance, CurvyClamping clamping)
    {
        return MoveBy(ref tf, ref direction, distance, clamping);
    }

    // Moves tf by fDistance in TF units.
    public Vector3 MoveFast(ref float tf, ref int direction, float fDistance, CurvyClamping clamping)
    {
        tf += fDistance * direction;
        if (clamping == CurvyClamping.Loop) { tf %= 1f; if (tf < 0) tf += 1f; }
        else tf = Mathf.Clamp01(tf);
        Vector3 pos, tangent;
        Evaluate(tf, out pos, out tangent);
        return pos;
    }

    // Rotation looking along the line at tf, kept upright.
    public Quaternion GetOrientationFast(float tf)
    {
        Vector3 pos, t;
        Evaluate(tf, out pos, out t);
        return Quaternion.LookRotation(t);
    }

    Vector3[] Points()
    {
        List<CurvySplineSegment> cps = ControlPoints;
        Vector3[] p = new Vector3[cps.Count];
        for (int i = 0; i < p.Length; i++) p[i] = cps[i].transform.position;
        return p;
    }

    void Evaluate(float tf, out Vector3 pos, out Vector3 tangent)
    {
        Vector3[] p = Points();
        pos = p.Length > 0 ? p[0] : transform.position;
        tangent = Vector3.zero;
        float len = 0;
        for (int i = 1; i < p.Length; i++) len += Vector3.Distance(p[i - 1], p[i]);
        float d = Mathf.Clamp01(tf) * len;
        for (int i = 1; i < p.Length; i++)
        {
            float seg = Vector3.Distance(p[i - 1], p[i]);
            if (seg <= 0) continue;
            tangent = (p[i] - p[i - 1]) / seg;
            if (d <= seg || i == p.Length - 1) { pos = Vector3.Lerp(p[i - 1], p[i], d / seg); return; }
            d -= seg;
        }
    }
}
