// Stand-in for the Unity engine (UnityEngine): Rigidbody moved by its velocity each physics step.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        /// <summary>Radians per second, world axes.</summary>
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector3 centerOfMass { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        Vector3 m_Accel;
        bool m_MovePos, m_MoveRot;
        Vector3 m_TargetPos;
        Quaternion m_TargetRot;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

        /// <summary>Force and Acceleration act over the next physics step; Impulse and VelocityChange at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float m = mass > 0 ? mass : 1f;
            if (mode == ForceMode.Force) m_Accel += force / m;
            else if (mode == ForceMode.Acceleration) m_Accel += force;
            else if (mode == ForceMode.Impulse) velocity += force / m;
            else velocity += force;
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
        public void MovePosition(Vector3 p) { m_TargetPos = p; m_MovePos = true; }
        public void MoveRotation(Quaternion q) { m_TargetRot = q; m_MoveRot = true; }

        static Vector3 Freeze(Vector3 v, RigidbodyConstraints c, int firstBit)
        {
            for (int i = 0; i < 3; i++) if (((int)c & (firstBit << i)) != 0) v[i] = 0;
            return v;
        }

        /// <summary>One physics step: pending moves, then gravity, forces, drag and constraints, then the
        /// move; a downward move stops on the top of a solid collider below (resting bodies don't fall).</summary>
        internal void Step(float dt)
        {
            if (m_MovePos) { transform.position = m_TargetPos; m_MovePos = false; }
            if (m_MoveRot) { transform.rotation = m_TargetRot; m_MoveRot = false; }
            Vector3 acc = m_Accel; m_Accel = Vector3.zero;
            if (isKinematic) return;
            Vector3 v = velocity + acc * dt;
            if (useGravity) v += Physics.gravity * dt;
            if (drag > 0) v *= Mathf.Clamp01(1 - drag * dt);
            v = Freeze(v, constraints, (int)RigidbodyConstraints.FreezePositionX);
            Vector3 d = v * dt;
            if (d.y < 0)
            {
                bool any = false; Bounds b = new Bounds();
                foreach (Collider c in GetComponentsInChildren<Collider>())
                {
                    if (!c.enabled || c.isTrigger || c.attachedRigidbody != this) continue;
                    if (!any) b = c.bounds; else b.Encapsulate(c.bounds);
                    any = true;
                }
                Collider floor;
                float allowed = any ? Math.Max(0, Physics.Gap(b, 1, -1, c => c.attachedRigidbody == this, out floor) - Physics.Skin) : float.PositiveInfinity;
                if (-d.y > allowed) { d.y = -allowed; v.y = 0; }
            }
            velocity = v;
            transform.position += d;
            Vector3 w = angularVelocity;
            if (angularDrag > 0) w *= Mathf.Clamp01(1 - angularDrag * dt);
            angularVelocity = w = Freeze(w, constraints, (int)RigidbodyConstraints.FreezeRotationX);
            if (w.sqrMagnitude > 0) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
        }
    }
}
