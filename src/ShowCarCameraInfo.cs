/*
 * When enabled, tweens the main camera over 0.5 seconds to a stored pose; the ReadTarget context
 * menu records the camera's current pose as that target.
 */
using UnityEngine;
using DG.Tweening;

public class ShowCarCameraInfo : MonoBehaviour
{
    public Vector3 targetPosition;
    public Vector3 targetRotation;

    // Use this for initialization
    void Start()
    {

    }
    void OnEnable()
    {
        Camera.main.transform.DOMove(targetPosition, 0.5f);
        // Rotation is stored and tweened as Euler angles.
        Camera.main.transform.DORotate(targetRotation, 0.5f);
    }

    [ContextMenu("ReadTarget")]
    void ReadTargetCamera()
    {
        targetPosition = Camera.main.transform.position;
        targetRotation = Camera.main.transform.rotation.eulerAngles;
    }
}
