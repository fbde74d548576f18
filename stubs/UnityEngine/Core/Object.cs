// Stand-in for the Unity engine (UnityEngine): Object, null for destroyed objects, Destroy, Instantiate, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            if (go != null) go.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject g in Host.SceneObjects())
            {
                if (type.IsInstanceOfType(g)) found.Add(g);
                foreach (Component c in g.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        // Copies a whole hierarchy: same component types, fields copied, references into the source
        // hierarchy pointed at the copy; the copy then wakes like any new object.
        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (src == null)
            {
                // Objects that are neither a GameObject nor a Component get a shallow copy here,
                // so reference-type fields such as lists stay shared with the original, whereas
                // Unity's Instantiate copies their serialized data into new instances.
                Object shallow = (Object)original.MemberwiseClone();
                shallow.name = original.name + "(Clone)";
                return shallow;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            foreach (var pair in map) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.name = src.name + "(Clone)";
            Transform t = copy.transform;
            t.lp = position ?? src.transform.position;
            t.lr = rotation ?? src.transform.rotation;
            Host.roots.Add(t);
            var tree = copy.Tree(true).ToList();
            foreach (GameObject g in tree) g.asset = false;
            foreach (GameObject g in tree) foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) Host.Sync(m);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, src.transform.GetType(), true);
            map[src] = g;
            map[src.transform] = g.transform;
            g.layer = src.layer;
            g.tag = src.tag;
            g.activeSelfField = src.activeSelfField;
            g.transform.lp = src.transform.lp;
            g.transform.lr = src.transform.lr;
            g.transform.ls = src.transform.ls;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.parentField = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly Type[] coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(object) };
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != null && Array.IndexOf(coreTypes, t) < 0; t = t.BaseType)
            {
                // Every instance field below the core types is copied, including private fields
                // without SerializeField and fields marked NonSerialized. Unity's Instantiate
                // copies only serialized fields and leaves the rest at the values the new object's
                // constructor and initializers give.
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    object v;
                    if (CopyValue(f.GetValue(from), map, depth, out v)) f.SetValue(to, v);
                }
            }
            if (from is Behaviour) ((Behaviour)to).enabledField = ((Behaviour)from).enabledField;
        }

        // False for values the copy keeps from its own constructor: dictionaries, delegates and other
        // non-serializable objects, as Unity copies only serialized data.
        static bool CopyValue(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)v, out mapped)) result = mapped;
                return true;
            }
            Type t = v.GetType();
            object e;
            if (v is Array && t.GetArrayRank() == 1)
            {
                var a = (Array)v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth, out e) ? e : a.GetValue(i), i);
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) nl.Add(CopyValue(item, map, depth, out e) ? e : item);
                result = nl;
                return true;
            }
            bool serializable = (t.Attributes & TypeAttributes.Serializable) != 0 && !(v is Delegate)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
            if (!serializable || depth > 8) return false;
            result = memberwiseClone.Invoke(v, null);
            CopyFields(v, result, map, depth + 1);
            return true;
        }
    }
}
