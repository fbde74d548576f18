/*
 * Spawns one barrier car at Start and then destroys itself. It records its own position and
 * rotation and asks levelMap for a random prefab of targetType. The new car becomes a sibling at
 * this marker's place in the hierarchy, with the same rotation, and is lowered onto groundLayer.
 */
using UnityEngine;
using DG.Tweening;
using ExtensityMethodLibrary;

// Create barrier car when enter mission game
public class BarrierCarRandomCreatorPoint : MonoBehaviour
{
    public BarrierCarType targetType;
    public LayerMask groundLayer;
    public LevelMap levelMap;
    public int groundDetectOffset = 1;
    public TransformInfo currentTransformInfo = new TransformInfo();

    void Start()
    {
        CreateBarrierCar();
        // The marker is removed after spawning, so each point produces one car per scene load.
        Destroy(this.gameObject);
    }

    [ContextMenu("CreateBarrierCar")]
    public void CreateBarrierCar()
    {
        // The rotation is read back later through Quaternion.Euler, so TransformInfo holds it as
        // Euler angles.
        currentTransformInfo.SaveInfo(transform);

        InstantiateBarrierCar(currentTransformInfo, levelMap.GetRandomBarrierCarPrefab(false, targetType));
    }

    public GameObject InstantiateBarrierCar(TransformInfo targetInfo, GameObject targetPrefab)
    {
        GameObject resultObject = null;

        if (resultObject == null)
        {         
            resultObject = Instantiate(targetPrefab);
        }

        resultObject.transform.parent = transform.parent;
        // Using the same sibling index puts the car where the marker sits in the parent's child
        // order.
        resultObject.transform.SetSiblingIndex(transform.GetSiblingIndex());
        resultObject.transform.rotation = Quaternion.Euler(targetInfo.rotation);
        resultObject.transform.position = targetInfo.position;
        // The position is replaced by the ground-snapped result, using groundDetectOffset and
        // groundLayer.
        resultObject.transform.position = SetGroundPosition.GetGroundPosition(resultObject.transform.position, groundDetectOffset, groundLayer);
        
        return resultObject;
    }

}
