/*
 * Swaps the displayed car on a turntable by sliding planeRoot toward hidePosition, switching the
 * active car show object there, then sliding back to showPosition. Each frame, Update compares the
 * first active show object with the garage's selected car and moves the plane a fixed
 * moveActionSpeed per frame along the direction computed in Start. inAction is true while the
 * plane travels. The plane spins at rotationSpeed per second when idle, or all the time when
 * keepRotationInMoveAction is set.
 */
using UnityEngine;

public class GaragePlaneControl : MonoBehaviour {
	public Garage targetGarage;
	public int preIndex;

	public Transform planeRoot;
	public Vector3 rotationSpeed;
	public bool keepRotationInMoveAction;

	public bool inAction;

	public Transform showPosition;
	public Transform hidePosition;
	public Vector3 showDirection;

	public float distanceThreshold;
	public float moveActionSpeed;

	public void Start () {
		showDirection = (showPosition.position - hidePosition.position).normalized;
	}

	public void InitItems () {
	}

	public void Update () {
		preIndex = CheckNowIndex ();

		if (preIndex != targetGarage.nowCar) {
			// The swap happens once the plane is within distanceThreshold of the full show-to-hide
			// distance; with that distance 10 and a threshold of 0.5, it happens at 9.5 units from
			// showPosition.
			if (Vector3.Distance (planeRoot.position, showPosition.position) >= Vector3.Distance (hidePosition.position, showPosition.position) - distanceThreshold) {
				SetNowItemIndex (targetGarage.nowCar);
				inAction = false;
			} else {
				if (Vector3.Distance (planeRoot.position, showPosition.position) < Vector3.Distance (hidePosition.position, showPosition.position)) {
					planeRoot.Translate (-showDirection * moveActionSpeed, Space.World);
				}
				inAction = true;
			}
		} else {
			if (Vector3.Distance (planeRoot.position, showPosition.position) <= distanceThreshold) {
				inAction = false;
			} else {
				if (Vector3.Distance (planeRoot.position, hidePosition.position) < Vector3.Distance (hidePosition.position, showPosition.position)) {
					planeRoot.Translate (showDirection * moveActionSpeed, Space.World);
				}
				inAction = true;
			}
		}

		if (!inAction || keepRotationInMoveAction) {
			planeRoot.Rotate (rotationSpeed * Time.deltaTime, Space.Self);
		}
	}

	public int CheckNowIndex () {
		int returnIndex = 0;

		for (int i = 0; i < targetGarage.carShows.Count; i++) {
			if (targetGarage.carShows [i].activeSelf) {
				returnIndex = i;
				break;
			}
		}

		return returnIndex;
	}

	public void SetNowItemIndex (int targetIndex) {
		for (int i = 0; i < targetGarage.carShows.Count; i++) {
			if (targetGarage.carShows [i].activeSelf && i != targetIndex) {
				targetGarage.carShows [i].SetActive (false);
			}
			if (i == targetIndex && !targetGarage.carShows [i].activeSelf) {
				targetGarage.carShows [i].SetActive (true);
			}
		}
	}

}
