// Stand-in for the Unity player loop: the host program (example/ or a test) registers scenes and
// resources, then steps frames; each frame sends Start, FixedUpdate, Update, the coroutines, the
// trigger messages, and ends with the destroyed objects and a pending LoadLevel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly Dictionary<Type, bool> listeners = new Dictionary<Type, bool>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static HashSet<string> touching = new HashSet<string>();
        internal static string pendingLevel;
        internal static bool stepping;
        internal static bool building;

        /// <summary>Set by Application.Quit: the host's loop ends.</summary>
        public static bool QuitRequested;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        /// <summary>An object kept out of the scene, as a prefab is: no messages, not found by name.</summary>
        public static GameObject Asset(string name)
        {
            var go = new GameObject(name);
            go.asset = true;
            roots.Remove(go);
            return go;
        }

        /// <summary>A new object under a parent (or a root), built before its scripts wake.</summary>
        public static GameObject Child(GameObject parent, string name)
        {
            return new GameObject(name, parent == null ? null : parent.transform);
        }

        /// <summary>Clears the whole engine state, for a fresh run in the same process.</summary>
        public static void Reset()
        {
            foreach (var o in AllObjects(true)) { o.destroyed = true; foreach (var c in o.components) c.destroyed = true; }
            roots.Clear(); destroyQueue.Clear(); scenes.Clear(); resources.Clear(); touching.Clear();
            pendingLevel = null; QuitRequested = false;
            Application.loadedLevelName = "";
            UnityEngine.Networking.NetworkServer.Reset();
        }

        public static IEnumerable<GameObject> AllObjects(bool includeInactive)
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToList()) Walk(r.transform, includeInactive, list);
            return list;
        }

        private static void Walk(Transform t, bool includeInactive, List<GameObject> list)
        {
            if (t.destroyed || (!includeInactive && !t.gameObject.activeSelf)) return;
            list.Add(t.gameObject);
            foreach (var c in t.children.ToList()) Walk(c, includeInactive, list);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            methods[key] = m;
            return m;
        }

        /// <summary>Sends a message by name, as Unity does; an exception is logged and the frame goes on.</summary>
        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = FindMethod(b.GetType(), message, args.Length);
            if (m == null || b.destroyed) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static bool Runs(MonoBehaviour b)
        {
            if (b.destroyed || !b.enabled || !b.awoken) return false;
            if (b is UnityEngine.Networking.NetworkBehaviour)
                return UnityEngine.Networking.NetworkServer.active || UnityEngine.Networking.NetworkClient.active;
            return true;
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            stepping = true;
            var objects = AllObjects(false);
            var all = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var b in all.Where(b => !b.started && Runs(b)).ToList()) { b.started = true; Send(b, "Start"); }
            // FixedUpdate is sent exactly once per step, unlike Unity, which sends it zero or more
            // times per frame to keep pace with the fixed timestep.
            foreach (var b in all) if (b.started && Runs(b)) Send(b, "FixedUpdate");
            foreach (var b in all) if (b.started && Runs(b)) Send(b, "Update");
            foreach (var b in all)
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    foreach (var co in b.coroutines.ToList()) Advance(co, b);
            Triggers(objects);
            EndFrame();
            stepping = false;
            if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; Load(level); }
        }

        internal static void Advance(Coroutine co, MonoBehaviour owner)
        {
            try
            {
                while (!co.done && co.stack.Count > 0)
                {
                    var top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    var y = top.Current;
                    if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                    if (y is Coroutine && !((Coroutine)y).done) co.stack.Push(Wait((Coroutine)y));
                    // Any other yielded value, whatever it asks for, resumes the coroutine on the
                    // next step, unlike Unity, which waits the seconds or the frame end the value
                    // names.
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            co.done = true;
            owner.coroutines.Remove(co);
        }

        private static IEnumerator Wait(Coroutine other)
        {
            while (!other.done) yield return null;
        }

        private static void Triggers(IEnumerable<GameObject> objects)
        {
            var colliders = new List<Collider>();
            foreach (var o in objects)
                if (!o.destroyed && o.activeInHierarchy)
                    foreach (var c in o.GetComponents<Collider>()) if (c.enabled) colliders.Add(c);
            var centres = colliders.Select(c => c.transform.position).ToArray();
            var radii = colliders.Select(c => c.WorldRadius).ToArray();
            var now = new HashSet<string>();
            for (int i = 0; i < colliders.Count; i++)
            {
                var a = colliders[i];
                var scripts = a.GetComponents<MonoBehaviour>();
                if (!scripts.Any(Listens)) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    var b = colliders[j];
                    if (i == j || a.destroyed || b.destroyed || !a.enabled || !b.enabled) continue;
                    // Only 3D Colliders take part, with no Rigidbody or isTrigger needed, unlike
                    // Unity. Each collider is tested as a sphere, so radii 0.5 and 0.5 with
                    // centres 1.0 apart still touch, because the test is strictly greater-than.
                    if (Vector3.Distance(centres[i], centres[j]) > radii[i] + radii[j]) continue;
                    string key = a.GetHashCode() + ":" + b.GetHashCode();
                    now.Add(key);
                    string message = touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
                    foreach (var s in scripts) if (Runs(s)) Send(s, message, b);
                }
            }
            // A pair that stops overlapping is only dropped from the set, so OnTriggerExit is
            // never sent, unlike Unity.
            touching = now;
        }

        private static bool Listens(MonoBehaviour b)
        {
            bool listens;
            if (!listeners.TryGetValue(b.GetType(), out listens))
                listeners[b.GetType()] = listens = FindMethod(b.GetType(), "OnTriggerEnter", 1) != null || FindMethod(b.GetType(), "OnTriggerStay", 1) != null;
            return listens;
        }

        private static void EndFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in list) Remove(o);
            }
        }

        internal static void Remove(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;
            if (go == null)
            {
                var c = (Component)o;
                if (c is Transform) { Remove(c.gameObject); return; }
                if (c is MonoBehaviour) Retire((MonoBehaviour)c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
            foreach (var b in go.GetComponents<MonoBehaviour>()) Retire(b);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        /// <summary>OnDisable (when it was running) and OnDestroy to a script that woke.</summary>
        private static void Retire(MonoBehaviour b)
        {
            if (!b.awoken) return;
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
            Send(b, "OnDestroy");
        }

        internal static void Load(string name)
        {
            if (stepping) { pendingLevel = name; return; }
            foreach (var r in roots.Where(r => !r.keep).ToList()) Remove(r);
            Application.loadedLevelName = name;
            Debug.Log("[scene] " + name);
            Action build;
            building = true;
            try
            {
                if (scenes.TryGetValue(name, out build)) build();
                else Debug.LogError("Scene '" + name + "' couldn't be loaded");
            }
            finally { building = false; }
            foreach (var r in roots.ToList()) r.Wake(false);
            foreach (var b in AllObjects(false).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
                if (b.awoken) Send(b, "OnLevelWasLoaded", 0);
        }
    }
}
