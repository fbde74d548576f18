/*
 * Moves a garage camera between cars with DOTween whenever the garage's selected car differs from
 * the car whose show object is active. Update detects the mismatch and starts a move back to the
 * far viewpoint of the shown car. When that move completes, GoToTargetCamera activates the
 * selected car's show object and moves to its close viewpoint. All move and rotate tweens share
 * the id "MoveCamera", so a new selection can kill a move in progress, and each travel time is
 * distance divided by cameraTransformMoveSpeed.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GarageCameraControl : MonoBehaviour {
	public List<Transform> showCloseCameraPosition = new List<Transform>();

	public List<Transform> showFarCameraPosition = new List<Transform>();

	public Transform cameraTransform;
	public float cameraTransformMoveSpeed;

	public Garage targetGarage;
	public int preIndex;

	public void InitItems () {
	}

	public void Update () {
		preIndex = CheckNowIndex ();

		if (preIndex != targetGarage.nowCar) {
			// targetNewPreIndex remembers which selection a move was already started for, so the
			// move is not restarted every frame while the camera travels.
			if (targetNewPreIndex != targetGarage.nowCar) {
				DOTween.Kill ("MoveCamera");
				BackToFarTarget (preIndex);

				targetNewPreIndex = targetGarage.nowCar;
			}
		} else {
			targetNewPreIndex = preIndex;
		}
	}

	public int targetNewPreIndex = -1;

	public bool inAction;

	/// <summary>
	/// Returns the first active show object's index, or 0 when none is active.
	/// </summary>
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

	public void BackToFarTarget (int targetIndex) {
		// Uses the preIndex field, which Update has just set to the shown car's index. Example: a
		// camera 20 units away at speed 10 gets a 2 second move.
		float moveTime = Vector3.Distance (showFarCameraPosition [preIndex].position, cameraTransform.position) / cameraTransformMoveSpeed;

		cameraTransform.DOMove (showFarCameraPosition [preIndex].position, moveTime).OnComplete (GoToTargetCamera).SetId("MoveCamera");

		cameraTransform.DORotate (showFarCameraPosition [preIndex].rotation.eulerAngles, moveTime).SetId("MoveCamera");
	}

	public void GoToTargetFarCamera () {
		float moveTime = Vector3.Distance (showFarCameraPosition [targetGarage.nowCar].position, cameraTransform.position) / cameraTransformMoveSpeed;

		cameraTransform.DOMove (showFarCameraPosition [targetGarage.nowCar].position, moveTime).OnComplete (GoToTargetCamera).SetId("MoveCamera");

		cameraTransform.DORotate (showFarCameraPosition [targetGarage.nowCar].rotation.eulerAngles, moveTime).SetId("MoveCamera");
	}

	public void GoToTargetCamera () {
		SetNowItemIndex (targetGarage.nowCar);

		float moveTime = Vector3.Distance (showCloseCameraPosition [targetGarage.nowCar].position, cameraTransform.position) / cameraTransformMoveSpeed;

		cameraTransform.DOMove (showCloseCameraPosition [targetGarage.nowCar].position, moveTime).SetId("MoveCamera");

		cameraTransform.DORotate (showCloseCameraPosition [targetGarage.nowCar].rotation.eulerAngles, moveTime).SetId("MoveCamera");
	}
}
