/*
 * Runs the passenger get-off sequence after a bus has parked. ParkOK takes the bus's BusRoadInfo,
 * gives every passenger in getOffList a path, sorts them by walkTime and starts them one at a
 * time. The first start comes from a delayed call and the rest from a NextPeople Invoke chain
 * spaced by getNextInterval. Update waits until every passenger has stopped walking, is active and
 * has an x scale of at least 0.1. EndGetOn then destroys this object and posts BusPeopleGoOffOver.
 * With no passengers, that end comes after one second.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class FinalParkMission : MonoBehaviour
{

    public PeoplePositions peoplePositions;//from BusParkMissionI
    public BusRoadInfo info;//from parklot
    public float getInInterval = 1.5f;
    public float minGetInInterval = 0.5f;
    public List<DancePeople> getOffList = new List<DancePeople>();
    private int nowindex = 0;//record the index in getofflist current step to deal with
    /// <summary>
    /// Set only when there are passengers; it gates the completion check in Update.
    /// </summary>
    private bool detect = false;

    void Start()
    {
    }

    /// <summary>
    /// Entry point once parked; parkedBus must carry a BusRoadInfo.
    /// </summary>
    void ParkOK(GameObject parkedBus)//info initialized
    {
        info = parkedBus.GetComponent<BusRoadInfo>();
        // info must be set before the paths are requested, because GetGetOffPath reads it.
        info.FinalParkOK(this);
        // Reset so that each park starts from the first passenger.
        nowindex = 0;

        if (getOffList.Count > 0)
        {
            detect = true;
            for (int i = 0; i < getOffList.Count; i++)
            {
                // Paths are handed out in list order, before the sort; the walk itself starts
                // later through StartWalkToTarget.
                getOffList[i].WalkToTarget(GetGetOffPath(), false, false, true);
            }

            // Sorted by ascending walkTime, so the shortest walk leaves first.
            getOffList.Sort(delegate(DancePeople a, DancePeople b)
            {
                return ComparentDencePeople(a, b);
            });

            // The first passenger starts after missionInterval. The index check stops a skip that
            // happens before the delay from going past the list. false makes the delay follow
            // Time.timeScale.
            DOVirtual.DelayedCall(CarParkGameRule.instanse.missionInterval, () =>{if (nowindex < getOffList.Count) getOffList[nowindex].StartWalkToTarget();}, false);
            // nowindex is still 0 here, so getNextInterval returns getInInterval unchanged; the
            // second passenger starts, for example, 1.5 s after the first.
            Invoke("NextPeople", getNextInterval() + CarParkGameRule.instanse.missionInterval);
        }
        else
        {
            DOVirtual.DelayedCall(1,()=>{EndGetOn();}, false);
        }
        UITween.ShowTween("OpenBusDoor");
        SoundsStmosphere.Instance.OpenBusDoor();
        // Scaling to zero makes this object invisible while the sequence runs.
        transform.localScale = Vector3.zero;
    }

    public void CullGetOffTargetPosition(bool isReverPark)
    {
        for (int i = 0; i < peoplePositions.emptyGetOffPosition.Count; i++)
        {
            Transform t = peoplePositions.emptyGetOffPosition[i];

            // Every empty get-off position that info flags is moved to the used list.
            if (info.NeedAdditionPosition(t, isReverPark))
            {
                peoplePositions.emptyGetOffPosition.Remove(t);
                peoplePositions.usedGetOffPositionList.Add(t);
                // Step back, because Remove shifted the next element into index i.
                i--;
            }
        }
    }

    public Transform[] GetGetOffPath()
    {
        return info.GetGetOffPath(peoplePositions);
    }

    /// <summary>
    /// Orders passengers by ascending walkTime; equal times compare as 0.
    /// </summary>
    public static int ComparentDencePeople(DancePeople a, DancePeople b)
    {
        int result = 0;

        if (a.walkTime > b.walkTime)
        {
            result = 1;
        }

        else if (a.walkTime < b.walkTime)
        {
            result = -1;
        }

        return result;
    }

    private void NextPeople()
    {
        // Advances before the check, so the passenger started by the delayed call at index 0 is
        // not started again.
        nowindex += 1;
        if (nowindex < getOffList.Count)
        {
            getOffList[nowindex].StartWalkToTarget();
            Invoke("NextPeople", getNextInterval());
        }
    }

    public void SkipGetIn()
    {
        info.SkipGetOff();
        CancelInvoke("NextPeople");
        // Starts every passenger from the current index to the end at once, instead of waiting for
        // the Invoke chain.
        for (int i = nowindex++; i < getOffList.Count; i++)
        {
            getOffList[i].StartWalkToTarget();
        }

        for (int i = 0; i < getOffList.Count; i++)
        {
            // Only passengers still marked as walking are fast-forwarded.
            if (getOffList[i].walkToTarget)
            {
                getOffList[i].SkipWalk();
            }
        }
        // Stops the first call, NextPeople and getNextInterval from touching any further index.
        nowindex = getOffList.Count;
    }

    public float getNextInterval()
    {
        float result = getInInterval;
        if (nowindex < getOffList.Count)
        {
            if (nowindex != 0)
                if (getOffList[nowindex].walkTime > getOffList[nowindex - 1].walkTime)
                {
                    // The delay shrinks by how much longer this walk is than the previous one, but
                    // never below minGetInInterval. For example, walkTimes of 2.0 and 2.4 give 1.5
                    // − 0.4 = 1.1, while a gap of 3 is clamped to 1.0 and gives 0.5.
                    result -= Mathf.Clamp(getOffList[nowindex].walkTime - getOffList[nowindex - 1].walkTime, 0, result - minGetInInterval);
                }
        }
        return result;
    }

    void Update()
    {
        if (!detect)
        {
            return;
        }

        for (int i = 0; i < getOffList.Count; i++)
        {
            // Any passenger still walking, inactive or with an x scale below 0.1 keeps the check
            // waiting for a later frame.
            if (!(!getOffList[i].walkToTarget && getOffList[i].gameObject.activeSelf && !(getOffList[i].gameObject.transform.localScale.x < 0.1f)))
            {
                return;
            }
        }
        EndGetOn();
    }

    private void EndGetOn()
    {
        detect = false;
        // Destroy takes effect at the end of the frame, so the notification below is still posted
        // from a live object.
        Destroy(transform.gameObject);
        NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoOffOver");
    }

    public void OnDestroy()
    {
        // Reads transform.parent.name, so the object is expected to have a parent when it is
        // destroyed.
        Debug.Log("Destroy " + transform.parent.name + " Time : " + Time.time);
    }
}
