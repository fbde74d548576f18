/*
 * Runs a bus stop where passengers board. CreatePeople spawns waiting DancePeople at random free
 * positions. When ParkOK receives the parked bus, it asks the bus's BusRoadInfo for each person's
 * get-in path, sorts them by walkTime and starts them one by one through NextPeople, spaced by
 * getNextInterval. Update then waits until every active passenger has shrunk to scale 0.1 or less,
 * and EndGetOn posts BusPeopleGoInOver and destroys the stop. getInList and nowindex are shared by
 * these steps and by SkipGetIn.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class BusParkMission : MonoBehaviour {
    public float getInInterval=1.5f;
    public float minGetInInterval = 0.5f;
    public PeoplePositions peoplePositions;
    public PeoplePrefabLoader peoplePrefabLoader;
    public BusRoadInfo info;
    int nowindex;
    public bool detect;
    public List<DancePeople> getInList = new List<DancePeople>();

	// Use this for initialization
	void Start () {
	
	}

    public List<DancePeople> CreatePeople( PeoplePrefabLoader  targetPeoplePrefabLoader,int waitPeopleCount)
    {
        peoplePrefabLoader = targetPeoplePrefabLoader;
        if (peoplePositions == null)
        {
            peoplePositions = gameObject.GetComponent<PeoplePositions>();
        }
        // Caps the crowd at the number of free boarding positions.
        if(waitPeopleCount > peoplePositions.emptyGetInPosition.Count)
        {waitPeopleCount = peoplePositions.emptyGetInPosition.Count;}
   
       
        // One TransformInfo is reused: each pass saves a random position and loads it onto the new
        // person.
        TransformInfo tmpInfo = new TransformInfo();
        DancePeople tmpDancePeople=null;
        getInList.Clear();
        for (int i = 0; i < waitPeopleCount; i++)
        {
            tmpInfo.SaveInfo(peoplePositions.RandomGetInPosition());
             tmpDancePeople = InstantiateMissionPoint(tmpInfo,peoplePrefabLoader.RandomDancePeoplePrefab().gameObject).GetComponent<DancePeople>();

            getInList.Add(tmpDancePeople);
            // Snaps each person to the ground below their spawn point.
            tmpDancePeople.transform.position = tmpDancePeople.GetGroundPosition(tmpDancePeople.transform.position);
        }

        return getInList;
    }

    public GameObject InstantiateMissionPoint(TransformInfo targetInfo,GameObject targetPrefab)
    {
        GameObject result = null;
        if (result == null)
        {
            result = GameObject.Instantiate(targetPrefab);

        }
        // People are parented beside the stop, not under it, so the zero scale in ParkOK doesn't
        // hide them and destroying the stop doesn't destroy them.
        result.transform.parent = transform.parent;


        targetInfo.LoadInfo(result.transform);

        return result;
    }

    void ParkOK(GameObject parkedBus)
    {
        SoundsStmosphere.Instance.PlayRandomGetOnSounds();
        info = parkedBus.GetComponent<BusRoadInfo>();
        // Must run before the paths are built below, because it sets the reverse-parking flag that
        // GetGetInPath reads; it also starts the bus's own get-off.
        info.ParkOK(this);
        nowindex = 0;

        if (getInList.Count > 0)
        {
            detect = true;

            for (int i = 0; i < getInList.Count; i++)
            {
                getInList[i].WalkToTarget(info.GetGetInPath(getInList[i].transform));
            }

            // Sorts by ascending walkTime, so the shortest walk boards first.
            getInList.Sort( (a,b)=> ComparentDencePeople(a,b));
		
            getInList[nowindex].StartWalkToTarget();
			
            Invoke("NextPeople", getNextInterval());
        }
        else
        {
            // With no one waiting, boarding ends after half a second of scaled time.
            DOVirtual.DelayedCall(0.5f, () =>
            {
                EndGetOn();
            }, false);
        }
        UITween.ShowTween("OpenBusDoor");
        SoundsStmosphere.Instance.OpenBusDoor();  
        // Hides the stop marker while boarding runs.
        transform.localScale = Vector3.zero;
        CarParkGameRule.instanse.currentParkingMission = this;
    }

    public static int ComparentDencePeople(DancePeople a,DancePeople b)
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


    void NextPeople()
    {
        nowindex++;

        if (nowindex < getInList.Count)
        {
           
            getInList[nowindex].StartWalkToTarget();
            Invoke("NextPeople", getNextInterval());
           		
        }

    }
    public void SkipGetIn()
    {
        // Also skips the bus's get-off, so both sides finish together.
        info.SkipGetOff();
        CancelInvoke("NextPeople");
        for (int i = nowindex++; i < getInList.Count; i++)
        {
            getInList[i].StartWalkToTarget();
        }
        for (int i = 0; i < getInList.Count; i++)
        {
            if (getInList[i].walkToTarget)
			{ 

				getInList[i].SkipWalk(); }
        }
        // Marks every passenger as started so no later step picks one up.
        nowindex = getInList.Count;
    }

    public float getNextInterval()
    {

        float result = getInInterval;

        if (nowindex < getInList.Count)
        {

            if (nowindex != 0)
            {
                if (getInList[nowindex].walkTime > getInList[nowindex - 1].walkTime)
                {
                    // Example: interval 1.5, minimum 0.5; walk times of 2.5 then 3.2 cut 0.7 to
                    // give 0.8, while a gap of 2 is clamped to 1.0, giving 0.5. The interval only
                    // shrinks when the next person walks longer than the previous one.
                    result -= Mathf.Clamp(getInList[nowindex].walkTime - getInList[nowindex - 1].walkTime, 0,result-minGetInInterval);
                }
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
        for (int i = 0; i < getInList.Count; i++)
        {
            // Inactive passengers are ignored; any active one still above scale 0.1 keeps boarding
            // open.
            if (getInList[i].gameObject.activeSelf)
            {
                if (getInList[i].gameObject.transform.localScale.x > 0.1f)
                {
                    return;
                }
            }
        }

        EndGetOn();
    }

    void EndGetOn()
    {
        detect = false;

        NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoInOver");
        Destroy(transform.gameObject);
    }
    public void OnDestroy()
    {
    }
}
