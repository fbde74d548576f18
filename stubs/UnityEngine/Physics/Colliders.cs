// Stand-in for the Unity engine (UnityEngine): colliders as boxes (Collider, Box, Wheel, CharacterController).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>Box in the collider's local space (center, size).</summary>
        internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }

        /// <summary>World axis-aligned box around the local box, scaled and rotated by the transform.</summary>
        public Bounds bounds
        {
            // This box is computed even for a disabled collider or an inactive object, whereas
            // Unity returns an empty box in those cases.
            get
            {
                Bounds l = LocalBox(); Transform t = transform;
                Vector3 s = t.lossyScale, e = l.extents;
                e = new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), Math.Abs(e.z * s.z));
                Quaternion q = t.rotation;
                Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward, w = Vector3.zero;
                for (int i = 0; i < 3; i++) w[i] = Math.Abs(ax[i]) * e.x + Math.Abs(ay[i]) * e.y + Math.Abs(az[i]) * e.z;
                return new Bounds(t.TransformPoint(l.center), w * 2f);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }

    public struct WheelFrictionCurve
    {
        public float stiffness;
    }

    /// <summary>Holds the wheel values. Not an obstacle itself.</summary>
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public WheelFrictionCurve forwardFriction { get; set; } = new WheelFrictionCurve { stiffness = 1 };

        internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * (2 * radius)); }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>Upright capsule treated as a box; Move slides it axis by axis against solid colliders.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isGrounded { get; private set; }

        internal override Bounds LocalBox()
        {
            return new Bounds(center, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius));
        }

        bool Own(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent) if (t == transform) return true;
            return false;
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
            Vector3 start = transform.position, moved = Vector3.zero;
            Bounds b = bounds;
            CollisionFlags f = CollisionFlags.None;
            int[] order = { 0, 2, 1 };
            foreach (int axis in order)
            {
                float d = motion[axis];
                if (d == 0) continue;
                Collider hit;
                float allowed = Math.Max(0, Physics.Gap(b, axis, Math.Sign(d), Own, out hit) - Physics.Skin);
                if (Math.Abs(d) > allowed)
                {
                    d = Math.Sign(d) * allowed;
                    f |= axis != 1 ? CollisionFlags.Sides : d > 0 || motion.y > 0 ? CollisionFlags.Above : CollisionFlags.Below;
                }
                moved[axis] = d;
                b.center += moved[axis] * (axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward);
            }
            transform.position = start + moved;
            Collider below;
            // The controller counts as grounded here when the move has no upward part and a solid
            // lies within 2·Eps below the moved box, even after a purely sideways move. Unity's
            // controller reports grounded from a bottom contact during the move itself, so zero
            // vertical motion there usually leaves it false.
            isGrounded = motion.y <= 0 && Physics.Gap(b, 1, -1, Own, out below) <= 2 * Physics.Eps;
            if (isGrounded) f |= CollisionFlags.Below;
            return f;
        }
    }
}
