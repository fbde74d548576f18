/*
 * Drives a RCCCarControllerV2 toward one target Transform at a time. BeginMoveTargetPosition takes
 * over the car and enables the component. Update then sets motor, brake and steering each frame
 * from the target's bearing and distance, within the limits of an AiPointCondition. EndMoveAction
 * hands control back and runs the finish callback once the car is close and slow enough. Between
 * those calls inActionState is true, which callers check before starting a move.
 */
using UnityEngine;
using System;

public class VehiclePositionAiControl : MonoBehaviour
{
    public bool ignoreHeighDistance = true;
    public float steerInputMoveSpeed = 0.5f;
    public WheelCollider[] steeringAngleWheels;
    public RCCCarControllerV2 carTarget;
    public Transform anchorPosition;
    public AiPointCondition pointCondition;
    public bool steerInputLimit;
    public float steerInputLimitValue;
    public float carSteerInput;
    public float carMotoInput;
    public float carCurrentSpeed;
    public bool brakeState;
    public float carMinTurnDiameter;
    public float carWheelbase;
    public float radiuSteerAngle;
    public float radiuSteerAngleSin;
    public Action moveActionFinishCallBack;
    public float currentDistance;
    public float preDistance;
    public Transform targetPosition;
    public Vector3 currentDistanceVector;
    public Vector3 currentDistanceInverseVector;
    public float currentInitCaculateSteerAngle;
    public float currentCaculateSteerAngle;
    public float currentWantedSteerAngle;
    public float currentSteerInput;
    public bool inTestMode;
    public Transform testPosition;
    public bool inActionState;

    /// <summary>
    /// Keeps Update from running until a move begins, so it never reads a null target or condition.
    /// </summary>
    public void Init()
    {
        enabled = false;
    }

    void Start()
    {
      
    }

    void Update()
    {
        // Copies the car's state into the read-out fields for inspection; the logic below reads
        // the car itself.
        carSteerInput = carTarget.steerInput;
        carMotoInput = carTarget.GetMotorInput;
        carCurrentSpeed = carTarget.Rigidbody.velocity.magnitude;
        brakeState = carTarget.inbraking;
        carMinTurnDiameter = carTarget.minTurnRadiu * 2;
        radiuSteerAngle = carTarget.steerAngle;
        radiuSteerAngleSin = Mathf.Sin(carTarget.steerAngle);
        carWheelbase = carTarget.wheelbase;
        // In test mode the first frame starts a move with no callback, and later frames keep
        // retargeting testPosition, so the car follows it as it moves.
        if (inTestMode)
        {
            if (inActionState)
            {
                targetPosition = testPosition;
            }
            else
            {
                BeginMoveTargetPosition(testPosition, pointCondition, null);
            }
        }
        if (targetPosition == null)
        {
            return;
        }

        currentDistanceVector = targetPosition.position - anchorPosition.position;
        Debug.DrawLine(targetPosition.position, anchorPosition.position);
        if (ignoreHeighDistance)
        {
            currentDistanceVector.y = 0;
        }
        currentDistance = currentDistanceVector.magnitude;

        // Puts the target in the car's local space, so Atan2(x, z) is its bearing in degrees: 0
        // dead ahead, 90 to the right, 180 or -180 behind.
        currentDistanceInverseVector = carTarget.transform.InverseTransformPoint(targetPosition.position);
        currentInitCaculateSteerAngle = Mathf.Atan2(currentDistanceInverseVector.x, currentDistanceInverseVector.z) * Mathf.Rad2Deg;
        currentCaculateSteerAngle = currentInitCaculateSteerAngle;

        // A target outside ±backwardMinAngleOffset is reached in reverse only when reversing is
        // enabled and the car is still beyond stopMaxDistance. The bearing is then mirrored
        // through the rear, so 150 becomes 30 and -150 becomes -30.
        if (currentCaculateSteerAngle > pointCondition.backwardMinAngleOffset || currentCaculateSteerAngle < -pointCondition.backwardMinAngleOffset)
        {
            if (pointCondition.backwardEnable && currentDistance > pointCondition.stopMaxDistance)
            {
                if (currentCaculateSteerAngle > pointCondition.backwardMinAngleOffset)
                {
                    currentCaculateSteerAngle = 180 - currentCaculateSteerAngle;
                }
                else if (currentCaculateSteerAngle < -pointCondition.backwardMinAngleOffset)
                {
                    currentCaculateSteerAngle = -180 - currentCaculateSteerAngle;
                }
                carTarget.GetMotorInput = -pointCondition.maxMotorInput;
            }
            else
            {
                carTarget.GetMotorInput = pointCondition.maxMotorInput;
            }
        }
        else
        {
            carTarget.GetMotorInput = pointCondition.maxMotorInput;
        }
        // Clamped to the wheels' lock and scaled to an input of -1..1; with steerAngle 30, a
        // bearing of 45 gives 1 and 15 gives 0.5.
        currentWantedSteerAngle = Mathf.Clamp(currentCaculateSteerAngle, -carTarget.steerAngle, carTarget.steerAngle);
        currentSteerInput = currentWantedSteerAngle / carTarget.steerAngle;
        if (steerInputLimit)
        {
            currentSteerInput = Mathf.Clamp(currentSteerInput, -steerInputLimitValue, steerInputLimitValue);
        }

        // Inside the slow-down distance, the car brakes only within brakeDistacne, only when
        // braking is enabled and only while faster than actionMinSpeed.
        if (currentDistance < pointCondition.speedDownDistacne)
        {
            SetCarTargetSteering(0f, steerInputMoveSpeed * Time.deltaTime);
            if (currentDistance <= pointCondition.brakeDistacne)
            {
                if (pointCondition.brakeEnable && carTarget.Rigidbody.velocity.magnitude > pointCondition.actionMinSpeed)
                {
                    carTarget.inbraking = true;
                }
                else
                {
                    carTarget.inbraking = false;
                }
            }
            else
            {
                carTarget.inbraking = false;
            }
            // Cuts the motor while the car already moves toward the target faster than
            // actionMinSpeed (forward when the target lies ahead, backward when it lies behind),
            // so the car coasts in.
            if ((carTarget.forwardSpeed > pointCondition.actionMinSpeed && currentDistanceInverseVector.z > 0) ||
                (carTarget.forwardSpeed < -pointCondition.actionMinSpeed && currentDistanceInverseVector.z < 0))
            {
                carTarget.GetMotorInput = 0;
            }
            // Returning here keeps the final steering step from writing to the car after control
            // was handed back.
            if (currentDistance <= pointCondition.stopMaxDistance)
            {
                if (carTarget.Rigidbody.velocity.magnitude < pointCondition.stopMaxSpeed)
                {
                    EndMoveAction();
                    return;
                }
            }
        }
        else
        {
            carTarget.inbraking = false;
        }
        SetCarTargetSteering(currentSteerInput, steerInputMoveSpeed * Time.deltaTime);
    }

    void SetCarTargetSteering(float targetSteeringInput, float maxDelta)
    {
        // Moves at most maxDelta per call; at the default steerInputMoveSpeed of 0.5, a change
        // from 0 to 1 takes two seconds.
        carTarget.steerInput = Mathf.MoveTowards(carTarget.steerInput, targetSteeringInput, maxDelta);
    }

    /// <summary>
    /// Sets AIController and clears canControl to take the car over, and zeroes the motor until the
    /// next Update sets it.
    /// </summary>
    public void BeginMoveTargetPosition(Transform targetPositionTrasnform, AiPointCondition targetPointCondition, Action callBack)
    {
        inActionState = true;
        base.enabled = true;
        targetPosition = targetPositionTrasnform;
        pointCondition = targetPointCondition;
        moveActionFinishCallBack = callBack;
        carTarget.AIController = true;
        carTarget.inbraking = false;
        carTarget.canControl = false;
        carTarget.GetMotorInput = 0;
    }


    public void EndMoveAction()
    {
        enabled = false;
        carTarget.steerInput = 0;
        carTarget.AIController = false;
        carTarget.inbraking = false;
        carTarget.canControl = true;
        carTarget.GetMotorInput = 0;
        inActionState = false;
        carSteerInput = carTarget.steerInput;
        carMotoInput = carTarget.GetMotorInput;
        brakeState = carTarget.inbraking;
        if (pointCondition.brakeEnable)
        {
            carTarget.Rigidbody.velocity = Vector3.zero;
        }
        // The callback is cleared before it runs, so a callback that starts the next move, as path
        // following does, keeps the new callback it sets.
        Action actionTemp = moveActionFinishCallBack;
        moveActionFinishCallBack = null;
        if (actionTemp != null)
        {
            actionTemp();
        }
    }

}
