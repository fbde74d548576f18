using UnityEngine;

/// <summary>
/// Copies wheel values into the inspector each frame for viewing.
/// </summary>
public class WheelColliderInfo : MonoBehaviour
{
    public float steerAngle;
    public float motorTorque;
    public float brakeTorque;
    public WheelCollider wheel;
    // Use this for initialization
    void Start()
    {
        wheel = gameObject.GetComponent<WheelCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        steerAngle = wheel.steerAngle;
        motorTorque = wheel.motorTorque;
        brakeTorque = wheel.brakeTorque;
    }
}
