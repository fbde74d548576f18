// Stand-in for the Realistic Car Controller asset (RCCCarControllerV2): the tuning fields the scripts read and
// write, and a plain drive model turning motor, steer and brake input into the Rigidbody's velocity and heading.
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public bool AIController;
    // Inputs: from CrossPlatformInputManager while canControl, else as an AI sets them.
    public float GetMotorInput;
    public float steerInput;
    public bool inbraking;

    public float maxspeed = 60f;        // km/h
    public float steerAngle = 40f;      // degrees at full steer
    public float maxSteerAngle = 40f, highspeedsteerAngle = 10f, highspeedsteerAngleAtspeed = 80f;
    public int totalGears = 6;
    public float engineTorque = 1500f, maxEngineRPM = 7000f, brake = 2500f;
    public float acceleration = 4f;     // m/s² at full motor input
    public float brakeDeceleration = 10f;
    public float wheelbase = 3f;
    public Transform COM, FrontLeftWheelTransform, RearLeftWheelTransform;
    public WheelCollider FrontLeftWheelCollider, FrontRightWheelCollider, RearLeftWheelCollider, RearRightWheelCollider;

    // Speed in km/h, and signed speed along the car's forward in m/s.
    public float speed;
    public float forwardSpeed;
    public float minTurnRadiu { get { return wheelbase / (float)Math.Tan(Mathf.Max(steerAngle, 1f) * Math.PI / 180); } }
    public Rigidbody Rigidbody { get { return GetComponent<Rigidbody>(); } }

    void FixedUpdate()
    {
        Rigidbody rb = Rigidbody;
        if (rb == null) return;
        bool braking = inbraking;
        if (canControl)
        {
            GetMotorInput = CrossPlatformInputManager.GetAxis("Vertical");
            steerInput = CrossPlatformInputManager.GetAxis("Horizontal");
            braking |= CrossPlatformInputManager.GetButton("Jump");
        }
        else if (!AIController)
        {
            GetMotorInput = 0f;
            steerInput = 0f;
        }
        float dt = Time.fixedDeltaTime;
        Vector3 v = rb.velocity;
        float fwd = Vector3.Dot(v, transform.forward);
        if (braking) fwd = Mathf.MoveTowards(fwd, 0f, brakeDeceleration * dt);
        else if (GetMotorInput != 0f) fwd = Mathf.MoveTowards(fwd, GetMotorInput * maxspeed / 3.6f, acceleration * Math.Abs(GetMotorInput) * dt);
        else fwd = Mathf.MoveTowards(fwd, 0f, 1f * dt);
        // Bicycle model: yaw rate = speed / wheelbase * tan(wheel angle).
        double wheel = Mathf.Clamp(steerInput, -1f, 1f) * steerAngle * Math.PI / 180;
        transform.Rotate(0f, fwd / wheelbase * (float)Math.Tan(wheel) * Mathf.Rad2Deg * dt, 0f);
        rb.velocity = transform.forward * fwd + Vector3.up * v.y;
        forwardSpeed = fwd;
        speed = rb.velocity.magnitude * 3.6f;
    }
}
