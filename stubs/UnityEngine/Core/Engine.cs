// Stand-in for Unity's player loop: the host-facing Engine (Step, Wait, Reset, NewPrefab), lifecycle
// messages called by name, coroutine scheduling, end-of-frame destruction, and Time on virtual time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameStep = 0.02f;

        internal const double Epsilon = 1e-5;
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static int batchDepth;
        static long waitCounter;

        public static void Step()
        {
            Time.Advance(frameStep);
            Input.BeginFrame();
            FlushDestroyQueue();
            SceneManagement.SceneManager.UpdateAsync();
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Messages.Of(mb).Update != null && Runs(mb)) Send(mb, Messages.Of(mb).Update);
            RunCoroutines(false);
            RunStarts();
            // FixedUpdate runs at most once per frame in this stub, after Update and its
            // coroutines, and physics advances by that frame's scaled deltaTime. Unity instead
            // runs FixedUpdate before Update, zero or more times per frame, each in a
            // fixedDeltaTime step, and Time.deltaTime reads fixedDeltaTime inside it.
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (Messages.Of(mb).FixedUpdate != null && Runs(mb)) Send(mb, Messages.Of(mb).FixedUpdate);
                Physics.Simulate(Time.deltaTime);
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Messages.Of(mb).LateUpdate != null && Runs(mb)) Send(mb, Messages.Of(mb).LateUpdate);
            RunCoroutines(true);
            FlushDestroyQueue();
            Input.EndFrame();
            Compact();
        }

        public static void Wait(float seconds)
        {
            double t0 = Time.now, r0 = Time.realtime;
            while (Time.timeScale > 0f ? Time.now - t0 < seconds - Epsilon : Time.realtime - r0 < seconds - Epsilon)
                Step();
        }

        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.destroyed && go.transformValue.parentValue is null && !go.isPrefabRoot) DestroyNow(go);
            coroutines.Clear();
            destroyQueue.Clear();
            pendingAwake.Clear();
            batchDepth = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DropCache();
            QualitySettings.Reset();
            SceneManagement.SceneManager.Reset();
            Physics.Reset();
            Application.quitRequested = false;
            Compact();
        }

        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefabRoot = true;
            go.sceneData = null;
            return go;
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.started && !mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.awoken || mb.destroyed || !mb.enabledValue) continue;
                    if (!mb.gameObject.activeInHierarchy || mb.gameObject.IsPrefab) continue;
                    mb.started = true;
                    any = true;
                    Send(mb, Messages.Of(mb).Start);
                }
                if (!any) break;
            }
        }

        static void Compact()
        {
            gameObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb:
                    behaviours.Add(mb);
                    if (batchDepth > 0 && !mb.gameObject.IsPrefab)
                    {
                        mb.pendingAwake = true;
                        pendingAwake.Add(mb);
                    }
                    break;
                case Collider col: colliders.Add(col); break;
                case Rigidbody rb: bodies.Add(rb); break;
            }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !mb.pendingAwake && !mb.gameObject.IsPrefab && mb.gameObject.activeInHierarchy)
                Awaken(mb);
        }

        internal static void BeginBatch() { batchDepth++; }

        internal static void EndBatch()
        {
            if (--batchDepth > 0) return;
            List<MonoBehaviour> list = pendingAwake;
            pendingAwake = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in list) mb.pendingAwake = false;
            foreach (MonoBehaviour mb in list)
                if (!mb.destroyed && !mb.gameObject.IsPrefab && mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Send(mb, Messages.Of(mb).Awake);
            if (!mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy) Send(mb, Messages.Of(mb).OnEnable);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed || mb.gameObject.IsPrefab || !mb.gameObject.activeInHierarchy) return;
            Send(mb, mb.enabledValue ? Messages.Of(mb).OnEnable : Messages.Of(mb).OnDisable);
        }

        internal static void Propagate(GameObject go, bool was, bool now)
        {
            if (was != now && !go.IsPrefab)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.pendingAwake || mb.destroyed) continue;
                    if (now)
                    {
                        if (!mb.awoken) Awaken(mb);
                        else if (mb.enabledValue) Send(mb, Messages.Of(mb).OnEnable);
                    }
                    else if (mb.awoken)
                    {
                        if (mb.enabledValue) Send(mb, Messages.Of(mb).OnDisable);
                        StopCoroutines(mb);
                    }
                }
            }
            foreach (Transform child in go.transformValue.children.ToArray())
            {
                bool self = child.gameObject.activeSelfValue;
                Propagate(child.gameObject, was && self, now && self);
            }
        }

        internal static void Send(MonoBehaviour mb, Messages.Message m, object arg = null)
        {
            if (m == null) return;
            try
            {
                object result = m.method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.takesArg ? new[] { arg } : null, null);
                if (result is IEnumerator routine && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void RunCoroutine(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = y;
                c.waitSeq = ++waitCounter;
                c.yieldFrame = Time.frameCount;
                c.resumeAt = y is WaitForSeconds w ? Time.now + w.seconds : 0;
                return;
            }
        }

        static bool Due(Coroutine c)
        {
            if (Time.frameCount <= c.yieldFrame) return false;
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.now >= c.resumeAt - Epsilon;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.OrderBy(c => c.waitSeq).ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (endOfFrame ? c.wait is WaitForEndOfFrame : Due(c)) RunCoroutine(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, mb)) c.done = true;
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add((obj, Time.now + delay));
        }

        static void FlushDestroyQueue()
        {
            if (destroyQueue.Count == 0) return;
            var due = new List<Object>();
            for (int i = destroyQueue.Count - 1; i >= 0; i--)
            {
                if (destroyQueue[i].at > Time.now + Epsilon) continue;
                due.Insert(0, destroyQueue[i].obj);
                destroyQueue.RemoveAt(i);
            }
            foreach (Object obj in due) DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyTree(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb && mb.awoken && !c.gameObject.IsPrefab)
                    {
                        if (mb.enabledValue && c.gameObject.activeInHierarchy) Send(mb, Messages.Of(mb).OnDisable);
                        Send(mb, Messages.Of(mb).OnDestroy);
                        StopCoroutines(mb);
                    }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject root)
        {
            var all = new List<GameObject>();
            CollectTree(root, all);
            if (!root.IsPrefab)
            {
                foreach (GameObject go in all)
                    if (go.activeInHierarchy)
                        foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                            if (mb.awoken && mb.enabledValue && !mb.destroyed) Send(mb, Messages.Of(mb).OnDisable);
                foreach (GameObject go in all)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                        if (mb.awoken && !mb.destroyed) Send(mb, Messages.Of(mb).OnDestroy);
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) StopCoroutines(mb);
                }
                go.destroyed = true;
            }
            Transform t = root.transformValue;
            if (!(t.parentValue is null))
            {
                root.sceneData = root.Scene;
                t.parentValue.children.Remove(t);
                t.parentValue = null;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transformValue.children.ToArray()) CollectTree(child.gameObject, all);
        }

        internal sealed class Messages
        {
            internal sealed class Message
            {
                public MethodInfo method;
                public bool takesArg;
            }

            static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

            public Message Awake, OnEnable, OnDisable, Start, Update, FixedUpdate, LateUpdate, OnDestroy;
            public Message OnTriggerEnter, OnTriggerStay, OnTriggerExit;

            public static Messages Of(MonoBehaviour mb)
            {
                Type t = mb.GetType();
                if (cache.TryGetValue(t, out Messages m)) return m;
                m = new Messages
                {
                    Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), OnDisable = Find(t, "OnDisable"),
                    Start = Find(t, "Start"), Update = Find(t, "Update"), FixedUpdate = Find(t, "FixedUpdate"),
                    LateUpdate = Find(t, "LateUpdate"), OnDestroy = Find(t, "OnDestroy"),
                    OnTriggerEnter = Find(t, "OnTriggerEnter"), OnTriggerStay = Find(t, "OnTriggerStay"),
                    OnTriggerExit = Find(t, "OnTriggerExit"),
                };
                cache[t] = m;
                return m;
            }

            static Message Find(Type t, string name)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(flags))
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1)
                            return new Message { method = mi, takesArg = mi.GetParameters().Length == 1 };
                return null;
            }
        }
    }

    public static class Time
    {
        internal static double now, realtime;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get { return (float)realtime; } }
        /// <summary>
        /// Advances by frameStep on each Step, exactly as unscaledTime does, with no link to the
        /// wall clock that Unity's value reads.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)realtime; } }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Engine.Step ignores this value: FixedUpdate and the physics step follow the frame's
        /// deltaTime, whereas in Unity it sets the fixed step.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        /// <summary>
        /// Each frame lasts exactly step seconds of unscaled time, rather than Unity's measured
        /// frame duration. For example, with frameStep 0.02 and timeScale 0.5, time gains 0.01 per
        /// Step while unscaledTime gains 0.02.
        /// </summary>
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            now += deltaTime;
            realtime += step;
        }

        internal static void Reset()
        {
            now = realtime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
