using UnityEngine;

/// <summary>
/// A point of the level map where a start point or a get-on or get-off area can be placed; its
/// transform gives the position and the facing.
/// </summary>
public class MotorMissionPoint : MonoBehaviour
{
}
