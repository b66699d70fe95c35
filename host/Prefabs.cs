// The prefabs the scripts load through Resources, registered by their exact paths: what Unity's
// prefab files would hold as far as the scripts look it up (children by name, components, bound
// fields). Art is left out; renderers and particle systems are plain stand-ins.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Prefabs
    {
        static bool registered;
        static readonly HashSet<string> paths = new HashSet<string>();

        public static void RegisterAll()
        {
            if (registered)
            {
                return;
            }
            registered = true;
            _RegisterUI();
            _RegisterUnits();
            _RegisterTurrets();
            _RegisterTiles();
            _RegisterConsumables();
            _RegisterObstacles();
        }

        /// <summary>
        /// A prefab named after the path's last part, registered under the whole path.
        /// </summary>
        static GameObject NewPrefab(string path)
        {
            GameObject prefab = Engine.NewPrefab(path.Substring(path.LastIndexOf('/') + 1));
            Resources.RegisterPrefab(path, prefab);
            paths.Add(path);
            return prefab;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>
        /// The component of that type, added when missing (RequireComponent may have added it).
        /// </summary>
        static T Add<T>(GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        static Text TextChild(GameObject parent, string name)
        {
            return Add<Text>(Child(parent, name));
        }

        static Image ImageChild(GameObject parent, string name)
        {
            return Add<Image>(Child(parent, name));
        }

        static BoxCollider Box(GameObject gameObject, Vector3 center, Vector3 size, bool trigger = false)
        {
            BoxCollider box = Add<BoxCollider>(gameObject);
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        static Rigidbody Kinematic(GameObject gameObject)
        {
            Rigidbody body = Add<Rigidbody>(gameObject);
            body.isKinematic = true;
            body.useGravity = false;
            return body;
        }

        static MeshRenderer Mesh(GameObject gameObject)
        {
            Add<MeshFilter>(gameObject);
            return Add<MeshRenderer>(gameObject);
        }
    }
}
