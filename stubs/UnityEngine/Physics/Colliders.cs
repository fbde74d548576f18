// Stand-in for the Unity engine (UnityEngine): colliders as boxes (Collider, Box/Sphere/Capsule, Wheel, CharacterController).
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

        public Vector3 ClosestPoint(Vector3 p) { return bounds.ClosestPoint(p); }
        public Vector3 ClosestPointOnBounds(Vector3 p) { return bounds.ClosestPoint(p); }
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            return Physics.HitTest(this, ray.origin, ray.direction, maxDistance, out hit);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * (2 * radius)); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>0 = x, 1 = y, 2 = z.</summary>
        public int direction { get; set; } = 1;
        internal override Bounds LocalBox()
        {
            Vector3 s = Vector3.one * (2 * radius); s[direction] = Math.Max(height, 2 * radius);
            return new Bounds(center, s);
        }
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public struct WheelHit
    {
        public Vector3 point, normal, forwardDir, sidewaysDir;
        public float force, forwardSlip, sidewaysSlip;
        public Collider collider;
    }

    /// <summary>Holds the wheel values; finds the ground with a ray down from its center. Not an obstacle itself.</summary>
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public float mass { get; set; } = 20f;
        public float wheelDampingRate { get; set; } = 0.25f;
        public float forceAppPointDistance { get; set; }
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public JointSpring suspensionSpring { get; set; } = new JointSpring { spring = 35000, damper = 4500, targetPosition = 0.5f };
        public WheelFrictionCurve forwardFriction { get; set; } = new WheelFrictionCurve { extremumSlip = 0.4f, extremumValue = 1, asymptoteSlip = 0.8f, asymptoteValue = 0.5f, stiffness = 1 };
        public WheelFrictionCurve sidewaysFriction { get; set; } = new WheelFrictionCurve { extremumSlip = 0.2f, extremumValue = 1, asymptoteSlip = 0.5f, asymptoteValue = 0.75f, stiffness = 1 };

        internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * (2 * radius)); }

        Quaternion steer { get { return transform.rotation * Quaternion.Euler(0, steerAngle, 0); } }

        /// <summary>Rotations per minute of a wheel rolling at the body's forward speed.</summary>
        public float rpm
        {
            get
            {
                Rigidbody rb = attachedRigidbody;
                if (rb == null || radius <= 0) return 0;
                return Vector3.Dot(rb.velocity, steer * Vector3.forward) / (2 * Mathf.PI * radius) * 60f;
            }
        }
        public bool isGrounded { get { WheelHit h; return GetGroundHit(out h); } }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            Vector3 down = -(transform.rotation * Vector3.up);
            Rigidbody own = attachedRigidbody;
            foreach (RaycastHit h in Physics.RaycastAll(transform.TransformPoint(center), down, suspensionDistance + radius))
            {
                if (h.collider == this || own != null && h.collider.attachedRigidbody == own || h.collider.isTrigger) continue;
                hit.point = h.point; hit.normal = h.normal; hit.collider = h.collider;
                hit.forwardDir = steer * Vector3.forward; hit.sidewaysDir = steer * Vector3.right;
                hit.force = own != null ? own.mass * Physics.gravity.magnitude : 0;
                return true;
            }
            return false;
        }

        /// <summary>Hub on the ground when it is in reach, else at full suspension; turned by steerAngle.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            WheelHit h;
            Vector3 up = transform.rotation * Vector3.up;
            pos = GetGroundHit(out h) ? h.point + up * radius : transform.TransformPoint(center) - up * suspensionDistance;
            quat = steer;
        }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

    /// <summary>Upright capsule treated as a box; Move slides it axis by axis against solid colliders.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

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
            isGrounded = motion.y <= 0 && Physics.Gap(b, 1, -1, Own, out below) <= 2 * Physics.Eps;
            if (isGrounded) f |= CollisionFlags.Below;
            collisionFlags = f;
            velocity = Time.deltaTime > 0 ? moved / Time.deltaTime : Vector3.zero;
            return f;
        }
    }
}
