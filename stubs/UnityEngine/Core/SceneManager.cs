// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and AsyncOperation:
// scenes are builders the host registers by name; loading one runs its builder, then Awake/OnEnable.
// As in Unity, LoadScene takes effect at the start of the next frame; the host loads the first scene at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action onDone;
        internal int frames;

        public float progress { get; internal set; }
        public bool isDone { get; private set; }

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        public string name;
        public int buildIndex;
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data?.name; } }
        public int buildIndex { get { return data?.buildIndex ?? -1; } }
    }

    public static class SceneManager
    {
        const int AsyncFrames = 3;

        static readonly Dictionary<string, (Action build, int index)> builders = new Dictionary<string, (Action, int)>();
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        static readonly List<(string name, LoadSceneMode mode)> queued = new List<(string, LoadSceneMode)>();
        static readonly Stack<SceneData> building = new Stack<SceneData>();
        static SceneData active;

        internal static readonly SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };

        public static event Action<Scene, Scene> activeSceneChanged;

        internal static SceneData TargetScene { get { return building.Count > 0 ? building.Peek() : active; } }

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = (build, builders.TryGetValue(name, out var old) ? old.index : builders.Count);
        }

        public static Scene GetActiveScene() { return new Scene(active); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // For an unknown scene name Unity logs an error and does not throw, but this stub
            // throws ArgumentException.
            if (!builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
            queued.Add((sceneName, mode));
        }

        /// <summary>Host-facing: loads a scene now, as the engine loads the first scene.</summary>
        public static void LoadSceneNow(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.TryGetValue(sceneName, out var entry))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
            SceneData previous = active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.gameObjects.ToArray())
                    if (!go.destroyed && go.transformValue.parentValue is null && !go.isPrefabRoot && go.sceneData != dontDestroyScene)
                        Engine.DestroyNow(go);
            }
            var scene = new SceneData { name = sceneName, buildIndex = entry.index };
            if (mode == LoadSceneMode.Single) active = scene;
            building.Push(scene);
            Engine.BeginBatch();
            try
            {
                entry.build();
            }
            finally
            {
                building.Pop();
                Engine.EndBatch();
            }
            if (mode == LoadSceneMode.Single)
                activeSceneChanged?.Invoke(new Scene(previous), new Scene(scene));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
            var op = new AsyncOperation();
            op.onDone = () => LoadSceneNow(sceneName, mode);
            pending.Add(op);
            return op;
        }

        internal static void UpdateAsync()
        {
            while (queued.Count > 0)
            {
                var (name, mode) = queued[0];
                queued.RemoveAt(0);
                LoadSceneNow(name, mode);
            }
            foreach (AsyncOperation op in pending.ToArray())
            {
                op.frames++;
                // In Unity, progress follows real loading, but here an async load takes a fixed
                // three calls: progress reads 0.3, then 0.6, and the third call loads the scene
                // and sets progress to 1 and isDone.
                op.progress = Math.Min(0.9f, op.frames * 0.3f);
                if (op.frames < AsyncFrames) continue;
                pending.Remove(op);
                op.onDone();
                op.Complete();
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            queued.Clear();
            building.Clear();
            active = null;
        }
    }
}
