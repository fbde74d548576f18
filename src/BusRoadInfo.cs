/*
 * Holds a bus's boarding and alighting waypoints and runs passengers getting off at a stop. ParkOK
 * decides from the angle to the stop whether the bus is reverse-parked and copies the stop's
 * waiting passengers into currentGetInList. It then sends getOffList people along GetGetOffPath
 * one at a time through NextPeople, spaced by getNextInterval, until EndGetOff. FinalParkOK
 * instead hands the riders to a FinalParkMission. isReverPark selects the mirrored paths in
 * GetGetInPath and GetGetOffPath and the mirrored camera offsets in Update, so it must be set
 * before those paths are built.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class BusRoadInfo : MonoBehaviour {

    // Use this for initialization

    public Transform[] list;

    /// <summary>
    /// Start of the get-off path when not reverse-parked; inverseGetOffStartPath replaces it when
    /// reversed, and each path ends at a random stop position.
    /// </summary>
    public Transform[] getOffStartPath;

    public Transform[] inverseList;
    public Transform[] inverseGetOffStartPath;

    int nowindex;

    bool detect;

    public float emptyBusDoorDuration = 1.5f;

    public BusParkMission currentParkMission;

    public FinalParkMission currentFianlParkMission;

    public bool isReverPark;

    /// <summary>
    /// Extra corner points for people waiting beyond the bus head or tail: right-side points for
    /// normal parking, left-side points for reverse parking.
    /// </summary>
    public Transform additionHeadRightPosition;
    public Transform additionHeadLeftPosition;
    public Transform additionTrailRightPosition;
    public Transform additionTrailLeftPosition;

    public float inverseCameraRotaitonValue = 0;

    public SmoothFollowData inveseCameraData;
	public float getInInterval=2f;
    public float minGetInInterval = 0.75f;
    public int inverseGetInPointCount = 2;
    public List<DancePeople> currentGetInList = new List<DancePeople>();
    public List<DancePeople> getOffList = new List<DancePeople>();

    /// <summary>
    /// Everyone who has started walking off, in start order.
    /// </summary>
    public List<DancePeople> hasGetOffList = new List<DancePeople>();

    public CarParkGameRule gameRule;

    void Start () {

        gameRule = CarParkGameRule.instanse;
        // Overwritten from the game rule, so the inspector value has no effect after Start.
        emptyBusDoorDuration = gameRule.emptyBusDoorDuration;
        inveseCameraData = gameRule.followCamera.ReturnCamera("Camera2");
      
    }

    public void Update()
    {
   
        // Applies only while the follow camera uses the Camera2 setup.
        if (gameRule.followCamera.cameraName == inveseCameraData.name)
        {

            if (isReverPark && gameRule.followCamera.angleOffset == inveseCameraData.angleOffset)
            {

                // Each offset is negated only while it equals the stored value, so the mirror is
                // applied once instead of flipping every frame.
                gameRule.followCamera.angleOffset = -inveseCameraData.angleOffset;
            }
            if (isReverPark && gameRule.followCamera.positionOffset.x == inveseCameraData.positionOffset.x)
            {
                gameRule.followCamera.positionOffset.x = -inveseCameraData.positionOffset.x;
            }
        }
       
    }

    public bool ParkOK( BusParkMission targetParkMission)
    {
        // More than 90 degrees between the bus's forward and the stop's forward means the bus
        // faces the other way.
        if (Vector3.Angle(transform.forward, targetParkMission.transform.forward) > 90)
        {


            isReverPark = true;
           
        }
        else
        {

            isReverPark = false;
          
        }

        currentFianlParkMission=null;

        nowindex = 0;
        currentGetInList.Clear();
        // Riders boarding here become the list FinalParkOK later hands on.
        currentGetInList.AddRange(targetParkMission.getInList);

        UITween.ShowTween("OpenBackDoor");

        if (getOffList.Count > 0)
        {
            detect = true;
            currentParkMission = targetParkMission;
            for (int i = 0; i < getOffList.Count; i++)
            {
                // Each call to GetGetOffPath picks its own random end position.
                getOffList[i].WalkToTarget(GetGetOffPath(currentParkMission.peoplePositions), false, false, true);

                
            }
           
            // The first person starts at once; NextPeople starts the rest.
            getOffList[nowindex].StartWalkToTarget();
            
         
            
            hasGetOffList.Add(getOffList[nowindex]);

            Invoke("NextPeople", getNextInterval());
        }

        return isReverPark;
    }

    public bool FinalParkOK(FinalParkMission targetFinalParkMission)
    {
        if (Vector3.Angle(transform.forward, targetFinalParkMission.transform.forward) > 90)
        {


            isReverPark = true;

        }
        else
        {

            isReverPark = false;

        }

        targetFinalParkMission.CullGetOffTargetPosition(isReverPark);

        nowindex = 0;
        currentFianlParkMission = targetFinalParkMission;
        gameRule.currentParkingMission = null;
        // Riders move to the final mission's get-off list, and because currentFianlParkMission is
        // now set, EndGetOff won't post BusPeopleGoOffOver.
        targetFinalParkMission.getOffList.AddRange(currentGetInList);
        currentGetInList.Clear();
        UITween.ShowTween("OpenBackDoor");

        return isReverPark;
    }
    
    void NextPeople()
    {
        nowindex++;
        if (nowindex < getOffList.Count)
        {

            getOffList[nowindex].StartWalkToTarget();
            
            hasGetOffList.Add(getOffList[nowindex]);
            Invoke("NextPeople", getNextInterval());
        }
        else
        {
            // Runs one interval after the last person has been started.
            EndGetOff();
        }
    }

    public void EndGetOff()
    {
        Debug.Log("End Get Off"+Time.deltaTime);
        getOffList.Clear();
        if (currentFianlParkMission == null)
        {
            // The notification waits one second and ignores the time scale.
            DOVirtual.DelayedCall(1f, () =>
            {
                NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoOffOver");

            }, true);
        }
    }

    public void  SkipGetOff()
    {
        
        CancelInvoke("NextPeople");
        // Starts everyone still waiting, from the next index on, and records them as gotten off.
        for (int i = ++nowindex; i < getOffList.Count; i++)
        {

            getOffList[i].StartWalkToTarget();
            hasGetOffList.Add(getOffList[i]);
        }
        for (int i = 0; i < getOffList.Count; i++)
        {
            // Anyone still walking is moved straight to the end of their path.
            if (getOffList[i].walkToTarget) { getOffList[i].SkipWalk(); }
        }
        nowindex++;


        
        // The timed NextPeople calls were cancelled, so the get-off ends here unless it already has.
        if (getOffList.Count > 0)
        {
            EndGetOff();
            nowindex = getOffList.Count;
        }
    
        Debug.Log("End Skip Get Off" + Time.deltaTime);
    }

    public Transform[] GetGetOffPath(PeoplePositions targetPeoplePositions)
    {
        List<Transform> resultList = new List<Transform>();
        Transform endTransform = targetPeoplePositions.RandomGetOffPosition();


        if (isReverPark)
        {

            resultList.AddRange(inverseGetOffStartPath);
        }
        else
        {
            resultList.AddRange(getOffStartPath);
        }

        // The path is the side's start waypoints followed by one random end position.
        resultList.Add(endTransform);

        return resultList.ToArray();
    }

    public Transform[] GetGetInPath(Transform startTransform)
    {
        List<Transform> resultList = new List<Transform>();

        if (isReverPark)
        {
            
            // Reverse parking uses the left-side corner points and inverseList; normal parking
            // uses the right side and list.
            if (NeedAdditionPosition(startTransform, true))
            {
                if (NeedAdditionPositionInHead(startTransform))
                {
                    resultList.Add(additionHeadLeftPosition);
                }
                else
                {
                    resultList.Add(additionTrailLeftPosition);
                }

            }
    
            resultList.AddRange(inverseList);
        }
        else
        {
            if (NeedAdditionPosition(startTransform, false))
            {
                if (NeedAdditionPositionInHead(startTransform))
                {
                    resultList.Add(additionHeadRightPosition);
                }
                else
                {
                    resultList.Add(additionTrailRightPosition);
                }
             
            }
            
            resultList.AddRange(list);
        }

        return resultList.ToArray();
    }

    /// <summary>
    /// Check to See Need to addition Position for the random Position exceed the bus
    /// </summary>
    /// <param name="targetTransform"></param>
    /// <param name="reverPark"></param>
    /// <returns></returns>
    public bool NeedAdditionPosition(Transform targetTransform, bool reverPark)
    {
        bool result = false;
        Vector3 targetPoint = transform.InverseTransformPoint(targetTransform.position);
        if (reverPark)
        {
            Vector3 doorPoint = transform.InverseTransformPoint(additionHeadLeftPosition.position);
            // Both branches compare with the head marker's local x. Example: with the right head
            // marker at local x 2 and a person at x 1.5, the result is true, so a corner point is
            // prepended.
            if (targetPoint.x > doorPoint.x)
            {
                result = true;
            }
        }
        else
        {
            Vector3 doorPoint = transform.InverseTransformPoint(additionHeadRightPosition.position);
            if (targetPoint.x < doorPoint.x)
            {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Check to See Need to addition Position for the random Position exceed the bus
    /// </summary>
    /// <param name="targetTransform"></param>
    /// <returns></returns>
    public bool NeedAdditionPositionInHead(Transform targetTransform)
    {
        bool result = false;
     
        Vector3 targetPoint = transform.InverseTransformPoint(targetTransform.position);
        // Positive local z means in front of the bus origin, which selects the head corner over
        // the tail corner.
        if (targetPoint.z > 0)
        {
            result = true;
        }    

        return result;
    }

    public float getNextInterval()
    {

        float result = getInInterval;

        if (nowindex < getOffList.Count)
        {

            if (nowindex != 0)
            {
                if (getOffList[nowindex].walkTime > getOffList[nowindex - 1].walkTime)
                {
                    // Same spacing as at the stop but with defaults 2 and 0.75: walk times of 1
                    // then 3 differ by 2, which is clamped to 1.25, giving 0.75.
                    result -= Mathf.Clamp(getOffList[nowindex].walkTime - getOffList[nowindex - 1].walkTime, 0, result-minGetInInterval);
                }
            }
        }
        return result;
    }
}
