// Stand-in for Unity's GameObject: components, active state, tag and layer, Find among active scene objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformValue;
        internal bool activeSelfValue = true;
        internal string tagValue = "Untagged";
        internal bool isPrefabRoot;
        internal SceneManagement.SceneData sceneData;

        /// <summary>
        /// A plain field that takes any int, whereas Unity rejects layers outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneData = SceneManagement.SceneManager.TargetScene;
            Attach(new Transform());
            Engine.gameObjects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return transformValue; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformValue; !(t is null); t = t.parentValue)
                    if (!t.gameObject.activeSelfValue) return false;
                return true;
            }
        }

        internal bool IsPrefab { get { return transformValue.root.gameObject.isPrefabRoot; } }

        internal SceneManagement.SceneData Scene { get { return transformValue.root.gameObject.sceneData; } }

        public string tag
        {
            get { return tagValue; }
            // Any string is accepted and null becomes Untagged, whereas Unity throws for a tag
            // that is not defined in its tag list.
            set { tagValue = value ?? "Untagged"; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            Engine.Propagate(this, was, activeInHierarchy);
        }

        internal void Attach(Component c)
        {
            c.gameObjectValue = this;
            if (c is Transform t)
            {
                transformValue = t;
                components.Insert(0, t);
            }
            else components.Add(c);
            Engine.Register(c);
        }

        internal Transform ReplaceTransform(Type type)
        {
            Transform old = transformValue;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.gameObjectValue = this;
            t.CopyFrom(old);
            components[components.IndexOf(old)] = t;
            transformValue = t;
            old.destroyed = true;
            return t;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(transformValue)) return transformValue;
                return ReplaceTransform(componentType);
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && GetComponent(needed) is null) AddComponent(needed);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T found) return found;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return Collect(typeof(T), includeInactive).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Collect(typeof(T), includeInactive).OfType<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Collect(type, includeInactive).ToArray();
        }

        List<Component> Collect(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            Collect(this, type, includeInactive || activeInHierarchy, includeInactive, result);
            return result;
        }

        static void Collect(GameObject go, Type type, bool active, bool includeInactive, List<Component> result)
        {
            if (!active && !includeInactive) return;
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) result.Add(c);
            foreach (Transform child in go.transformValue.children)
                if (!child.destroyed)
                    Collect(child.gameObject, type, active && child.gameObject.activeSelfValue, includeInactive, result);
        }

        static IEnumerable<GameObject> SceneObjects()
        {
            return Engine.gameObjects.ToArray().Where(g => !g.destroyed && !g.IsPrefab && g.activeInHierarchy);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in SceneObjects())
                {
                    if (!(root.transformValue.parentValue is null) || root.name != parts[0]) continue;
                    Transform found = parts.Length > 1 ? root.transformValue.Find(parts[1]) : root.transformValue;
                    if (!(found is null) && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return SceneObjects().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return SceneObjects().Where(g => g.tagValue == tag).ToArray();
        }
    }
}
