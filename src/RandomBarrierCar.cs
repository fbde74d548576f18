using UnityEngine;

/// <summary>
/// A barrier car prefab of the level map, picked by its type (LevelMap.GetRandomBarrierCarPrefab).
/// </summary>
public class RandomBarrierCar : MonoBehaviour
{
    public BarrierCarType carType;
}
