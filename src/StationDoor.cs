/*
 * Moves itself up one parent level on Awake and opens the first two doors when any collider
 * enters.
 */
using UnityEngine;

public class StationDoor : MonoBehaviour {
    public UITween[] doors;
	// Use this for initialization
	void Awake () {
        transform.parent = transform.parent.parent;
	}
	
    void OnTriggerEnter(Collider other)
    {
        doors[0].Show();
        doors[1].Show();
    }
}
