using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The spots at a stop where passengers wait to get in and where they stand after getting off;
/// each passenger takes a free spot of its own.
/// </summary>
public class PeoplePositions : MonoBehaviour
{
    public List<Transform> emptyGetInPosition = new List<Transform>();
    public List<Transform> emptyGetOffPosition = new List<Transform>();
    public List<Transform> usedGetOffPositionList = new List<Transform>();

    /// <summary>
    /// Takes a random free waiting spot out of the list; the list must not be empty.
    /// </summary>
    public Transform RandomGetInPosition()
    {
        Transform result = emptyGetInPosition[Random.Range(0, emptyGetInPosition.Count * 100) % emptyGetInPosition.Count];
        emptyGetInPosition.Remove(result);
        return result;
    }

    /// <summary>
    /// Moves a random free get-off spot to the used list. When every spot is taken, a used one is
    /// shared.
    /// </summary>
    public Transform RandomGetOffPosition()
    {
        if (emptyGetOffPosition.Count < 1)
        {
            return usedGetOffPositionList[Random.Range(0, usedGetOffPositionList.Count * 100) % usedGetOffPositionList.Count];
        }
        Transform result = emptyGetOffPosition[Random.Range(0, emptyGetOffPosition.Count * 100) % emptyGetOffPosition.Count];
        emptyGetOffPosition.Remove(result);
        usedGetOffPositionList.Add(result);
        return result;
    }
}
