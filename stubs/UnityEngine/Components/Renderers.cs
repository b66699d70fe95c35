// Stand-in for Unity's Renderer, MeshRenderer, MeshFilter, Mesh, LineRenderer and TrailRenderer: plain state, no rendering.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity uses the rendered geometry's world bounds; this stub uses the transform's position
        /// and lossy scale.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh ??= new Mesh(); set => m_Mesh = value; }
        /// <summary>
        /// Unlike Unity, reading mesh makes no per-filter copy.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => m_Mesh = value; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, System.Math.Max(0, value));
        }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPositions(Vector3[] newPositions)
        {
            for (int i = 0; i < newPositions.Length && i < positions.Length; i++) positions[i] = newPositions[i];
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }
}
