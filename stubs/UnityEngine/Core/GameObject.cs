// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, asset, keepOnLoad;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform), false) { Host.roots.Add(transform); }
        // An object under construction (a copy being made) is kept out of the scene like an asset.
        internal GameObject(string name, Type transformType, bool building)
        {
            this.name = name;
            asset = building;
            transform = (Transform)Activator.CreateInstance(transformType, true);
            Attach(transform);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
        }

        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get { return activeSelfField && (transform.parentField == null || transform.parentField.go.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Host.SyncTree(this);
        }
        public bool CompareTag(string t) { return tag == t; }

        // Preorder over this object and its children; without includeInactive, inactive objects and
        // everything under them are left out.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in transform.children.ToArray())
                foreach (GameObject g in c.go.Tree(includeInactive)) yield return g;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (type == typeof(RectTransform)) return transform as RectTransform ?? transform.BecomeRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour) Host.Sync((MonoBehaviour)c);
            return c;
        }

        IEnumerable<Component> Search(Type type, int mode, bool includeInactive)
        {
            IEnumerable<GameObject> where = mode == 0 ? new[] { this } : mode == 1 ? Tree(includeInactive) : Parents();
            return where.SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed && type.IsInstanceOfType(c));
        }
        IEnumerable<GameObject> Parents()
        {
            for (Transform t = transform; t != null; t = t.parentField) if (t.go.activeInHierarchy) yield return t.go;
        }
        static T First<T>(IEnumerable<Component> cs) { foreach (Component c in cs) return (T)(object)c; return default(T); }
        static T[] All<T>(IEnumerable<Component> cs) { return cs.Select(c => (T)(object)c).ToArray(); }

        public T GetComponent<T>() { return First<T>(Search(typeof(T), 0, true)); }
        public Component GetComponent(Type type) { return First<Component>(Search(type, 0, true)); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return First<T>(Search(typeof(T), 1, includeInactive)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return All<T>(Search(typeof(T), 1, includeInactive)); }
        public T GetComponentInParent<T>() { return First<T>(Search(typeof(T), 2, false)); }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject g in Host.SceneObjects())
            {
                Transform t = g.transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parentField;
                if (i < 0 || (i == 0 && parts[0] == "" && t == null)) return g;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed) received |= Host.Call(m, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour) Host.Sync((MonoBehaviour)this);
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && !destroyed && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, onEnabled, started, dying;

        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Timer(this, methodName, time, -1f)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Timer(this, methodName, time, repeatRate));
        }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(t => t.owner == this && t.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        /// <summary>
        /// Goes through the stub's Debug.Log, so it prints only with Host.Verbose, unlike Unity,
        /// where print always logs.
        /// </summary>
        public static void print(object message) { Debug.Log(message); }
    }
}
