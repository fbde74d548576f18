// Stand-in for the Unity engine (UnityEngine): Physics (raycasts against collider boxes, the physics step,
// trigger and collision messages), RaycastHit, Collision.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Collide = 2 }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal float m_Distance;
        internal Collider m_Collider;
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Collider collider { get { return m_Collider; } }
    }

    /// <summary>What one side of a collision is told about the other side.</summary>
    public class Collision
    {
        internal Collider m_Collider;
        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        /// <summary>The other side's rigidbody object when it has one, else its collider's.</summary>
        public GameObject gameObject { get { Rigidbody r = rigidbody; return r != null ? r.gameObject : m_Collider != null ? m_Collider.gameObject : null; } }
        /// <summary>This side's rigidbody velocity minus the other side's.</summary>
        public Vector3 relativeVelocity { get; internal set; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers = true;

        internal const float Eps = 1e-4f, Skin = Eps / 2;

        // ---- raycasts: world boxes, a ray starting inside a box does not hit it ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, maxDistance, layerMask, q).Count > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask, q);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        static List<RaycastHit> Cast(Vector3 o, Vector3 dir, float max, int mask, QueryTriggerInteraction q)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            bool triggers = q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
            foreach (Collider c in Live())
            {
                RaycastHit h;
                if ((mask & (1 << c.gameObject.layer)) == 0 || c.isTrigger && !triggers) continue;
                if (HitTest(c, o, dir, max, out h)) hits.Add(h);
            }
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits;
        }

        internal static bool HitTest(Collider c, Vector3 o, Vector3 dir, float max, out RaycastHit hit)
        {
            hit = new RaycastHit();
            dir = dir.normalized;
            float enter, exit;
            if (dir.sqrMagnitude == 0 || !c.bounds.Slab(o, dir, out enter, out exit) || enter < 0 || enter > max) return false;
            hit.m_Point = o + dir * enter; hit.m_Distance = enter; hit.m_Collider = c;
            return true;
        }

        /// <summary>Enabled colliders of active objects, wheels left out (they are not boxes to hit).</summary>
        internal static List<Collider> Live()
        {
            List<Collider> l = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && !(c is WheelCollider)) l.Add(c);
            return l;
        }

        /// <summary>Distance from box b, along axis (sign +1/-1), to the nearest solid collider in the way
        /// (one overlapping b across the other two axes); colliders for which own is true are skipped.</summary>
        internal static float Gap(Bounds b, int axis, int sign, Func<Collider, bool> own, out Collider hit)
        {
            float best = float.PositiveInfinity; hit = null;
            Vector3 bmin = b.min, bmax = b.max;
            foreach (Collider c in Live())
            {
                if (c.isTrigger || own(c)) continue;
                Bounds o = c.bounds; Vector3 omin = o.min, omax = o.max;
                bool across = true;
                for (int j = 0; j < 3; j++)
                    if (j != axis && !(bmin[j] < omax[j] - Eps && bmax[j] > omin[j] + Eps)) across = false;
                if (!across) continue;
                float g = sign > 0 ? omin[axis] - bmax[axis] : bmin[axis] - omax[axis];
                if (g >= -Eps && g < best) { best = g; hit = c; }
            }
            return best;
        }

        // ---- the physics step ----

        struct Pair : IEquatable<Pair>
        {
            public Collider a, b; public bool trigger;
            public bool Equals(Pair p)
            {
                return trigger == p.trigger && (ReferenceEquals(a, p.a) && ReferenceEquals(b, p.b) || ReferenceEquals(a, p.b) && ReferenceEquals(b, p.a));
            }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
        }

        static HashSet<Pair> s_Pairs = new HashSet<Pair>();

        /// <summary>Moves the rigidbodies, then sends Enter/Stay/Exit for overlapping collider boxes: trigger
        /// messages when one side is a trigger, collision messages when both are solid and one has a Rigidbody.
        /// Pairs with a destroyed, disabled or inactive side are dropped without an Exit.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(dt);
            List<Collider> cs = Live();
            Bounds[] bs = new Bounds[cs.Count];
            Rigidbody[] rbs = new Rigidbody[cs.Count];
            for (int i = 0; i < cs.Count; i++) { bs[i] = cs[i].bounds; rbs[i] = cs[i].attachedRigidbody; }
            HashSet<Pair> now = new HashSet<Pair>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    bool trigger = cs[i].isTrigger || cs[j].isTrigger;
                    if (rbs[i] != null && ReferenceEquals(rbs[i], rbs[j])) continue;
                    if (!trigger && rbs[i] == null && rbs[j] == null) continue;
                    if (bs[i].Intersects(bs[j])) now.Add(new Pair { a = cs[i], b = cs[j], trigger = trigger });
                }
            HashSet<Collider> live = new HashSet<Collider>(cs, ReferenceEqualityComparer.Instance);
            HashSet<Pair> old = s_Pairs;
            s_Pairs = now;
            foreach (Pair p in old)
                if (!now.Contains(p) && live.Contains(p.a) && live.Contains(p.b)) Send(p, "Exit");
            foreach (Pair p in now) Send(p, old.Contains(p) ? "Stay" : "Enter");
        }

        static void Send(Pair p, string phase)
        {
            if (p.a == null || p.b == null) return;
            if (p.trigger)
            {
                Send(p.a, "OnTrigger" + phase, p.b);
                Send(p.b, "OnTrigger" + phase, p.a);
            }
            else
            {
                Send(p.a, "OnCollision" + phase, MakeCollision(p.a, p.b));
                Send(p.b, "OnCollision" + phase, MakeCollision(p.b, p.a));
            }
        }

        // To the collider's object, and to its rigidbody's object when that is another one.
        static void Send(Collider self, string message, object arg)
        {
            if (self == null || !self.gameObject.activeInHierarchy) return;
            GameObject g = self.gameObject;
            g.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody r = self.attachedRigidbody;
            if (r != null && r.gameObject != g) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static Collision MakeCollision(Collider self, Collider other)
        {
            Collision c = new Collision { m_Collider = other };
            Rigidbody ra = self.attachedRigidbody, rb = other.attachedRigidbody;
            c.relativeVelocity = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
            return c;
        }
    }
}
