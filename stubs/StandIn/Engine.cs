// Stand-in for the Unity player loop: the registry of objects, messages called by name, the frame
// (Start, FixedUpdate, physics, Update, coroutines, animators and nav agents, LateUpdate, destroys,
// scene load), coroutines, and the build list of scenes that the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    /// <summary>Engine parts that advance once a frame (animators, nav agents).</summary>
    internal interface IStepped
    {
        void Step();
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<IStepped> stepped = new List<IStepped>();
        internal static readonly List<Object> assets = new List<Object>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building;
        static int pendingScene = -1;

        internal static int activeScene = -1;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();

        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string ActiveSceneName => activeScene < 0 ? string.Empty : scenes[activeScene].name;
        internal static int SceneCount => scenes.Count;

        /// <summary>Adds a scene to the build list; its index is its position.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads the first scene at once, as the player does on start.</summary>
        public static void Boot(string sceneName) => LoadNow(SceneIndex(sceneName), false);

        /// <summary>A key held down for the next frame only.</summary>
        public static void PressKey(KeyCode key) => keysNext.Add(key);

        /// <summary>Forgets every object and handler, as a new start of the program does.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go._transform._parent == null && go.InScene) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            stepped.Clear();
            assets.Clear();
            toDestroy.Clear();
            pendingAwake.Clear();
            coroutines.Clear();
            scenes.Clear();
            keysDown.Clear();
            keysNext.Clear();
            Input.mousePosition = Vector3.zero;
            pendingScene = activeScene = -1;
            FrameCount = 0;
            QuitRequested = false;
            Time.time = 0f;
            Physics.Reset();
            RemoteSettings.Reset();
            PlayerPrefs.Reset();
            UnityEngine.Purchasing.Billing.AnswerPaid = false;
        }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not in the build list");
            return index;
        }

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("Scene index " + index + " is not in the build list");
            pendingScene = index;
        }

        static void LoadNow(int index, bool sendLevelLoaded)
        {
            foreach (GameObject go in objects.ToArray())
                if (go._transform._parent == null && go.InScene && !go.dontDestroy) DestroyNow(go);
            Compact();
            activeScene = index;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (MonoBehaviour mb in pendingAwake.ToArray())
                if (!mb.awoken && mb.gameObject.InScene && mb.gameObject.activeInHierarchy) Awaken(mb);
            pendingAwake.Clear();
            if (sendLevelLoaded)
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.enableSent) Send(mb, "OnLevelWasLoaded", index);
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            keysDown.Clear();
            keysDown.UnionWith(keysNext);
            keysNext.Clear();

            RunStarts();
            // FixedUpdate runs exactly once each frame, followed by one physics step, whereas
            // Unity runs zero or more fixed steps per frame depending on elapsed time.
            Each("FixedUpdate");
            Physics.Step();
            RunStarts();
            Each("Update");
            StepCoroutines();
            foreach (IStepped part in stepped.ToArray())
            {
                if (!(part is Behaviour b) || b.destroyed || !b.isActiveAndEnabled) continue;
                try { part.Step(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            Each("LateUpdate");

            foreach (Object obj in toDestroy.ToArray()) DestroyNow(obj);
            toDestroy.Clear();
            Compact();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadNow(index, true);
            }

            FrameCount++;
            // Time advances by a fixed deltaTime per frame, not by the real clock as in Unity.
            Time.time = FrameCount * Time.deltaTime;
            // RemoteSettings reports an update after the first frame of every run, while Unity's
            // fires only when settings arrive from the server.
            if (FrameCount == 1) RemoteSettings.FireUpdated();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || !mb.enableSent || mb.destroyed) continue;
                mb.started = true;
                Send(mb, "Start");
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.enableSent && mb.started && !mb.destroyed) Send(mb, message);
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            stepped.RemoveAll(s => ((Object)s).destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>A prefab: an object outside the scene that Instantiate copies; it gets no messages.</summary>
        public static GameObject Prefab(string name, bool ui = false)
        {
            GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.isAsset = true;
            return go;
        }

        /// <summary>The scene's root objects in creation order.</summary>
        public static List<GameObject> Roots()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in SceneObjects())
                if (go.transform.parent == null) roots.Add(go);
            return roots;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.InScene) yield return go;
        }

        internal static Object[] FindObjects(Type type, bool includeAssets)
        {
            var found = new List<Object>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !includeAssets && (!go.InScene || !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            if (includeAssets)
                foreach (Object asset in assets)
                    if (type.IsInstanceOfType(asset)) found.Add(asset);
            Array typed = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
            return (Object[])typed;
        }

        // ---- messages ----

        /// <summary>
        /// Calls a message by name, private ones too, taking the most derived declaration. An exception
        /// in it is logged and the frame goes on. Returns false when the script has no such method.
        /// </summary>
        internal static bool Send(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), name, args.Length);
            if (method == null) return false;
            try
            {
                object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (n == argc || n == 0) { found = m; if (n == argc) break; }
                }
            }
            methods[(type, name, argc)] = found;
            return found;
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb._enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && !mb.enableSent)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is not MonoBehaviour mb || !mb.gameObject.InScene) return;
            if (building) pendingAwake.Add(mb);
            else if (mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down a hierarchy whose activeInHierarchy changed.</summary>
        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (building || !go.InScene) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (c is MonoBehaviour mb)
                {
                    if (active)
                    {
                        if (!mb.awoken) Awaken(mb);
                        else if (mb._enabled && !mb.enableSent) { mb.enableSent = true; Send(mb, "OnEnable"); }
                    }
                    else
                    {
                        StopCoroutines(mb);
                        if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
                    }
                }
                else if (active && c is Behaviour b) b.OnActivated();
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject._activeSelf) ActivationChanged(child.gameObject, active);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is not MonoBehaviour mb || !mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb._enabled && !mb.enableSent) { mb.enableSent = true; Send(mb, "OnEnable"); }
            else if (!mb._enabled && mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
        }

        /// <summary>Wakes the scene components of a fresh copy, top down.</summary>
        internal static void Awaken(GameObject root)
        {
            if (!root.InScene) return;
            foreach (Component c in root.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (building) pendingAwake.Add(mb);
                    else if (root.activeInHierarchy) Awaken(mb);
                }
            foreach (Transform child in root.transform.children.ToArray()) Awaken(child.gameObject);
        }

        // ---- destroy ----

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform._parent?.children.Remove(go.transform);
                go.transform._parent = null;
                DestroyTree(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.OnDetached();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner) co.done = true;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.resumeFrame > FrameCount || co.resumeTime > Time.time + 1e-4f) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                // A yield of anything other than WaitForSeconds, a coroutine or a nested
                // enumerator waits exactly one frame and resumes after Update, so
                // WaitForFixedUpdate and WaitForEndOfFrame do not resume at their own points in
                // the frame as in Unity.
                co.resumeTime = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
                co.waitFor = current as Coroutine;
                co.resumeFrame = FrameCount + 1;
                return;
            }
            co.done = true;
        }
    }
}
