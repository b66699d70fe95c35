// Stand-in for Unity's Camera and Screen: a perspective (or orthographic) projection of the camera's
// transform onto a fixed 1280 x 720 screen; nothing is rendered.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? aspectValue;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        public float aspect
        {
            get { return aspectValue ?? (float)Screen.width / Screen.height; }
            // Unity clears this override with ResetAspect; this stub has none, so once set it
            // stays.
            set { aspectValue = value; }
        }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.gameObjects.ToArray())
                {
                    if (go.destroyed || go.tagValue != "MainCamera" || go.IsPrefab || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (!(cam is null) && cam.enabled) return cam;
                }
                return null;
            }
        }

        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float depth = local.z;
            float hh = HalfHeight(orthographic ? 1f : depth);
            if (hh == 0f) hh = 1e-6f;
            float hw = hh * aspect;
            return new Vector3((local.x / hw + 1f) * 0.5f * Screen.width, (local.y / hh + 1f) * 0.5f * Screen.height, depth);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
            if (orthographic)
            {
                var offset = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane);
                return new Ray(t.position + t.rotation * offset, t.forward);
            }
            float hh = HalfHeight(1f);
            var dir = new Vector3(nx * hh * aspect, ny * hh, 1f);
            Vector3 worldDir = t.rotation * dir;
            return new Ray(t.position + worldDir * nearClipPlane, worldDir);
        }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}
