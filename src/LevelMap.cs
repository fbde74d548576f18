/*
 * Holds the level's mission points, prefabs and barrier cars, and offers queries over them. The
 * instance registers itself in Awake, so GetInstance returns null until then. Editor context menus
 * fill motorMissionPointList from the children, collect points under parents whose names contain
 * parentKeyStr, and copy the points found as new objects. CreateMissionPoint places a prefab
 * instance at a point's pose, optionally raised to the park-area height.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelMap : MonoBehaviour {

	private static LevelMap _Instance = null;

	public static LevelMap GetInstance () {
		return _Instance;
	}

	public GameObject carStartPointPrefab;
	public GameObject finalPointPrefab;

	public List<MotorMissionPoint> motorStartPointList = new List<MotorMissionPoint>();

	public MotorMissionPoint motorMissionPointPrefab;
	public MotorMissionPoint motorMissionFinalPointPrefab;

	public GameObject motorGetOnAreaPrefab;
	public GameObject motorGetOffAreaPrefab;

	public PeoplePrefabLoader peoplePrefabLoader;

	public List<MotorMissionPoint> motorMissionPointList = new List<MotorMissionPoint>();

	public List<MotorMissionPoint> motorMissionFinalPointList = new List<MotorMissionPoint>();

	public List<RandomBarrierCar> barrierCarPrefabs = new List<RandomBarrierCar>();

	void Awake () {
		_Instance = this;
	}

	void Start () {
	}

	[ContextMenu ("GetPointList")]
	public void GetPointList () {
		motorMissionPointList.Clear ();

		motorMissionPointList.AddRange (this.gameObject.GetComponentsInChildren<MotorMissionPoint> ());
	}

	/// <summary>
	/// With no targetTransform every point is returned. Otherwise only points whose horizontal
	/// distance, ignoring y, lies strictly between minDistance and maxDistance are kept. Example:
	/// an offset of (3,10,4) counts as a distance of 5.
	/// </summary>
	public List<MotorMissionPoint> GetAvailableMotorMissionPointList (List<MotorMissionPoint> targetList, Transform targetTransform = null, float maxDistance = float.MaxValue, float minDistance = 0f) {
		List<MotorMissionPoint> returnList = new List<MotorMissionPoint> ();
		if (targetList == null || targetList.Count < 1) {
			return returnList;
		}

		Vector3 disVector = Vector3.zero;

		for (int i = 0; i < targetList.Count; i++) {
			if (targetTransform != null) {
				disVector = (targetList [i].transform.position - targetTransform.position);
				disVector.y = 0f;
			}

			if (targetTransform == null || (targetTransform != null && disVector.magnitude < maxDistance && disVector.magnitude > minDistance)) {
				returnList.Add (targetList [i]);
			}
		}

		return returnList;
	}

	public List<MotorMissionPoint> searchResultList = new List<MotorMissionPoint>();
	public Transform root;

	public string parentKeyStr;

	[ContextMenu ("SearchChildrenTrashPointList")]
	public void SearchChildrenTrashPointList () {
		if (root == null) {
			return;
		}
		SearchChildrenTrashPointList (root, ref searchResultList);
	}

	/// <summary>
	/// The search does not descend below any child that has a MotorMissionPoint. Such a point is
	/// kept only when its direct parent's name contains parentKeyStr. Results are appended, so
	/// repeated runs keep adding to searchResultList.
	/// </summary>
	public void SearchChildrenTrashPointList (Transform target, ref List<MotorMissionPoint> resultList) {
		for (int i = 0; i < target.childCount; i++) {
			Transform child = target.GetChild (i);
			MotorMissionPoint childPoint = child.gameObject.GetComponent<MotorMissionPoint> ();

			if (childPoint != null) {
				if (target.name.Contains(parentKeyStr)) {
					resultList.Add (childPoint);
				}
			} else {
				SearchChildrenTrashPointList (child, ref resultList);
			}
		}
	}

	public float carHeight = 3f;

	public Vector3 MissionPointPositionToParkAreaPosition (MotorMissionPoint targetMissionPoint) {
		// Raises the point by half of carHeight, which is 1.5 with the default of 3.
		return targetMissionPoint.transform.position + Vector3.up * carHeight / 2f;
	}

	public GameObject GetRandomBarrierCarPrefab (bool getCarAreaPrefab, BarrierCarType targetType = BarrierCarType.All) {
		List<RandomBarrierCar> tempList = new List<RandomBarrierCar> ();
		for (int i = 0; i < barrierCarPrefabs.Count; i++) {
			if (targetType == barrierCarPrefabs [i].carType || targetType == BarrierCarType.All) {
				tempList.Add (barrierCarPrefabs [i]);
			}
		}

		// With 3 matches, the draw is 0 to 299, and modulo 3 gives each index 100 times.
		return tempList [Random.Range (0, tempList.Count * 100) % tempList.Count].gameObject;
	}


	public GameObject copyObjectPrefab;
	public Transform copyObjectTargetParent;

	[ContextMenu ("CopySearchResult")]
	public void CopySearchResult () {
		for (int i = 0; i < searchResultList.Count; i++) {
			GameObject copyObject = CreateMissionPoint (searchResultList [i], this.copyObjectPrefab, false);
			copyObject.transform.parent = this.copyObjectTargetParent;
		}

	}


	public GameObject CreateMissionPoint (MotorMissionPoint targetPoint, GameObject targetPrefab, bool useParkAreaPosition) {
		GameObject tempObj = null;
		if (tempObj == null) {
			tempObj = GameObject.Instantiate (targetPrefab);
		}

		tempObj.transform.rotation = targetPoint.transform.rotation;
		// Setting localScale while under the point's parent gives the copy the point's world
		// scale. Detaching afterwards keeps that world scale, because assigning parent preserves
		// the world transform.
		tempObj.transform.parent = targetPoint.transform.parent;
		tempObj.transform.localScale = targetPoint.transform.localScale;

		tempObj.transform.parent = null;
		if (useParkAreaPosition) {
			tempObj.transform.position = this.MissionPointPositionToParkAreaPosition (targetPoint);
		} else {
			tempObj.transform.position = targetPoint.transform.position;
		}

		return tempObj;
	}
}
