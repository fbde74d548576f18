using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The passenger prefabs of a level map, handed out at random.
/// </summary>
public class PeoplePrefabLoader : MonoBehaviour
{
    public List<DancePeople> dancePeoplePrefabs = new List<DancePeople>();

    /// <summary>
    /// The list must not be empty; the index is uniform over it.
    /// </summary>
    public DancePeople RandomDancePeoplePrefab()
    {
        return dancePeoplePrefabs[Random.Range(0, dancePeoplePrefabs.Count * 100) % dancePeoplePrefabs.Count];
    }
}
