/*
 * Walks the hierarchy under root and collects CurvySpline components into childrenSpline. It keeps
 * only splines whose direct parent's name contains parentKeyStr. The descent stops at any child
 * that holds a spline, so splines nested under another spline are never visited.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CurvySplineSelector : MonoBehaviour
{
    public Transform root;
    public string parentKeyStr;
    public CurvyInterpolation interpolationType;
    public List<CurvySpline> childrenSpline=new List<CurvySpline>();
    public List<CurvySpline> cloneSplineList = new List<CurvySpline>();

    void Start()
    {
        
    }

    void Update()
    {
    }

    [ContextMenu("SearchChildrenSpline")]
    public void SearchChildrenSpline()
    {
        if (root == null)
        {
            return;
        }

        // Cleared first, because the recursive overload only appends.
        childrenSpline.Clear();

        SearchChildrenSpline(root, ref childrenSpline);
    }

    public void  SearchChildrenSpline(Transform target,ref List<CurvySpline> resultList)
    {
        for (int i = 0; i < target.childCount; i++)
        {
            Transform child = target.GetChild (i);
            CurvySpline targetSpline = child.gameObject.GetComponent<CurvySpline> ();

            if (targetSpline != null) {
                // Tests the parent's name, not the name of the spline's own object.
                if (target.name.Contains (parentKeyStr)) {
                    resultList.Add (targetSpline);
                }
                // Skips descending into the children of an object that holds a spline.
                continue;
            } else {
                SearchChildrenSpline (child, ref resultList); 
            }
        }
    }
}
