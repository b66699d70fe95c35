// Stand-in for Unity's Light, Projector, Canvas and CanvasGroup: plain state, no rendering.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Projector : Behaviour
    {
        public float orthographicSize { get; set; } = 2f;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }
}
