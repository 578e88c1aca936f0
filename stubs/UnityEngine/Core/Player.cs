// Stand-in for what Unity's player does (the frame loop, scenes, the lifecycle); used by example/ and tests/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // What Unity's player does, done here by the example and the tests.
    public static class Player
    {
        sealed class Timer { public MonoBehaviour owner; public MethodInfo method; public float due, rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>(); // the scene's objects, creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static string nextScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> pendingWake = new List<GameObject>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int hold, frame;

        public static string SceneName { get; private set; }
        /// <summary>
        /// A fixed step is used for every frame unless it is set, whereas Unity measures deltaTime
        /// from the real time each frame took.
        /// </summary>
        public static float DeltaTime { get; set; } = 1f / 30;
        public static bool QuitRequested { get; internal set; }
        public static event Action<string> LogMessage;
        public static event Action<string> UrlOpened;
        public static Action TweenStep;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Every live root object is torn down here, whereas Unity keeps objects marked with
            // DontDestroyOnLoad across a scene load.
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) { Sleep(go); Kill(go); }
            objects.Clear(); behaviours.Clear(); startQueue.Clear(); toDestroy.Clear(); coroutines.Clear(); timers.Clear();
            SceneName = name;
            // Unity's editor (Application.isEditor) calls OnValidate on the loaded scene's behaviours, before their Awake
            Hold(() => { build(); foreach (var mb in behaviours.ToArray()) Call(mb, "OnValidate"); });
        }

        public static void Hold(Action create)
        {
            hold++;
            try { create(); }
            finally { hold--; }
            if (hold > 0) return;
            var list = pendingWake.ToArray();
            pendingWake.Clear();
            foreach (var go in list) go.pending = false;
            foreach (var go in list) Wake(go, false);
        }

        public static void RegisterPrefab(string resourcesName, GameObject prefab)
        {
            MarkAsset(prefab);
            assets[resourcesName] = prefab;
        }

        static void MarkAsset(GameObject go)
        {
            go.asset = true; go.pending = false;
            objects.Remove(go); pendingWake.Remove(go);
            behaviours.RemoveAll(b => b.gameObject == go);
            startQueue.RemoveAll(b => b.gameObject == go);
            foreach (var t in go.transform.children) MarkAsset(t.gameObject);
        }

        public static void RegisterAsset(string resourcesName, Object asset) => assets[resourcesName] = asset;

        /// <summary>
        /// This loop sends Start, Update and LateUpdate and steps coroutines, Invoke timers, tweens
        /// and rendering, but unlike Unity's player it never sends FixedUpdate or OnGUI.
        /// </summary>
        public static void RunFrame()
        {
            frame++;
            Time.time += DeltaTime;
            Input.NextFrame();
            var starts = startQueue.ToArray();
            startQueue.Clear();
            foreach (var mb in starts)
                if (mb.isOn && !mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in behaviours.ToArray())
                if (mb.isOn && mb.started) Call(mb, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.frame < frame && Time.time >= co.resumeAt - 1e-5f && (co.inner == null || co.inner.done)) Step(co);
            foreach (var t in timers.ToArray())
            {
                if (!timers.Contains(t) || Time.time < t.due - 1e-5f) continue; // the step's float error must not cost a frame
                if (t.rate > 0) t.due += t.rate;
                else timers.Remove(t);
                Call(t.owner, t.method);
            }
            try { TweenStep?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            foreach (var mb in behaviours.ToArray())
                if (mb.isOn && mb.started) Call(mb, "LateUpdate");
            try { Canvas.Render(); }
            catch (Exception e) { Debug.LogException(e); }
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            if (nextScene != null)
            {
                var name = nextScene;
                nextScene = null;
                LoadScene(name);
            }
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }
        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / DeltaTime - 1e-4));

        public static void SetMouse(Vector2 position, bool leftButton) => Input.Set(position, leftButton);
        public static void SetScreen(int width, int height) => Screen.Set(width, height);
        public static void SetDataPaths(string persistentDataPath, string dataPath)
        {
            Application.persistent = persistentDataPath;
            Application.data = dataPath;
        }

        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); startQueue.Clear(); toDestroy.Clear(); coroutines.Clear(); timers.Clear();
            pendingWake.Clear(); assets.Clear();
            hold = 0; frame = 0; nextScene = null; SceneName = null; QuitRequested = false;
            Time.time = 0;
            Input.Clear();
            TweenStep = null;
        }

        internal static void Log(string line) => LogMessage?.Invoke(line);
        internal static void OpenUrl(string url) => UrlOpened?.Invoke(url);

        internal static void Created(GameObject go)
        {
            if (hold > 0) { go.pending = true; pendingWake.Add(go); }
            objects.Add(go);
        }

        // Awake (first time) and OnEnable of the object's behaviours, if it is live and active
        internal static void Wake(GameObject go, bool recursive)
        {
            if (go.pending || go.asset || go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) Wake(mb);
            if (recursive)
                foreach (var t in go.transform.children.ToArray()) Wake(t.gameObject, true);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            var go = mb.gameObject;
            if (mb.destroyed || go.pending || go.asset || go.destroyed || !go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.isEnabled && !mb.isOn && go.activeInHierarchy) Enable(mb);
        }

        internal static void Sleep(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) { if (mb.isOn) Disable(mb); Stop(mb); }
            foreach (var t in go.transform.children.ToArray()) Sleep(t.gameObject);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            mb.isOn = true;
            Call(mb, "OnEnable");
            if (!mb.started) startQueue.Add(mb);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            mb.isOn = false;
            Call(mb, "OnDisable");
        }

        static void Stop(MonoBehaviour mb)
        {
            foreach (var co in coroutines) if (co.owner == mb) co.done = true;
            coroutines.RemoveAll(co => co.owner == mb);
            timers.RemoveAll(t => t.owner == mb);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                Sleep(go);
                Kill(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.isOn) Disable(mb);
                    Stop(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // OnDestroy through the tree, then the tree is gone
        static void Kill(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) { Stop(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
            foreach (var t in go.transform.children.ToArray()) Kill(t.gameObject);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            var m = Find(mb.GetType(), name);
            if (m != null) Call(mb, m);
        }

        static void Call(MonoBehaviour mb, MethodInfo m)
        {
            try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        // runs the coroutine up to its next yield
        static void Step(Coroutine co)
        {
            co.frame = frame;
            co.inner = null;
            co.resumeAt = 0;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                if (co.waiter != null && !co.waiter.done) Step(co.waiter);
                return;
            }
            // Only WaitForSeconds and an unfinished Coroutine delay the next step; any other
            // yielded value, including null, resumes on the next frame, whereas Unity also waits
            // on yield instructions such as WaitForEndOfFrame or WaitUntil.
            if (co.routine.Current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (co.routine.Current is Coroutine inner && !inner.done) { co.inner = inner; inner.waiter = co; }
        }

        internal static void AddTimer(MonoBehaviour owner, string name, float time, float rate)
        {
            var m = Find(owner.GetType(), name);
            if (m == null) Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
            else timers.Add(new Timer { owner = owner, method = m, due = Time.time + time, rate = rate });
        }
    }
}
