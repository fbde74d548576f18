using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One named view of the follow camera: where the camera sits in the target's heading frame.
/// </summary>
[System.Serializable]
public class SmoothFollowData
{
    public string name;
    /// <summary>
    /// Degrees added to the target's heading before positionOffset is applied.
    /// </summary>
    public float angleOffset;
    public Vector3 positionOffset = new Vector3(0f, 5f, -10f);
    public bool isFirstPerson;
}

/// <summary>
/// Follow camera with named views. ChangeCameraByName copies a view into the current values,
/// which callers may change afterwards without touching the view itself.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public List<SmoothFollowData> cameraDataList = new List<SmoothFollowData>();
    public string cameraName;
    public float angleOffset;
    public Vector3 positionOffset = new Vector3(0f, 5f, -10f);
    public bool isFirstPerson;
    /// <summary>
    /// Per-second factor easing the camera's heading toward the target's.
    /// </summary>
    public float rotationDamping = 3f;
    float currentAngle;

    /// <summary>
    /// Null when no view has that name.
    /// </summary>
    public SmoothFollowData ReturnCamera(string targetName)
    {
        for (int i = 0; i < cameraDataList.Count; i++)
        {
            if (cameraDataList[i].name == targetName)
            {
                return cameraDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// An unknown name leaves the current view as it is.
    /// </summary>
    public void ChangeCameraByName(string targetName)
    {
        SmoothFollowData data = ReturnCamera(targetName);
        if (data == null)
        {
            return;
        }
        cameraName = data.name;
        angleOffset = data.angleOffset;
        positionOffset = data.positionOffset;
        isFirstPerson = data.isFirstPerson;
    }

    void LateUpdate()
    {
        UpdateCamera(false);
    }

    /// <summary>
    /// Places the camera at positionOffset in the eased heading frame of the target, looking at
    /// it; immediately, or in the first-person view, the heading is taken without easing and the
    /// camera faces along it.
    /// </summary>
    public void UpdateCamera(bool immediately)
    {
        if (target == null)
        {
            return;
        }
        float wantedAngle = target.eulerAngles.y + angleOffset;
        if (immediately || isFirstPerson)
        {
            currentAngle = wantedAngle;
        }
        else
        {
            currentAngle = Mathf.LerpAngle(currentAngle, wantedAngle, rotationDamping * Time.deltaTime);
        }
        Quaternion heading = Quaternion.Euler(0f, currentAngle, 0f);
        transform.position = target.position + heading * positionOffset;
        if (isFirstPerson)
        {
            transform.rotation = heading;
        }
        else
        {
            transform.LookAt(target);
        }
    }
}
