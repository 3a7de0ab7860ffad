// Stand-in for the Unity engine: the player loop. It keeps the loaded objects, calls the message
// methods in Unity's order (Awake, Start, FixedUpdate, physics, Update, coroutines, Invoke, end of
// frame), copies objects for Instantiate and loads scenes. It is not part of Unity's API: the host
// (the example and the tests) registers scenes and prefabs, loads a scene, runs frames, feeds the
// finger and sends the app to the background through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Time here advances by this fixed step on every frame, while Unity's Time.time follows
        /// the real time that has passed between frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public static readonly string[] Layers = new string[32];
        public static int frameCount;
        public static double time;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(double time, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Action> endOfFrame = new List<Action>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string sceneToLoad;
        static int loading;
        static (bool set, TouchPhase phase, float x, float y) finger;

        #region Host
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Makes an object a prefab asset: no messages, no physics, not found in the scene.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.asset = true;
            return root;
        }

        /// <summary>Registers an asset for Resources.Load under its path.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) Prefab(go);
            resources[path] = asset;
        }

        /// <summary>Drops every object, kept ones too, and loads the scene: a fresh start of the app.</summary>
        public static void Start(string scene)
        {
            foreach (GameObject go in objects) go.kept = false;
            routines.Clear();
            invokes.Clear();
            nextFrame.Clear();
            endOfFrame.Clear();
            finger = default;
            Input.down = false;
            LoadNow(scene);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Puts one finger down, moves it or lifts it for the next frame, and runs that frame.</summary>
        public static void Finger(TouchPhase phase, float x, float y)
        {
            finger = (true, phase, x, y);
            Step();
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && b.awoken && InScene(c.owner) && c.owner.activeInHierarchy)
                    Send(c, "OnApplicationPause", paused);
            }
        }

        /// <summary>The loaded objects, kept ones included, in the order they were made.</summary>
        public static GameObject[] SceneObjects() => objects.Where(InScene).ToArray();

        /// <summary>For the stand-ins: runs an action at the start of the next frame.</summary>
        public static void Later(Action action) => nextFrame.Add(action);

        internal static void AtEndOfFrame(Action action) => endOfFrame.Add(action);

        internal static void Print(string tag, string text) => Console.WriteLine("[" + tag + "] " + text);
        #endregion

        #region Frame
        public static void Step()
        {
            frameCount++;
            time += FrameTime;
            if (finger.set)
            {
                Input.down = true;
                Input.phase = finger.phase;
                Input.position = new Vector2(finger.x, finger.y);
                finger.set = false;
            }
            Action[] later = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action a in later) a();

            Component[] snapshot = components.ToArray();
            foreach (Component c in snapshot)
            {
                if (c is Behaviour b && !b.started && Eligible(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Component c in snapshot)
            {
                if (c is Behaviour b && b.started && Eligible(b)) Send(b, "FixedUpdate");
            }
            // FixedUpdate and the physics step run exactly once per frame here, with the frame
            // time as the step. Unity runs them zero or more times per frame on its own fixed time
            // step.
            Physics.Simulate(FrameTime);
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && b.started && Eligible(b)) Send(b, "Update");
            }
            // LateUpdate is never sent in this stub, unlike Unity, which calls it on each active
            // script after every Update of the frame.
            RunRoutines();
            RunInvokes();

            Action[] ends = endOfFrame.ToArray();
            endOfFrame.Clear();
            foreach (Action a in ends) a();
            ProcessDestroy();
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                LoadNow(scene);
            }
            if (Input.down)
            {
                if (Input.phase == TouchPhase.Ended) Input.down = false;
                else Input.phase = TouchPhase.Stationary;
            }
        }

        static bool Eligible(Behaviour b) =>
            b.enabled && b.awoken && !b.destroyed && !b.owner.pendingDestroy && b.owner.activeInHierarchy && InScene(b.owner);

        internal static bool InScene(GameObject go) => !go.destroyed && !go.transform.root.gameObject.asset;
        #endregion

        #region Scenes
        internal static void LoadScene(string name) => sceneToLoad = name;

        static void LoadNow(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept && !go.asset && !go.destroyed) DestroyTree(go);
            }
            Cleanup();
            loading++;
            scenes[name]();
            loading--;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && InScene(go)) AwakeTree(go);
            }
        }
        #endregion

        #region Lifecycle
        internal static Component Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            components.Add(c);
            if (c is Collider col) Physics.colliders.Add(col);
            if (loading == 0 && InScene(go) && go.activeInHierarchy) Awake(c);
            return c;
        }

        static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            // OnEnable is never sent in this stub, though OnDisable is. Unity sends OnEnable right
            // after Awake, and again whenever an object or a script becomes active.
            Send(c, "Awake");
        }

        static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Awake(c);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.activeSelfValue = value;
            ActivationChanged(go, was);
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || !InScene(go)) return;
            if (now)
            {
                if (loading == 0) AwakeTree(go);
                return;
            }
            DisableTree(go, true);
            routines.RemoveAll(r => !r.owner.owner.activeInHierarchy);
        }

        static void DisableTree(GameObject go, bool isRoot)
        {
            if (!isRoot && !go.activeSelfValue) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.awoken && b.enabled) Send(b, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToArray()) DisableTree(child.gameObject, false);
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) MarkPending(go);
            destroyQueue.Add(obj);
        }

        static void MarkPending(GameObject go)
        {
            go.pendingDestroy = true;
            foreach (Transform child in go.transform.children) MarkPending(child.gameObject);
        }

        static void ProcessDestroy()
        {
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in queue)
            {
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    DestroyTree(go);
                }
                else if (obj is Component c)
                {
                    if (c is Behaviour b && b.awoken && b.enabled && c.owner.activeInHierarchy) Send(b, "OnDisable");
                    c.destroyed = true;
                    c.owner.components.Remove(c);
                }
            }
            Cleanup();
        }

        static void DestroyTree(GameObject go)
        {
            if (go.activeInHierarchy && InScene(go)) DisableTree(go, true);
            go.transform.Reparent(null);
            // OnDestroy is never sent here, unlike Unity, which calls it on the scripts of a
            // destroyed object that had been active.
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void Cleanup()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            Physics.colliders.RemoveAll(c => c.destroyed);
            routines.RemoveAll(r => r.owner.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed && InScene(c.owner) && c.owner.activeInHierarchy) return c;
            }
            return null;
        }
        #endregion

        #region Messages
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message method by name if the component has one, as Unity does.</summary>
        internal static void Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Print("exception", c.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        /// <summary>Calls a method by name, converting the argument as reflection does.</summary>
        internal static object Call(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name);
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { arg is IConvertible && ps[0].ParameterType.IsPrimitive ? Convert.ChangeType(arg, ps[0].ParameterType) : arg };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Print("exception", target.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }
        #endregion

        #region Coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.owner.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = name };
            c.stack.Push(routine);
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name) =>
            routines.RemoveAll(r => r.owner == owner && r.methodName == name);

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Print("exception", c.owner.GetType().Name + " coroutine: " + e);
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner)
                {
                    c.stack.Push(inner);
                    continue;
                }
                c.wakeFrame = frameCount + 1;
                // Every yielded value other than a nested enumerator or WaitForSeconds, null
                // included, resumes on the next frame. Unity resumes WaitForEndOfFrame at the end
                // of the current frame and WaitForFixedUpdate after the next physics step.
                c.wakeTime = y is WaitForSeconds w ? time + w.seconds - 1e-6 : 0;
                return;
            }
            routines.Remove(c);
        }

        static void RunRoutines()
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (!routines.Contains(c)) continue;
                if (c.owner.destroyed || !c.owner.owner.activeInHierarchy)
                {
                    routines.Remove(c);
                    continue;
                }
                if (frameCount >= c.wakeFrame && time >= c.wakeTime) Advance(c);
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay) =>
            invokes.Add((time + delay - 1e-6, target, method));

        static void RunInvokes()
        {
            foreach (var due in invokes.Where(i => i.time <= time).OrderBy(i => i.time).ToArray())
            {
                invokes.Remove(due);
                if (!due.target.destroyed) Call(due.target, due.method, null);
            }
        }
        #endregion

        #region Instantiate
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = (original as GameObject) ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            loading++;
            GameObject copy = CopyTree(src, parent, map);
            loading--;
            copy.name = src.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            if (loading == 0 && InScene(copy)) AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            Transform st = src.transform;
            var go = new GameObject(src.name, st is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfValue = src.activeSelfValue;
            Transform t = go.transform;
            t.Reparent(parent);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (st is RectTransform rs) ((RectTransform)t).sizeDelta = rs.sizeDelta;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = go.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
                map[c] = copy;
            }
            foreach (Transform child in st.children) CopyTree(child.gameObject, t, map);
            return go;
        }

        /// <summary>
        /// Copies what Unity serializes: a script's public and [SerializeField] fields, and the
        /// engine components' own state. References into the copied hierarchy point at the copies.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Arrays of other element types, and lists, are handed over as the same reference, so
            // the original and the copy share them. Unity's Instantiate gives the copy its own
            // copies of serialized arrays and lists.
            return value;
        }
        #endregion
    }
}
