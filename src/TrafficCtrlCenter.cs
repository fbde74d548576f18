using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the traffic cars (its children) real near the player and ghosts the ones farther than
/// ghostDistance: a ghost car only advances along its spline and comes back where it got to.
/// </summary>
public class TrafficCtrlCenter : MonoBehaviour
{
    public Transform playerTarget;
    public float ghostDistance = 150f;
    public List<AICar> cars = new List<AICar>();

    void Start()
    {
        if (cars.Count < 1)
        {
            cars.AddRange(GetComponentsInChildren<AICar>());
        }
    }

    void Update()
    {
        if (playerTarget == null)
        {
            return;
        }
        for (int i = 0; i < cars.Count; i++)
        {
            AICar car = cars[i];
            if (car == null)
            {
                continue;
            }
            if (car.isGhost)
            {
                car.GhostMove();
                if (FlatDistance(car.NowPosition(), playerTarget.position) <= ghostDistance)
                {
                    car.SetGhost(false);
                }
            }
            else if (FlatDistance(car.transform.position, playerTarget.position) > ghostDistance)
            {
                car.SetGhost(true);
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
