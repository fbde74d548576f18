// Stand-in for the Unity engine (UnityEngine): Transform hierarchy with world/local pose, RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return parentField == null ? lp : parentField.TransformPoint(lp); }
            set { lp = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentField == null ? lr : parentField.rotation * lr; }
            set { lr = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Scales multiply axis by axis here, ignoring rotation. Unity derives lossyScale from the
        /// world matrix, so a child turned 90° about z under a parent scaled (2,1,1) reports about
        /// (1,2,1) in Unity but (2,1,1) in this stub.
        /// </summary>
        public Vector3 lossyScale { get { return parentField == null ? ls : Vector3.Scale(parentField.lossyScale, ls); } }
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { if (value.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(value); }
        }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return parentField == null ? v : parentField.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(lr) * ((parentField == null ? p : parentField.InverseTransformPoint(p)) - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 t, Space relativeTo = Space.Self) { position += relativeTo == Space.Self ? TransformDirection(t) : t; }
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 euler, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) lr = lr * Quaternion.Euler(euler);
            else rotation = Quaternion.Euler(euler) * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public Transform parent { get { return parentField; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        List<Transform> Siblings { get { return parentField != null ? parentField.children : Host.roots; } }
        public int GetSiblingIndex() { return Siblings.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings;
            if (!s.Remove(this)) return;
            s.Insert(Mathf.Clamp(index, 0, s.Count), this);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == parentField) return;
            for (Transform a = p; a != null; a = a.parentField) if (a == this) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentField != null) parentField.children.Remove(this);
            else Host.roots.Remove(this);
            parentField = p;
            if (p != null) p.children.Add(this);
            else if (!go.asset) Host.roots.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (p != null && p.go.asset) foreach (GameObject g in go.Tree(true)) g.asset = true;
            Host.SyncTree(go);
        }

        // AddComponent<RectTransform> swaps the object's Transform for a RectTransform in place.
        internal RectTransform BecomeRect()
        {
            var r = new RectTransform { lp = lp, lr = lr, ls = ls, parentField = parentField, go = go };
            List<Transform> s = Siblings;
            int i = s.IndexOf(this);
            if (i >= 0) s[i] = r;
            r.children.AddRange(children);
            foreach (Transform c in children) c.parentField = r;
            go.components[go.components.IndexOf(this)] = r;
            go.transform = r;
            destroyed = true;
            return r;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// This is only the local x and y here, whatever anchorMin, anchorMax or the parent's size.
        /// Unity measures anchoredPosition from the anchor reference point, so the two agree only
        /// when that point sits on the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get { return new Vector2(lp.x, lp.y); } set { lp = new Vector3(value.x, value.y, lp.z); } }
    }
}
