/*
 * Serializable snapshot of a transform's world position and rotation as Euler angles. SaveInfo
 * captures them, and LoadInfo writes them back through Quaternion.Euler.
 */
using UnityEngine;
using System;
/// <summary>
/// 存储位置和旋转信息
/// </summary>
[Serializable]
public class TransformInfo
{
    public Vector3 position;
    public Vector3 rotation;
    public void SaveInfo(Transform targetTransform)
    {
        position = targetTransform.position;
        rotation = targetTransform.transform.rotation.eulerAngles;

    }
    public void LoadInfo(Transform targetTransform)
    {
        targetTransform.position = position;
        targetTransform.transform.rotation= Quaternion.Euler(rotation);

    }

}
