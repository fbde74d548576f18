/*
 * Builds a level under this object in the editor, through context menu commands, and saves or
 * restores its layout. CreateCarStart picks a random start point from the level map and spawns the
 * start prefab there. CreateMissionPoint then picks pairs of boarding and drop-off points near
 * that start and spawns their prefabs snapped to the ground. SaveLevelInfo copies the spawned
 * transforms into the serialized TransformInfo fields, and InstantiateLevel rebuilds any missing
 * objects from them. The two area lists hold components on child objects, so the spawned root is
 * reached through the component's parent transform.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;

public class LevelCreator : MonoBehaviour
{
    /// <summary>
    /// The spawned start object, which CreateMissionPoint uses as the centre for its distance
    /// filter, so CreateCarStart has to run first.
    /// </summary>
    public GameObject startPoint;
    public TransformInfo startPointInfo;
    public float maxDistanceFarFromStartPoint;
    public LevelMap currentLevelMap;
    public LayerMask groundLayer;

    public int missionCount = 4;
    /// <summary>
    /// Each entry is a component found inside a spawned prefab, so its parent transform is the
    /// object that is destroyed or saved.
    /// </summary>
    public List<BusParkMission> motorGetOnAreaList = new List<BusParkMission>();
    public List<TransformInfo> missionPointInfo = new List<TransformInfo>();

    public List<FinalParkMission> motorGetOffAreaList = new List<FinalParkMission>();
    public List<TransformInfo> missionOffPointInfo = new List<TransformInfo>();

    /// <summary>
    /// Copy of the filtered candidates taken before mission creation removes the picked ones.
    /// </summary>
    public List<MotorMissionPoint> tempAvailableMission = new List<MotorMissionPoint>();
    /// <summary>
    /// Shared working pool: CreateCarStart fills it with start candidates, and CreateMissionPoint
    /// replaces it and removes each point it picks, so one point is never used twice in a run.
    /// </summary>
    public List<MotorMissionPoint> availableMissionList = new List<MotorMissionPoint>();

    public List<MotorMissionPoint> allMissionList = new List<MotorMissionPoint>();
    public int groundDetectOffset = 1;

    public float parkAreaUpOffset = 0.05f;

    void Start()
    {

    }

    void Update()
    {

    }

    [ContextMenu("CreateLevel")]
    void CreateLevel()
    {
        // Create StartPoint
        CreateCarStart();
        // Create mission Point
        CreateMissionPoint();
    }

    [ContextMenu("CreateMissionPoint")]
    void CreateMissionPoint()
    {
        ClearMissionPoints();
        MotorMissionPoint targetMission = null;
        // Only points within maxDistanceFarFromStartPoint of the start object are candidates; the
        // last argument is passed through as given.
        availableMissionList = currentLevelMap.GetAvailableMotorMissionPointList(currentLevelMap.motorMissionPointList, startPoint.transform, maxDistanceFarFromStartPoint, 3f);
        tempAvailableMission.Clear();
        tempAvailableMission.AddRange(availableMissionList);
        // Each pass of the loop removes two points, so missionCount 4 needs at least 8 candidates.
        if (availableMissionList.Count < missionCount * 2)
        {
            Debug.LogError("Error Not Enough MissionPoints");
            return;
        }
        for (int i = 0; i < missionCount; i++)
        {
            // Random.Range with ints excludes the upper bound, so with 10 candidates this draws
            // 0..999 and the modulo maps it to an index 0..9.
            targetMission = availableMissionList[(Random.Range(0, availableMissionList.Count * 100)) % availableMissionList.Count];
            GameObject newMission = CreateMissionPoint(targetMission, currentLevelMap.motorGetOnAreaPrefab, false);
            BusParkMission newMissionScript = newMission.GetComponentInChildren<BusParkMission>();
            motorGetOnAreaList.Add(newMissionScript);
            newMission.transform.parent = transform;
            newMission.name = "GetOnMission" + (i + 1);
            availableMissionList.Remove(targetMission);

            targetMission = availableMissionList[(Random.Range(0, availableMissionList.Count * 100)) % availableMissionList.Count];
            GameObject newOffMission = CreateMissionPoint(targetMission, currentLevelMap.motorGetOffAreaPrefab, false);
            FinalParkMission newOffMissionScript = newOffMission.GetComponentInChildren<FinalParkMission>();
            motorGetOffAreaList.Add(newOffMissionScript);
            newOffMission.transform.parent = transform;
            newOffMission.name = "GetOffMission" + (i + 1);
            availableMissionList.Remove(targetMission);
        }
    }
    [ContextMenu("CreateCarStart")]
    void CreateCarStart()
    {
        ClearStartPoint();
        // A null centre with float.MaxValue allows every start point in the map. At least one is
        // needed, since an empty list makes the modulo below divide by zero.
        allMissionList = currentLevelMap.GetAvailableMotorMissionPointList(currentLevelMap.motorStartPointList, null, float.MaxValue, 0f);
        availableMissionList = new List<MotorMissionPoint>();
        availableMissionList.AddRange(allMissionList);
        MotorMissionPoint targetMission = availableMissionList[(Random.Range(0, availableMissionList.Count * 100)) % availableMissionList.Count];
        // The start object uses the map's park-area position and is not snapped to the ground.
        startPoint = CreateMissionPoint(targetMission, currentLevelMap.carStartPointPrefab, true);
        startPoint.transform.parent = transform;
    }
    [ContextMenu("ClearLevel")]
    void ClearLevel()
    {
        ClearStartPoint();
        tempAvailableMission.Clear();
        availableMissionList.Clear();
        allMissionList.Clear();
        ClearMissionPoints();
    }

    void ClearStartPoint()
    {
        if (startPoint != null)
        {
            startPoint.DestroyObject();
        }
    }

    void ClearMissionPoints()
    {
        for (int i = 0; i < motorGetOnAreaList.Count; i++)
        {
            if (motorGetOnAreaList[i] != null)
            {
                // Destroys the prefab root, the component's parent, not only the child that
                // carries the component.
                motorGetOnAreaList[i].transform.parent.gameObject.DestroyObject();
            }
        }
        motorGetOnAreaList.ClearNullItem();

        for (int i = 0; i < motorGetOffAreaList.Count; i++)
        {
            if (motorGetOffAreaList[i] != null)
            {
                motorGetOffAreaList[i].transform.parent.gameObject.DestroyObject();
            }
        }
        motorGetOffAreaList.ClearNullItem();
    }

    /// <summary>
    /// Spawns a prefab at a map point with the point's rotation. With useParkAreaPosition the level
    /// map converts the position; otherwise the object is placed at the point and dropped onto the
    /// ground plus parkAreaUpOffset.
    /// </summary>
    public GameObject CreateMissionPoint(MotorMissionPoint targetPoint, GameObject targetPrefab, bool useParkAreaPosition)
    {
        GameObject newObject = null;
        if (newObject == null)
        {
            newObject = GameObject.Instantiate(targetPrefab);
        }
        newObject.transform.rotation = targetPoint.transform.rotation;
        if (useParkAreaPosition)
        {
            newObject.transform.position = currentLevelMap.MissionPointPositionToParkAreaPosition(targetPoint);
        }
        else
        {
            newObject.transform.position = targetPoint.transform.position;
            SetToGroundPosiiton(newObject, parkAreaUpOffset);
        }
        return newObject;
    }

    void SetToGroundPosiiton(GameObject targetObject, float upOffset)
    {
        // Deactivating during the move takes the object's own colliders out of physics while the
        // ground position is computed, then reactivating brings them back at the new spot.
        targetObject.SetActive(false);
        targetObject.transform.position = GetGroundPosition(targetObject.transform.position) + upOffset * Vector3.up;
        targetObject.SetActive(true);
    }

    [ContextMenu("SaveLevelInfo")]
    public void SaveLevelInfo()
    {
        if (startPoint == null)
        {
            // Recovers a lost reference by child name, which matches the name InstantiateLevel
            // gives the start object.
            startPoint = transform.FindChild(currentLevelMap.carStartPointPrefab.name).gameObject;
        }
        startPointInfo.position = startPoint.transform.position;
        startPointInfo.rotation = startPoint.transform.rotation.eulerAngles;

        missionPointInfo.Clear();
        motorGetOnAreaList.ClearNullItem();
        if (motorGetOnAreaList.Count < 1)
        {
            // If the list is empty after dropping nulls, it is refilled from the existing
            // children, including inactive ones.
            motorGetOnAreaList.AddRange(transform.GetComponentsInChildren<BusParkMission>(true));
        }
        for (int i = 0; i < motorGetOnAreaList.Count; i++)
        {
            // The saved transform is the prefab root above the component, the same object
            // ClearMissionPoints destroys.
            var mission = motorGetOnAreaList[i].transform.parent;
            TransformInfo missionInfo = new TransformInfo();
            missionInfo.position = mission.position;
            missionInfo.rotation = mission.rotation.eulerAngles;
            missionPointInfo.Add(missionInfo);
        }

        missionOffPointInfo.Clear();
        motorGetOffAreaList.ClearNullItem();
        if (motorGetOffAreaList.Count < 1)
        {
            motorGetOffAreaList.AddRange(transform.GetComponentsInChildren<FinalParkMission>(true));
        }
        for (int i = 0; i < motorGetOffAreaList.Count; i++)
        {
            var mission = motorGetOffAreaList[i].transform.parent;
            TransformInfo missionInfo = new TransformInfo();
            missionInfo.position = mission.position;
            missionInfo.rotation = mission.rotation.eulerAngles;
            missionOffPointInfo.Add(missionInfo);
        }
    }

    [ContextMenu("InstantiateLevel")]
    public void InstantiateLevel()
    {
        // Rebuilds the start object from saved data only when it is missing. Otherwise the
        // existing transform is handed to startPointInfo.LoadInfo.
        if (startPoint == null)
        {
            startPoint = InstantiateMissionPoint(startPointInfo, currentLevelMap.carStartPointPrefab);
            startPoint.name = currentLevelMap.carStartPointPrefab.name;
        }
        else
        {
            startPointInfo.LoadInfo(startPoint.transform);
        }

        for (int i = 0; i < missionPointInfo.Count; i++)
        {
            // Slots that still hold a live object are left as they are. Destroyed slots are
            // rebuilt at the same index, so the saved order and the list order stay matched.
            if (motorGetOnAreaList.Count > i)
            {
                if (motorGetOnAreaList[i] == null)
                {
                    GameObject newGetOnPoint = InstantiateMissionPoint(missionPointInfo[i], currentLevelMap.motorGetOnAreaPrefab);
                    BusParkMission newGetOnScript = newGetOnPoint.GetComponentInChildren<BusParkMission>();
                    motorGetOnAreaList[i] = newGetOnScript;
                    newGetOnPoint.name = "GetOnMission" + (i + 1);
                }
            }
            else
            {
                GameObject newGetOnPoint = InstantiateMissionPoint(missionPointInfo[i], currentLevelMap.motorGetOnAreaPrefab);
                BusParkMission newGetOnScript = newGetOnPoint.GetComponentInChildren<BusParkMission>();
                motorGetOnAreaList.Add(newGetOnScript);
                newGetOnPoint.name = "GetOnMission" + (i + 1);
            }
        }

        for (int i = 0; i < missionOffPointInfo.Count; i++)
        {
            if (motorGetOffAreaList.Count > i)
            {
                if (motorGetOffAreaList[i] == null)
                {
                    GameObject newGetOffPoint = InstantiateMissionPoint(missionOffPointInfo[i], currentLevelMap.motorGetOffAreaPrefab);
                    FinalParkMission newGetOffScript = newGetOffPoint.GetComponentInChildren<FinalParkMission>();
                    motorGetOffAreaList[i] = newGetOffScript;
                    newGetOffPoint.name = "GetOffMission" + (i + 1);
                    // Places the drop-off object at sibling index 3 for i = 0, 5 for i = 1, and so
                    // on.
                    newGetOffPoint.transform.SetSiblingIndex((1 + i) * 2 + 1);
                }
            }
            else
            {
                GameObject newGetOffPoint = InstantiateMissionPoint(missionOffPointInfo[i], currentLevelMap.motorGetOffAreaPrefab);
                FinalParkMission newGetOffScript = newGetOffPoint.GetComponentInChildren<FinalParkMission>();
                motorGetOffAreaList.Add(newGetOffScript);
                newGetOffPoint.name = "GetOffMission" + (i + 1);
                newGetOffPoint.transform.SetSiblingIndex((1 + i) * 2 + 1);
            }
        }
    }

    /// <summary>
    /// Spawns a prefab under this object from saved data. It is then snapped to the ground again,
    /// so a saved height is replaced by the ground height plus parkAreaUpOffset.
    /// </summary>
    public GameObject InstantiateMissionPoint(TransformInfo targetInfo, GameObject targetPrefab)
    {
        GameObject newObject = null;
        if (newObject == null)
        {
            newObject = GameObject.Instantiate(targetPrefab);
        }

        newObject.transform.parent = transform;
        newObject.transform.rotation = Quaternion.Euler(targetInfo.rotation);
        newObject.transform.position = targetInfo.position;
        SetToGroundPosiiton(newObject, parkAreaUpOffset);
        return newObject;
    }

    public Vector3 GetGroundPosition(Vector3 sourcePosition)
    {
        return SetGroundPosition.GetGroundPosition(sourcePosition, groundDetectOffset, groundLayer);
    }

    /// <summary>
    /// Deactivates only the child that holds each component, so the spawned roots stay active.
    /// </summary>
    public void HideAllArea()
    {
        for (int i = 0; i < motorGetOnAreaList.Count; i++)
        {
            if (motorGetOnAreaList[i] != null)
            {
                motorGetOnAreaList[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < motorGetOffAreaList.Count; i++)
        {
            if (motorGetOffAreaList[i] != null)
            {
                motorGetOffAreaList[i].gameObject.SetActive(false);
            }
        }
    }
}
