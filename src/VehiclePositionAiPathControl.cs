/*
 * Walks aiControl through pathPoint in order. Each point is started as a single move whose finish
 * callback is NextAiPathPoint. The last point uses finalPointCondition and the others
 * middlePointCondition, and the path callback runs once the last point is reached.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VehiclePositionAiPathControl : MonoBehaviour
{

    public int currentPointIndex = -1;
    public int lastPointIndex = -1;
    public List<Transform> pathPoint;
    public VehiclePositionAiControl aiControl;
    public Action aiPathActionCallBack;
    public AiPointCondition middlePointCondition;
    public AiPointCondition finalPointCondition;

    void Start()
    {

    }

    void Update()
    {
    }


    [ContextMenu("BeginAiPathControl")]
    public void BeginAiPathControl()
    {
        BeginAiPathControl(null);
    }

    public void BeginAiPathControl(Action callBack)
    {

        // A start is ignored while aiControl is already moving.
        if (aiControl.inActionState)
        {
            return;
        }
        aiPathActionCallBack = callBack;
        // Clearing the target makes the first lookup return -1, so the path starts at index 0.
        aiControl.targetPosition = null;
        NextAiPathPoint();
    }


    [ContextMenu("NextAiPathPoint")]
    public void NextAiPathPoint()
    {
        // The next index comes from the point just reached, searched after the last one, so a
        // point listed twice is taken at its later place.
        lastPointIndex = pathPoint.IndexOf(aiControl.targetPosition, lastPointIndex + 1);

        // With points A, B, C, reaching B gives index 2, so C comes next with the final condition;
        // reaching C gives 3, which ends the path. An empty list ends at once.
        currentPointIndex = lastPointIndex + 1;
        Debug.Log("NextAiPathPoint: " + currentPointIndex);
        if (currentPointIndex >= pathPoint.Count)
        {
            EndAiPathControl();
        }
        else if (currentPointIndex == pathPoint.Count - 1)
        {
            aiControl.BeginMoveTargetPosition(pathPoint[currentPointIndex], finalPointCondition, NextAiPathPoint);
        }
        else
        {
            aiControl.BeginMoveTargetPosition(pathPoint[currentPointIndex], middlePointCondition, NextAiPathPoint);
        }
    }


    public void EndAiPathControl()
    {

        Debug.Log("EndAiPathControl");
        if (aiPathActionCallBack != null)
        {
            aiPathActionCallBack();
        }
    }

}
