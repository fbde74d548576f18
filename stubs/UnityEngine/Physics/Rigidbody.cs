// Stand-in for the Unity engine (UnityEngine): Rigidbody moved by its velocity each physics step.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Unity also defines None, FreezePositionY (4), FreezePositionZ (8) and FreezeAll (126),
        /// which this stub leaves out.
        /// </summary>
        FreezePositionX = 2,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        /// <summary>Radians per second, world axes.</summary>
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public RigidbodyConstraints constraints { get; set; }

        static Vector3 Freeze(Vector3 v, RigidbodyConstraints c, int firstBit)
        {
            for (int i = 0; i < 3; i++) if (((int)c & (firstBit << i)) != 0) v[i] = 0;
            return v;
        }

        /// <summary>One physics step: gravity, drag and constraints, then the move; a downward move stops
        /// on the top of a solid collider below (resting bodies don't fall).</summary>
        internal void Step(float dt)
        {
            if (isKinematic) return;
            Vector3 v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            if (drag > 0) v *= Mathf.Clamp01(1 - drag * dt);
            v = Freeze(v, constraints, (int)RigidbodyConstraints.FreezePositionX);
            Vector3 d = v * dt;
            // Only downward moves stop at colliders here; Unity resolves contacts in every
            // direction.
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
