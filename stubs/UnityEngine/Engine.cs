// Stand-in for the Unity engine itself, seen from the host: the frame loop that plays the engine's part (scene loads, the
// MonoBehaviour messages, coroutines, Invoke, deferred Destroy) and the settings of the stand-in device.
// Everything runs on the thread that calls Tick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.Headless
{
    public static class Engine
    {
        private class PendingInvoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public double At;
        }

        private const double Epsilon = 1e-6;

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        private static readonly List<AsyncOperation> loadedOperations = new List<AsyncOperation>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        private static string playerPrefsPath;
        private static string resourcesRoot;
        private static string deviceId;
        private static bool deviceIdSet;

        /// <summary>Builds the objects of the named scene; called for Application.LoadLevelAdditiveAsync.</summary>
        public static Action<string> SceneLoader { get; set; }

        /// <summary>Builds the prefab at a Resources path, or gives null for a blank placeholder; called for Resources.Load of a GameObject.</summary>
        public static Func<string, GameObject> PrefabLoader { get; set; }

        /// <summary>Set once the game has called Application.Quit().</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Default: env RUMMY_PLAYERPREFS, else ~/.rummy/playerprefs.json.</summary>
        public static string PlayerPrefsPath
        {
            get
            {
                if (playerPrefsPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("RUMMY_PLAYERPREFS");
                    playerPrefsPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rummy", "playerprefs.json");
                }
                return playerPrefsPath;
            }
            set
            {
                playerPrefsPath = value;
                PlayerPrefs.Unload();
                if (!deviceIdSet) deviceId = null;
            }
        }

        /// <summary>Default: AppContext.BaseDirectory/Resources.</summary>
        public static string ResourcesRoot
        {
            get { return resourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { resourcesRoot = value; Resources.Clear(); }
        }

        /// <summary>Default: env RUMMY_DEVICE_ID, else an id made once and kept beside the PlayerPrefs file.</summary>
        public static string DeviceId
        {
            get
            {
                if (deviceId == null)
                {
                    string env = Environment.GetEnvironmentVariable("RUMMY_DEVICE_ID");
                    deviceId = !string.IsNullOrEmpty(env) ? env : StoredDeviceId();
                }
                return deviceId;
            }
            set
            {
                deviceId = value;
                deviceIdSet = value != null;
            }
        }

        private static string StoredDeviceId()
        {
            string file = Path.ChangeExtension(Path.GetFullPath(PlayerPrefsPath), ".device-id");
            string id = File.Exists(file) ? File.ReadAllText(file).Trim() : null;
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N").Substring(0, 16);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, id);
            }
            return id;
        }

        /// <summary>The key is down (and up) during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pending.Add(key);
        }

        /// <summary>Answers the touch keyboard the game opened last: its text becomes <paramref name="text"/> and it is done.
        /// False when no keyboard is open.</summary>
        public static bool TypeOnKeyboard(string text)
        {
            TouchScreenKeyboard keyboard = TouchScreenKeyboard.open;
            if (keyboard == null) return false;
            TouchScreenKeyboard.open = null;
            keyboard.text = text;
            keyboard.active = false;
            keyboard.done = true;
            return true;
        }

        /// <summary>One frame.</summary>
        public static void Tick(float deltaSeconds)
        {
            Time.Advance(deltaSeconds);
            Input.current.Clear();
            Input.current.UnionWith(Input.pending);
            Input.pending.Clear();

            RunSceneLoads();
            RunStarts();
            // Unity calls FixedUpdate zero or more times per frame at a fixed time step; here it
            // runs once per Tick, whatever deltaSeconds is.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            RunDestroys();

            // An operation reads as done only after the Tick that ran its load, and the whole
            // scene is built inside one call; Unity may spread an async load over several frames.
            foreach (AsyncOperation operation in loadedOperations) operation.done = true;
            loadedOperations.Clear();
            Input.current.Clear();
        }

        /// <summary>Destroys every object and forgets coroutines, time and pending work; PlayerPrefs are read again from PlayerPrefsPath.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingLoads.Clear();
            loadedOperations.Clear();
            Input.pending.Clear();
            Input.current.Clear();
            TouchScreenKeyboard.open = null;
            Time.Reset();
            QuitRequested = false;
            Application.levelName = string.Empty;
            Resources.Clear();
            PlayerPrefs.Unload();
            if (!deviceIdSet) deviceId = null;
        }

        // ---- scene tree ----

        internal static void AddRoot(GameObject go) { roots.Add(go); }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static void Reparent(Transform transform, Transform newParent)
        {
            GameObject go = transform.gameObject;
            if ((object)transform.parent == null && (object)newParent != null) roots.Remove(go);
            else if ((object)transform.parent != null && (object)newParent == null && go.inScene) roots.Add(go);
        }

        /// <summary>Every object of the scene, root by root, each tree parent first.</summary>
        internal static List<GameObject> SceneObjects(bool newestFirst)
        {
            List<GameObject> all = new List<GameObject>();
            GameObject[] rootArray = roots.ToArray();
            if (newestFirst) Array.Reverse(rootArray);
            foreach (GameObject root in rootArray) AddTree(root, all);
            return all;
        }

        private static void AddTree(GameObject go, List<GameObject> all)
        {
            if (go.destroyed) return;
            all.Add(go);
            foreach (Transform child in go.transform.children) AddTree(child.gameObject, all);
        }

        // ---- behaviour state ----

        internal static void RegisterBehaviour(MonoBehaviour behaviour) { behaviours.Add(behaviour); }

        /// <summary>Brings a behaviour in line with its object's active state: Awake once active, then OnEnable/OnDisable.</summary>
        internal static void RefreshBehaviour(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if ((object)b == null || b.destroyed || (object)b.gameObject == null) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.destroyed) return;
                active = b.gameObject.activeInHierarchy;
            }
            bool wanted = active && b.enabled && b.awoken;
            if (wanted && !b.enableCalled)
            {
                b.enableCalled = true;
                Send(b, "OnEnable");
            }
            else if (!wanted && b.enableCalled)
            {
                b.enableCalled = false;
                Send(b, "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy) StopAllCoroutines(b);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null) RefreshBehaviour(b);
            }
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj) { destroyQueue.Add(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyTree(go);
                Transform parent = go.transform.parent;
                if ((object)parent != null) parent.children.Remove(go.transform);
                else roots.Remove(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
                obj.destroyPending = false;
                return;
            }
            Component component = obj as Component;
            if ((object)component != null)
            {
                DestroyComponent(component);
                if ((object)component.gameObject != null) component.gameObject.components.Remove(component);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            if (component.destroyed) return;
            MonoBehaviour b = component as MonoBehaviour;
            if ((object)b != null)
            {
                if (b.enableCalled)
                {
                    b.enableCalled = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken) Send(b, "OnDestroy");
                StopAllCoroutines(b);
                CancelInvoke(b, null);
            }
            component.destroyed = true;
        }

        private static void RunDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        // ---- messages ----

        private static MethodInfo Message(Type type, string name, Type[] parameters)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + parameters.Length;
            MethodInfo method;
            lock (messages)
            {
                if (!messages.TryGetValue(key, out method))
                {
                    for (Type t = type; t != null && method == null; t = t.BaseType)
                    {
                        method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
                    }
                    messages[key] = method;
                }
            }
            return method;
        }

        /// <summary>The method a SendMessage(name, value) reaches: the most derived one of that name taking no argument or one that fits the value.</summary>
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo withoutArgument = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) withoutArgument = withoutArgument ?? m;
                    else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        if (value != null) return m;
                        withoutArgument = withoutArgument ?? m;
                    }
                }
                if (withoutArgument != null) return withoutArgument;
            }
            return null;
        }

        /// <summary>Calls a script method; an exception is logged and the loop goes on, as in Unity.</summary>
        internal static object Invoke(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        private static object Send(MonoBehaviour b, string name)
        {
            MethodInfo method = Message(b.GetType(), name, Type.EmptyTypes);
            return method == null ? null : Invoke(b, method, null);
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void Broadcast(string name)
        {
            // Scripts run in the order they were registered; nothing here matches Unity's Script
            // Execution Order settings or its DefaultExecutionOrder attribute.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                MethodInfo method = Message(b.GetType(), name, Type.EmptyTypes);
                if (method != null && Runs(b)) Invoke(b, method, null);
            }
        }

        private static void RunStarts()
        {
            bool found = true;
            for (int pass = 0; found && pass < 10; pass++)
            {
                found = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.started || b.destroyed || !b.awoken || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    b.started = true;
                    found = true;
                    IEnumerator routine = Send(b, "Start") as IEnumerator;
                    if (routine != null) StartCoroutine(b, routine);
                }
            }
        }

        /// <summary>
        /// Unity closes the player after sending OnApplicationQuit; here only QuitRequested is set,
        /// and frames go on while the host keeps calling Tick.
        /// </summary>
        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken) Send(b, "OnApplicationQuit");
            }
        }

        // ---- scene loads ----

        internal static AsyncOperation RequestSceneLoad(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, operation));
            return operation;
        }

        private static void RunSceneLoads()
        {
            KeyValuePair<string, AsyncOperation>[] loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                if (SceneLoader == null)
                {
                    Debug.LogError("Level '" + load.Key + "' cannot be loaded: no scene loader is set.");
                }
                else
                {
                    try
                    {
                        SceneLoader(load.Key);
                        Application.levelName = load.Key;
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                loadedOperations.Add(load.Value);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new PendingInvoke { Owner = owner, Method = methodName, At = Time.timeValue + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (methodName == null || i.Method == methodName));
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke pending in invokes.ToArray())
            {
                if (pending.At > Time.timeValue + Epsilon || !invokes.Contains(pending)) continue;
                invokes.Remove(pending);
                if (pending.Owner.destroyed) continue;
                MethodInfo method = Message(pending.Owner.GetType(), pending.Method, Type.EmptyTypes);
                if (method == null) Debug.LogError("Trying to Invoke method: " + pending.Owner.GetType().Name + "." + pending.Method + " couldn't be called.");
                else Invoke(pending.Owner, method, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine coroutine)
        {
            if (coroutine != null && ReferenceEquals(coroutine.owner, owner)) Finish(coroutine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (ReferenceEquals(coroutine.owner, owner) && coroutine.routine == routine) Finish(coroutine);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (ReferenceEquals(coroutine.owner, owner)) Finish(coroutine);
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.finished = true;
            coroutines.Remove(coroutine);
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.lastStepFrame = Time.frameCount;
            coroutine.waitingFor = null;
            coroutine.waitUntil = 0;
            while (!coroutine.finished)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(coroutine);
                    return;
                }
                if (coroutine.finished) return;
                if (!moved)
                {
                    coroutine.stack.Pop();
                    if (coroutine.stack.Count == 0) Finish(coroutine);
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                WaitForSeconds wait = yielded as WaitForSeconds;
                if (wait != null) coroutine.waitUntil = Time.timeValue + wait.seconds;
                else if (yielded is Coroutine || yielded is AsyncOperation) coroutine.waitingFor = yielded;
                // Any other yielded value, null included, resumes at the next frame's coroutine
                // pass; Unity resumes WaitForFixedUpdate after FixedUpdate and WaitForEndOfFrame
                // at the end of the frame instead.
                return;
            }
        }

        private static bool Ready(Coroutine coroutine)
        {
            if (coroutine.waitUntil > Time.timeValue + Epsilon) return false;
            Coroutine other = coroutine.waitingFor as Coroutine;
            if (other != null) return other.finished;
            AsyncOperation operation = coroutine.waitingFor as AsyncOperation;
            return operation == null || operation.isDone;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.finished || coroutine.lastStepFrame == Time.frameCount) continue;
                MonoBehaviour owner = coroutine.owner;
                if (owner.destroyed || !owner.gameObject.activeInHierarchy)
                {
                    Finish(coroutine);
                    continue;
                }
                if (Ready(coroutine)) Step(coroutine);
            }
        }
    }
}
