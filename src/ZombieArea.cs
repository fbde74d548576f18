/*
 * Manages the zombies of one area. It spawns them at its ZombieTargetPoints on first entry and
 * shows or hides them as the player's horizontal distance crosses zombieCenter's range. It also
 * sends nearby zombies after the player and hands free points to zombies that move. zombieCenter
 * must be assigned first, since the spawn and range methods read its settings.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ZombieArea : MonoBehaviour
{
    public ZombieCenter zombieCenter;
    public List<ZombieTargetPoint> createPointList = new List<ZombieTargetPoint>();
    public List<ZombieControl> zombieList = new List<ZombieControl>();
    public Vector3 playerDistanceVector;
    public float createdZombiePointProbability = 0.4f;
    public bool isInRange;

    public List<ZombieControl> CreateZombies()
    {
        ZombieControl zombie = null;
        float randomValue = 0;
        // Each point spawns a zombie with probability createdZombiePointProbability if it is free
        // and the area holds fewer zombies than half its point count (integer division, so 7
        // points allow at most 3). The whole list is returned, earlier zombies included.
        for (int i = 0; i < createPointList.Count; i++)
        {
            randomValue = Random.Range(0f, 1f);
            if (randomValue > createdZombiePointProbability || createPointList[i].isOccupied || zombieList.Count >= createPointList.Count/2)
            {
                continue;
            }
            zombie = zombieCenter.zombieLoader.CreateRandomZombie(createPointList[i].transform.position, createPointList[i].transform.rotation.eulerAngles);
            zombie.actionType = zombieCenter.zombieLoader.GetRandomZombieType();
            zombie.zombieArea = this;
            createPointList[i].currentZombie = zombie;
            zombie.zombieTargetPoint = createPointList[i];
            zombie.transform.parent = zombieCenter.transform;
            zombieCenter.SoundsInitialize(zombie);
            zombieList.Add(zombie);
        }
        return zombieList;
    }

    public bool CheckIfInRange(bool alwayCheckZombies = true)
    {
        bool inRange = false;
        playerDistanceVector = zombieCenter.playerTransform.position - transform.position;
        playerDistanceVector.y = 0;
        if (playerDistanceVector.magnitude > zombieCenter.zombieAreaDistanceRange)
        {
            inRange = false;
        }
        else
        {
            CheckZombieAttackRange();
            inRange = true;
        }
        // With alwayCheckZombies false, SetRangeState runs only when the in-range state changes,
        // so zombies are toggled once per crossing; true reapplies it on every call.
        if (isInRange != inRange || alwayCheckZombies)
        {
            SetRangeState(inRange);
        }
        return inRange;
    }

    public void CheckZombieAttackRange()
    {
        float distanceTemp;
        Vector3 distanceOffsetTemp;
        for (int i = 0; i < zombieList.Count; i++)
        {
            distanceOffsetTemp = zombieList[i].transform.position - zombieCenter.playerTransform.position;
            distanceOffsetTemp.y = 0;
            distanceTemp = distanceOffsetTemp.magnitude;
            // Only zombies without an attack target are sent, so one already chasing is not
            // restarted.
            if (distanceTemp <= zombieCenter.attackRange && zombieList[i].attackTarget == null)
            {
                zombieList[i].WalkToTarget(zombieCenter.playerTransform, true);
            }
        }
    }

    public void SetRangeState(bool inRange)
    {
        isInRange = inRange;
        if (inRange)
        {
            // Zombies are created only while the list is empty, so an area spawns once and later
            // entries reuse the same zombies.
            if (zombieList.Count < 1)
            {
                CreateZombies();
            }

            for (int i = 0; i < zombieList.Count; i++)
            {
                zombieList[i].gameObject.SetActive(true);
                zombieList[i].nextActionLeftTime = 0f;
            }
        }
        else
        {
            for (int i = 0; i < zombieList.Count; i++)
            {
                zombieList[i].gameObject.SetActive(false);
                zombieList[i].nextActionLeftTime = 0f;
            }
        }
    }


    public ZombieTargetPoint GetEmptyZombieTargetPoint(ZombieControl targetZombie)
    {
        List<ZombieTargetPoint> emptyPointTemp = new List<ZombieTargetPoint>();
        ZombieTargetPoint resultPointTemp = null;
        for (int i = 0; i < createPointList.Count; i++)
        {
            if (!createPointList[i].isOccupied)
            {
                emptyPointTemp.Add(createPointList[i]);
            }
        }
        if (emptyPointTemp.Count > 0)
        {
            // Random.Range(0, n * 100) % n picks an index from 0 to n - 1; with 3 free points, a
            // draw of 250 gives 1.
            resultPointTemp = emptyPointTemp[Random.Range(0, emptyPointTemp.Count * 100) % emptyPointTemp.Count];
        }
        if (resultPointTemp != null)
        {
            // The zombie's own old point, if it has one, is released before it walks off.
            if (targetZombie.zombieTargetPoint != null && targetZombie.zombieTargetPoint.currentZombie == targetZombie)
            {
                targetZombie.zombieTargetPoint.currentZombie = null;
            }
            // The new point is claimed after the walk starts; with no free point, the zombie only
            // gets a new action time.
            targetZombie.WalkToZombieTargetPoint(resultPointTemp);
            resultPointTemp.currentZombie = targetZombie;
        }
        else
        {
            targetZombie.ResetNextActionTime();
        }
        return resultPointTemp;
    }
}
