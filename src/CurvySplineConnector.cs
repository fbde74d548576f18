/*
 * Joins chains of CurvySpline objects. For each source spline it looks for another spline whose
 * first visible control point lies within connectMaxOffset of its own last visible point. It
 * appends that spline's control points and destroys the appended spline. After a merge the same
 * index is checked again, so one spline can absorb a whole chain. Null entries are then removed
 * from sourceSplineList.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;

public class CurvySplineConnector : MonoBehaviour
{
    /// <summary>
    /// Largest distance, in world units, between a tail point and a head point that still counts as
    /// a join.
    /// </summary>
    public float connectMaxOffset = 0.5f;
    /// <summary>
    /// When true, height differences are ignored and only the horizontal distance counts.
    /// </summary>
    public bool ignoreHeighOffset = true;
    /// <summary>
    /// When true, the appended spline's first point is dropped, so the joined ends become one
    /// point.
    /// </summary>
    public bool combineTheTwoConnectPointToOnePoint = true;
    public List<CurvySpline> sourceSplineList=new List<CurvySpline>();
    public List<CurvySpline> resultSplineList = new List<CurvySpline>();

    public void Reset()
    {
        // Runs when the component is added or reset in the editor; AddRange appends to whatever
        // the list already holds.
        sourceSplineList.AddRange(gameObject.GetComponentsInChildren<CurvySpline>());
    }

    void Start()
    {
    }

    void Update()
    {

    }

    [ContextMenu("ConnectCurvySplines")]
    public void ConnectCurvySplines()
    {
        for (int i = 0; i < sourceSplineList.Count; i++)
        {
            // search current spline can connect with anything else

            if (sourceSplineList[i] == null)
            {
                continue;
            }

            CurvySpline connectSpline = SearchConnectableSpline(sourceSplineList[i], sourceSplineList);
            CurvySpline targetSpline = sourceSplineList[i];
            // connect to spline
            // destory the finded spline

            if (connectSpline != null)
            {
                AddConnectSpline(ref targetSpline, ref connectSpline,combineTheTwoConnectPointToOnePoint);
                connectSpline.gameObject.DestroyObject();

                // Stepping back re-examines the same target, now longer, so it can chain onto the
                // next matching spline.
                i--;
            }
        }

        // The list is passed by ref so null entries can be removed from it.
        ExtensityMethod.ClearNullItem<CurvySpline>(ref sourceSplineList);
    }

    public void AddConnectSpline(ref CurvySpline target, ref CurvySpline additionConnectSpline,bool ignoreFirstPoint)
    {
        if (additionConnectSpline == null)
        {
            return;
        }

        List<Vector3> resultGetConnectedPointList = new List<Vector3>();
        for (int i = 0; i < additionConnectSpline.ControlPointCount; i++)
        {
            // Skipping index 0 avoids a doubled point where the two ends meet.
            if (ignoreFirstPoint && i == 0)
            {
                continue;
            }

            resultGetConnectedPointList.Add(additionConnectSpline.ControlPoints[i].Position);
        }

        // The positions are copied as plain Vector3 values and added after the target's existing
        // points.
        target.Add(resultGetConnectedPointList.ToArray());
    }

    public CurvySpline SearchConnectableSpline(CurvySpline target,List<CurvySpline> searchList)
    {
        CurvySpline resultSpline = null;

        target.RefreshImmediately(true, true, false);

        Vector3 heighOffsetVec=Vector3.zero;
        Transform tail = target.LastVisibleControlPoint.Transform;

        for (int i = 0; i < searchList.Count; i++)
        {
            if (searchList[i] == null || searchList[i] == target)
            {
                continue;
            }

            searchList[i].RefreshImmediately(true, true, false);

            // The offset runs from the target's tail to the candidate's head, so only tail-to-head
            // joins are found.
            heighOffsetVec=tail.position - searchList[i].FirstVisibleControlPoint.Transform.position;

            if (ignoreHeighOffset)
            {
                heighOffsetVec.y = 0;
            }

            // search is heigh offset can connect
            if (heighOffsetVec.magnitude < connectMaxOffset)
            {
                // The first candidate in range wins, even if a closer one comes later. For
                // example, an offset of (0.3, 2, 0.2) with height ignored has a magnitude of about
                // 0.36, which is under 0.5.
                resultSpline = searchList[i];
                Debug.Log ("Connect : "+target.name+ " --> "+searchList[i].name);
                break;
            }
        }
 
        return resultSpline;
    }

}
