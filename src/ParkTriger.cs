/*
 * Counts the colliders named "ParkCube" inside this trigger and keeps the transform of the last
 * one to enter. ParkArea reads both values to judge parking.
 */
using UnityEngine;

public class ParkTriger : MonoBehaviour {

    public int hitCount;
    public Transform target;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "ParkCube")
        {
            hitCount += 1;
            target = other.transform;

        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "ParkCube")
        {
            hitCount -= 1;
            target = null;

        }
    }
}
