// Stand-in for the Unity engine (UnityEngine): the player loop and the calls a host uses to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static bool Verbose;
        public static bool QuitCalled;
        public static readonly List<string> OpenedURLs = new List<string>();
        // Exceptions thrown by scripts' messages; like Unity, the loop logs them and goes on.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();
        static float fixedTimeLeft;

        internal class Timer
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public float due;
            public readonly float rate;
            public Timer(MonoBehaviour owner, string method, float delay, float rate)
            {
                this.owner = owner; this.method = method; due = Time.time + delay; this.rate = rate;
            }
        }

        public static void Reset()
        {
            foreach (Transform r in roots.ToArray()) DestroyNow(r.go);
            foreach (GameObject p in prefabs.Values) DestroyNow(p);
            foreach (Transform r in roots) foreach (GameObject g in r.go.Tree(true)) Kill(g);
            foreach (MonoBehaviour m in behaviours) Kill(m.go);
            roots.Clear(); behaviours.Clear(); prefabs.Clear(); destroys.Clear(); invokes.Clear();
            coroutines.Clear(); scenes.Clear(); loads.Clear(); OpenedURLs.Clear(); Exceptions.Clear(); reported.Clear();
            Resources.cache.Clear(); PlayerPrefs.store.Clear(); Input.Clear(); Time.Reset();
            fixedTimeLeft = 0; QuitCalled = false;
            Application.loadedLevelName = "";
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // The prefab leaves the scene and counts as active; build it inactive so its scripts stay asleep.
        public static void RegisterPrefab(string resourcesPath, GameObject prefab)
        {
            Transform t = prefab.transform;
            if (t.parentField != null) t.parentField.children.Remove(t);
            t.parentField = null;
            roots.Remove(t);
            foreach (GameObject g in prefab.Tree(true)) g.asset = true;
            prefab.activeSelfField = true;
            SyncTree(prefab);
            prefabs[resourcesPath] = prefab;
        }

        public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }
        public static void SetMouseButton(int button, bool down) { Input.SetMouse(button, down); }

        public static void Step(int frames, float dt = 0.02f) { for (int i = 0; i < frames; i++) Step(dt); }
        public static void RunFor(float seconds, float dt = 0.02f) { Step((int)Math.Ceiling(seconds / dt - 1e-4), dt); }

        public static void Step(float dt = 0.02f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.scaledDelta = dt * Time.timeScale;
            Time.time += Time.scaledDelta;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            RunStarts();
            fixedTimeLeft += Time.scaledDelta;
            // Nothing caps the catch-up here, so one long frame runs every fixed step it owes,
            // unlike Unity, which limits them through Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && fixedTimeLeft >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Each("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                RunCoroutines(1);
                Time.inFixedStep = false;
            }
            RunStarts();
            Each("Update");
            RunInvokes();
            RunCoroutines(0);
            Each("LateUpdate");
            RunCoroutines(2);
            RunDestroys();
            RunLoads();
            Input.EndFrame();
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.onEnabled && !m.started && !m.destroyed) { m.started = true; Call(m, "Start"); }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.onEnabled && m.started && !m.destroyed) Call(m, message);
        }

        static void RunInvokes()
        {
            foreach (Timer t in invokes.OrderBy(x => x.due).ToArray())
            {
                if (t.owner.destroyed) invokes.Remove(t);
                if (t.due > Time.time + 1e-5f || !invokes.Contains(t)) continue;
                if (t.rate >= 0) t.due += t.rate;
                else invokes.Remove(t);
                Call(t.owner, t.method);
            }
        }

        // Awake when the object is first live and active, then OnEnable/OnDisable as the object's
        // active state and the behaviour's enabled flag change; a dead or inactive one stops its coroutines.
        internal static void Sync(MonoBehaviour m)
        {
            GameObject go = m.go;
            bool live = !m.dying && !m.destroyed && !go.asset && go.activeInHierarchy;
            if (live && !m.awake)
            {
                m.awake = true;
                Call(m, "Awake");
                live = !m.dying && !m.destroyed && !go.asset && go.activeInHierarchy;
            }
            bool want = live && m.enabledField;
            if (want && !m.onEnabled) { m.onEnabled = true; Call(m, "OnEnable"); }
            else if (!want && m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable"); }
            if (!live) StopCoroutines(m, null);
        }

        internal static void SyncTree(GameObject root)
        {
            foreach (GameObject g in root.Tree(true).ToList())
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) Sync(m);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var g = o as GameObject;
            if (g != null)
            {
                List<GameObject> tree = g.Tree(true).ToList();
                List<MonoBehaviour> ms = tree.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour m in ms) { m.dying = true; Sync(m); }
                foreach (MonoBehaviour m in ms) if (m.awake && !m.destroyed) Call(m, "OnDestroy");
                Transform t = g.transform;
                if (t.parentField != null) t.parentField.children.Remove(t);
                else roots.Remove(t);
                foreach (GameObject x in tree) Kill(x);
                return;
            }
            var c = o as Component;
            // Destroying a Transform is skipped without a word here; Unity also refuses, but logs
            // an error.
            if (c is Transform) return;
            if (c != null)
            {
                var m = c as MonoBehaviour;
                if (m != null) { m.dying = true; Sync(m); if (m.awake) Call(m, "OnDestroy"); }
                c.go.components.Remove(c);
            }
            o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
        }

        static void RunDestroys()
        {
            for (int round = 0; round < 10; round++)
            {
                var ready = destroys.Where(d => d.Value <= Time.time + 1e-5f).ToList();
                if (ready.Count == 0) return;
                destroys.RemoveAll(ready.Contains);
                foreach (var d in ready) DestroyNow(d.Key);
            }
        }

        internal static void QueueLoad(string name, bool additive) { loads.Add(new KeyValuePair<string, bool>(name, additive)); }

        // A load clears the scene but for DontDestroyOnLoad roots, then the host's builder makes the scene.
        static void RunLoads()
        {
            while (loads.Count > 0)
            {
                var load = loads[0];
                loads.RemoveAt(0);
                if (!load.Value)
                {
                    foreach (Transform r in roots.ToArray()) if (!r.go.keepOnLoad) DestroyNow(r.go);
                    Application.loadedLevelName = load.Key;
                }
                Action build;
                // A scene with no builder only logs a warning, printed just with Host.Verbose,
                // unlike Unity, which logs an error for a scene it cannot load.
                if (scenes.TryGetValue(load.Key, out build)) build();
                else Debug.LogWarning("Scene '" + load.Key + "' has no builder registered");
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (Transform r in roots.ToArray())
                foreach (GameObject g in r.go.Tree(false)) yield return g;
        }

        // Messages: found by name on the script's type or its base types, any visibility; a method with
        // one parameter gets the argument, one without parameters ignores it.
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        static MethodInfo Method(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1)
                    .OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
            return methods[key] = found;
        }

        internal static bool Call(MonoBehaviour m, string name, object arg = null)
        {
            MethodInfo mi = Method(m.GetType(), name);
            if (mi == null) return false;
            try
            {
                ParameterInfo[] ps = mi.GetParameters();
                object result = mi.Invoke(m, ps.Length == 0 ? null : new[] { arg });
                if (result is IEnumerator) StartCoroutine(m, (IEnumerator)result);
            }
            catch (TargetInvocationException e) { Report(e.InnerException, m, name); }
            catch (ArgumentException e) { Report(e, m, name); }
            return true;
        }

        static readonly HashSet<string> reported = new HashSet<string>();
        static void Report(Exception e, MonoBehaviour m, string where)
        {
            Exceptions.Add(e);
            string line = m.GetType().Name + "." + where + ": " + e.GetType().Name + ": " + e.Message;
            // The same script, message, exception type and text prints only once here (every
            // exception is still added to Exceptions), unlike Unity, which logs each one.
            if (reported.Add(line)) Console.Error.WriteLine(line);
            if (Verbose) Console.Error.WriteLine(e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
        {
            if (routine == null) return null;
            if (m.destroyed || m.go.asset || !m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour m, Coroutine only)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)m && (only == null || c == only)) Finish(c);
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e, c.owner, "coroutine"); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                return;
            }
        }

        // phase 0 after Update, 1 after a fixed step, 2 at the end of the frame.
        static void RunCoroutines(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { Finish(c); continue; }
                object w = c.wait;
                bool ready;
                if (w is WaitForEndOfFrame) ready = phase == 2;
                else if (w is WaitForFixedUpdate) ready = phase == 1;
                else if (phase != 0 || Time.frameCount <= c.frame) ready = false;
                else if (w is Coroutine) ready = ((Coroutine)w).done;
                else if (w is CustomYieldInstruction) ready = !((CustomYieldInstruction)w).keepWaiting;
                else ready = true;
                if (ready) Advance(c);
            }
        }
    }
}
