// Stand-in for the Unity engine: its player loop. Not Unity API: the host and the tests drive it (frames, scenes, settings).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The fixed length of a frame in seconds.</summary>
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        private static readonly Dictionary<string, Func<IEnumerable<string>>> sheets = new Dictionary<string, Func<IEnumerable<string>>>();
        private static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static readonly List<int> levelsToLoad = new List<int>();
        private static readonly List<WWW> requests = new List<WWW>();
        private static readonly List<(string obj, string method, string message)> deviceMessages = new List<(string, string, string)>();
        // While a scene is built, scripts are woken only when the whole scene is there.
        private static List<(MonoBehaviour mb, bool wire)> building;
        private static string persistentDataPath;

        internal static int frameCount;
        internal static bool inFrame;
        /// <summary>True while a frame runs and its end (WaitForEndOfFrame) has not come yet.</summary>
        internal static bool BeforeEndOfFrame;

        /// <summary>The sign-in account (the host's --account).</summary>
        public static string Account = "demo1";
        /// <summary>Where WWW sends the hosts login.example and static.example that the game names.</summary>
        public static string ServerAddress = "http://127.0.0.1:8090/";
        /// <summary>What Application.version answers.</summary>
        public static string Version = "1.0";

        internal static int LoadedLevel { get; private set; }
        internal static string LoadedLevelName { get; private set; } = string.Empty;

        /// <summary>Application.persistentDataPath: a folder of this run, created on first use.</summary>
        public static string PersistentDataPath
        {
            get
            {
                persistentDataPath ??= Path.Combine(Path.GetTempPath(), "game-standin-" + Environment.ProcessId);
                Directory.CreateDirectory(persistentDataPath);
                return persistentDataPath;
            }
            set => persistentDataPath = value;
        }

        /// <summary>The registered scene names, in build order (index = order added).</summary>
        public static IReadOnlyList<string> Scenes => scenes.Select(s => s.name).ToList();

        /// <summary>Registers a scene; build makes its root objects (Engine.Root) and adds their game scripts. A name added again is replaced.</summary>
        public static void AddScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build);
            else scenes.Add((name, build));
        }

        /// <summary>Registers a prefab's content: build adds to the blank prefab loaded from the path (Resources.Load) the game
        /// scripts the prefab held and the children its code needs. A path added again is replaced.</summary>
        public static void AddPrefab(string path, Action<GameObject> build) => prefabs[path] = build;

        internal static void BuildPrefab(string path, GameObject prefab)
        {
            if (prefabs.TryGetValue(path, out Action<GameObject> build)) build(prefab);
        }

        /// <summary>Registers the sprite names of a sprite sheet whose art is missing: Resources.LoadAll of the path gives a
        /// blank sprite for each name, the missing art's placeholders. A path added again is replaced.</summary>
        public static void AddSheet(string path, Func<IEnumerable<string>> names) => sheets[path] = names;

        internal static IEnumerable<string> SheetNames(string path) => sheets.TryGetValue(path, out Func<IEnumerable<string>> names) ? names() : null;

        /// <summary>A blank scene root for a scene's build: lookups below it create blank children.</summary>
        public static GameObject Root(string name) => new GameObject(name) { blank = true, sceneRoot = true };

        /// <summary>True while a WWW request is in flight, a device reply is still to come, or a level load is under way.</summary>
        public static bool Pending => requests.Count > 0 || deviceMessages.Count > 0 || loads.Count > 0 || levelsToLoad.Count > 0;

        /// <summary>A fresh world: every object destroyed, time at 0, no coroutines, invokes, loads, PlayerPrefs, cached assets or input.
        /// The settings (Account, ServerAddress, Version, PersistentDataPath) and the registered scenes and prefabs stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects().Where(g => g.transform.parent == null)) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            loads.Clear();
            levelsToLoad.Clear();
            requests.Clear();
            deviceMessages.Clear();
            building = null;
            Scheduler.Clear();
            PlayerPrefs.Clear();
            Resources.Clear();
            BillingStandIn.Clear();
            Input.Clear();
            RenderTexture.active = null;
            Application.targetFrameRate = -1;
            frameCount = 0;
            inFrame = BeforeEndOfFrame = false;
            LoadedLevel = 0;
            LoadedLevelName = string.Empty;
        }

        // ---- scenes ----

        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) Debug.LogError($"Level '{name}' couldn't be loaded because it has not been added to the scene list.");
            else LoadScene(index);
        }

        /// <summary>Destroys the scene's objects (not DontDestroyOnLoad ones), builds the new scene, then sends OnLevelWasLoaded.</summary>
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError($"Level {index} couldn't be loaded because it has not been added to the scene list.");
                return;
            }
            foreach (GameObject go in Objects().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
            toDestroy.RemoveAll(o => o.destroyed);
            LoadedLevel = index;
            LoadedLevelName = scenes[index].name;
            building = new List<(MonoBehaviour, bool)>();
            try
            {
                scenes[index].build();
            }
            finally
            {
                FinishBuild();
            }
            foreach (MonoBehaviour mb in LiveBehaviours().Where(m => m.awoken && m.gameObject.activeInHierarchy).ToList())
                if (!mb.destroyed) Messages.Call(mb, "OnLevelWasLoaded", index, true);
        }

        /// <summary>Wires the new scene's scripts, then wakes them (Awake, OnEnable) in the order they were added.</summary>
        private static void FinishBuild()
        {
            List<(MonoBehaviour mb, bool wire)> added = building;
            for (int i = 0; i < added.Count; i++)
                if (added[i].wire && !added[i].mb.destroyed) Blanks.Wire(added[i].mb);
            building = null;
            foreach ((MonoBehaviour mb, bool _) in added) Wake(mb);
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Application.LoadLevel: during a frame the load happens at its end, otherwise at once.</summary>
        internal static void RequestLoad(int index)
        {
            if (inFrame) levelsToLoad.Add(index);
            else LoadScene(index);
        }

        internal static void AddLoad(AsyncOperation op) => loads.Add(op);

        // ---- objects and the life cycle ----

        internal static void Register(GameObject go) => objects.Add(go);

        internal static List<GameObject> Objects()
        {
            objects.RemoveAll(g => g.destroyed);
            return objects.ToList();
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            behaviours.RemoveAll(m => m.destroyed);
            return behaviours.ToList();
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        /// <summary>"Game script" = a type not from the stand-ins' assembly.</summary>
        internal static bool IsGameType(Type type) => type.Assembly != typeof(Engine).Assembly;

        internal static void ComponentAdded(Component c, bool wire = true)
        {
            if (!(c is MonoBehaviour mb)) return;
            wire = wire && c.gameObject.blank && IsGameType(c.GetType());
            if (c.gameObject.asset)
            {
                if (wire) Blanks.Wire(mb);
                return;
            }
            behaviours.Add(mb);
            if (building != null)
            {
                building.Add((mb, wire));
                return;
            }
            if (wire) Blanks.Wire(mb);
            Wake(mb);
        }

        /// <summary>Awake once the object is active, then OnEnable when the script is enabled.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.gameObject.asset || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake", null, true);
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Messages.Call(mb, "OnEnable", null, true);
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Messages.Call(mb, "OnDisable", null, true);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.asset || go.destroyed) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (building != null && building.Any(b => b.mb == (object)mb)) continue;
                if (nowActive) Wake(mb);
                else if (!mb.gameObject.activeInHierarchy)
                {
                    Disable(mb);
                    Scheduler.Stop(mb, null);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.gameObject == null || mb.gameObject.asset || !mb.awoken) return;
            if (mb.enabled) Wake(mb);
            else Disable(mb);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy for the scripts, children with their parent; from then on obj == null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                    foreach (Component c in go.components.ToList()) DestroyComponent(c);
                    go.destroyed = true;
                    go.transform.parent?.children.Remove(go.transform);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                if (mb.awoken) Messages.Call(mb, "OnDestroy", null, true);
                Scheduler.Stop(mb, null);
                Scheduler.CancelInvoke(mb, null);
            }
            c.destroyed = true;
        }

        // ---- WWW and the device ----

        internal static void AddRequest(WWW w) => requests.Add(w);

        /// <summary>A message to a game object by name, delivered on the next frame as the device's UnitySendMessage does.</summary>
        internal static void SendToObject(string objectName, string methodName, string message) =>
            deviceMessages.Add((objectName, methodName, message));

        // ---- the frame driver ----

        /// <summary>Runs one frame: Start, FixedUpdate, Update, invokes, coroutines, LateUpdate, end of frame, level loads, destroys.</summary>
        public static void Frame()
        {
            if (inFrame) throw new InvalidOperationException("Engine.Frame called from inside a frame.");
            inFrame = BeforeEndOfFrame = true;
            try
            {
                frameCount++;
                if (requests.Count > 0) Thread.Sleep(2);
                foreach (WWW w in requests.ToList())
                    if (w.Poll()) requests.Remove(w);

                var messages = deviceMessages.ToList();
                deviceMessages.Clear();
                foreach ((string obj, string method, string message) in messages)
                {
                    GameObject target = GameObject.Find(obj);
                    if (target == null) Debug.Log($"SendMessage: object {obj} not found!");
                    else target.SendMessage(method, message);
                }

                foreach (AsyncOperation op in loads.ToList()) op.Advance();

                for (int pass = 0; pass < 10; pass++)
                {
                    var toStart = LiveBehaviours().Where(m => m.awoken && !m.started && m.enabled && m.gameObject.activeInHierarchy).ToList();
                    if (toStart.Count == 0) break;
                    foreach (MonoBehaviour mb in toStart)
                    {
                        if (mb.destroyed || mb.started) continue;
                        mb.started = true;
                        if (Messages.Call(mb, "Start", null, true) is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
                    }
                }
                SendToRunning("FixedUpdate");
                SendToRunning("Update");
                Scheduler.RunInvokes();
                Scheduler.RunCoroutines(false);
                SendToRunning("LateUpdate");
                BeforeEndOfFrame = false;
                Scheduler.RunCoroutines(true);

                foreach (AsyncOperation op in loads.ToList())
                {
                    if (!op.ReadyToActivate) continue;
                    loads.Remove(op);
                    LoadScene(op.level);
                    op.Finish();
                }
                while (levelsToLoad.Count > 0)
                {
                    int level = levelsToLoad[0];
                    levelsToLoad.RemoveAt(0);
                    LoadScene(level);
                }
                while (toDestroy.Count > 0)
                {
                    var list = toDestroy.ToList();
                    toDestroy.Clear();
                    foreach (Object o in list) DestroyNow(o);
                }
            }
            finally
            {
                inFrame = BeforeEndOfFrame = false;
            }
        }

        private static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours().Where(m => m.started).ToList())
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Messages.Call(mb, message, null, true);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Runs frames for this many seconds of the frame clock.</summary>
        public static void RunFor(float seconds) => RunFrames((int)Math.Ceiling(seconds / FrameTime - 0.001));

        /// <summary>Runs frames until done() is true; gives up after timeoutSeconds of the frame clock, but not while a request
        /// is in flight until as many real seconds have passed. Returns done().</summary>
        public static bool RunUntil(Func<bool> done, float timeoutSeconds = 30)
        {
            float start = Time.time;
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                if (Time.time - start >= timeoutSeconds && (requests.Count == 0 || clock.Elapsed.TotalSeconds >= timeoutSeconds)) return false;
                Frame();
            }
            return true;
        }
    }
}
