/*
 * Opens a door when a qualifying car collider enters this trigger and closes it when one leaves.
 * inOpenFlag pairs each opening with one closing. Doors are animated through UITween, either by
 * name or through the inspector arrays. When the player's car enters facing against this object's
 * up axis, its speed is capped at maxSpeed.
 */
using UnityEngine;
using DG.Tweening;

// Control the trigger object that enter or exit the checker point will control the game area object to show and hide。

public class DoorTrigger : MonoBehaviour
{
    public string targetLayerName;
    public string openDoorName;
    public UITween[] openDoorTweens;
    public string closeDoorName;
    public UITween[] closeDoorTweens;
    /// <summary>
    /// Blocks repeated enter events while the door is open and exit events while it is closed; with
    /// several car colliders, the first one to leave closes the door.
    /// </summary>
    public bool inOpenFlag = false;
    public float maxSpeed=2;
    void Start()
    {
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (!inOpenFlag && TriggerCondition(other))
        {
            ToggleDoorState(true);

            RCCCarControllerV2 car = CarParkGameRule.instanse.userCar;

            // Only the player's own car is slowed; other cars on the layer only open the door.
            if (other.transform.root == car.transform)
            {
                // An angle over 90 degrees means the car's forward points against transform.up,
                // for example 150 degrees when driving almost straight against it.
                float angle= Vector3.Angle(car.transform.forward, transform.up);
                if(angle>90){
                    if(car.Rigidbody.velocity.magnitude>maxSpeed){
                        // Keeps the direction and shortens the velocity: a speed of 5 with
                        // maxSpeed 2 becomes 2 along the same heading.
                        car.Rigidbody.velocity = car.Rigidbody.velocity.normalized*maxSpeed;
                    }
                }
            }
        }
    }

    public bool TriggerCondition(Collider other)
    {
        // Requires this component to be enabled, the collider's root object to be on
        // targetLayerName, the collider to be solid rather than a trigger, and the collider
        // object's name to contain lowercase "car".
        if (this.enabled &&
            other.transform.root.gameObject.layer == LayerMask.NameToLayer(targetLayerName) &&
            !other.isTrigger &&
            other.gameObject.name.Contains("car")
        )
        {
            return true;
        }

        return false;
    }

    void OnTriggerExit(Collider other)
    {
        if (inOpenFlag && TriggerCondition(other))
        {
            ToggleDoorState(false);
        }
    }

    public void ToggleDoorState(bool targetState)
    {
        inOpenFlag = targetState;

        if (targetState)
        {
            // A non-empty name takes precedence; the tween array is used only when the name is
            // empty.
            if (!string.IsNullOrEmpty(openDoorName))
            {
                UITween.ShowTween(openDoorName);
            }
            else
            {
                for (int i = 0; i < openDoorTweens.Length; i++)
                {
                    openDoorTweens[i].Show();
                }
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(closeDoorName))
            {
                UITween.HideTween(closeDoorName);
            }
            else
            {
                for (int i = 0; i < closeDoorTweens.Length; i++)
                {
                    closeDoorTweens[i].Hide();
                }
            }
        }
    }
}
