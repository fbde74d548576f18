using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Keeps the camera a fixed horizontal distance behind the target's yaw, easing yaw and height
    /// separately each frame.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {

        // The target we are following
        [SerializeField] private Transform target;
        // The distance in the x-z plane to the target
        [SerializeField] private float distance = 10.0f;
        // the height we want the camera to be above the target
        [SerializeField] private float height = 5.0f;
        /// <summary>
        /// Used as a per-second Lerp factor; at 0 the camera never turns, and larger values close
        /// the gap faster.
        /// </summary>
        [SerializeField] private float rotationDamping;
        /// <summary>
        /// Same scale as rotationDamping; at 0 the camera keeps its starting height.
        /// </summary>
        [SerializeField] private float heightDamping;


        // Use this for initialization
        private void Start() { }


        // Update is called once per frame
        private void LateUpdate()
        {
            // Early out if we don't have a target
            if (!target)
                return;

            // Calculate the current rotation angles
            float wantedRotationAngle = target.eulerAngles.y;
            float wantedHeight = target.position.y + height;

            // LerpAngle takes the short way round: easing from 350 to 10 degrees turns 20, not
            // 340.
            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // Starting from the target's own position means only the damped yaw and distance set x
            // and z; the height is overwritten next.
            transform.position -= currentRotation*Vector3.forward*distance;

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

            // Always look at the target
            transform.LookAt(target);
        }
    }
}
