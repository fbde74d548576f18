using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The garage's car choice: nowCar indexes carShows, one show model per car, and
/// GarageCameraControl and GaragePlaneControl bring the shown model to it.
/// </summary>
public class Garage : MonoBehaviour
{
    public int nowCar;
    public List<GameObject> carShows = new List<GameObject>();
}
