using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The NPC areas of a level (its children): groups of barrier cars, made by
/// BarrierCarRandomCreatorPoints, and other barriers. Areas near the stops and the bus's spawn
/// point are removed, and the others are shown only while the player is within showDistance.
/// </summary>
public class BarrierNpcCenter : MonoBehaviour
{
    public Transform playerTarget;
    public float cullDistance = 20f;
    public float showDistance = 120f;
    public List<GameObject> npcAreaList = new List<GameObject>();

    /// <summary>
    /// Gathers the areas, gives their creator points the level's map (which holds the barrier cars
    /// of each type) when they have none, and hides them until the player comes near.
    /// </summary>
    public void InitNpcAreaListBarrierTypes()
    {
        if (npcAreaList.Count < 1)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                npcAreaList.Add(transform.GetChild(i).gameObject);
            }
        }
        for (int i = 0; i < npcAreaList.Count; i++)
        {
            BarrierCarRandomCreatorPoint[] points = npcAreaList[i].GetComponentsInChildren<BarrierCarRandomCreatorPoint>(true);
            for (int j = 0; j < points.Length; j++)
            {
                if (points[j].levelMap == null)
                {
                    points[j].levelMap = LevelMap.GetInstance();
                }
            }
            npcAreaList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Destroys every area within cullDistance (on the ground plane) of one of the positions.
    /// </summary>
    public void CullAreaList(List<Vector3> positions)
    {
        for (int i = npcAreaList.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < positions.Count; j++)
            {
                if (FlatDistance(npcAreaList[i].transform.position, positions[j]) <= cullDistance)
                {
                    Destroy(npcAreaList[i]);
                    npcAreaList.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Showing an area for the first time lets its creator points place their cars.
    /// </summary>
    void Update()
    {
        if (playerTarget == null)
        {
            return;
        }
        for (int i = 0; i < npcAreaList.Count; i++)
        {
            // A creator point placed directly as an area removes itself once it has made its car.
            if (npcAreaList[i] == null)
            {
                continue;
            }
            bool show = FlatDistance(npcAreaList[i].transform.position, playerTarget.position) <= showDistance;
            if (npcAreaList[i].activeSelf != show)
            {
                npcAreaList[i].SetActive(show);
            }
        }
    }

    static float FlatDistance(Vector3 a, Vector3 b)
    {
        a.y = 0;
        b.y = 0;
        return Vector3.Distance(a, b);
    }
}
