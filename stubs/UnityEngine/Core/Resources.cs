// Stand-in for Unity's Resources and its asset types: TextAsset from the files under
// Application.dataPath/Resources, GameObject from the host's prefab registry, and blank placeholders
// for art (Sprite, AudioClip, Texture2D), since no art exists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public byte[] bytes { get { return (byte[])data.Clone(); } }

        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }

        public override string ToString() { return text; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        /// <summary>
        /// This is always 1 second here, while Unity gives the clip's real length.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".xml", ".bytes", ".json" };
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        public static void RegisterPrefab(string path, GameObject prefab) { prefabs[path] = prefab; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            prefabs.TryGetValue(path, out GameObject prefab);
            if (type == typeof(GameObject) || (type == typeof(Object) && !(prefab is null)))
                return prefab;
            if (typeof(Component).IsAssignableFrom(type))
                return prefab?.GetComponent(type);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
                return null;
            }
            // Unity returns null for a path with no asset, but here any concrete Object type such
            // as Sprite gets a blank instance, made once per path and type and then reused.
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            if (!placeholders.TryGetValue((path, type), out Object asset))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                placeholders[(path, type)] = asset;
            }
            return asset;
        }

    }
}
