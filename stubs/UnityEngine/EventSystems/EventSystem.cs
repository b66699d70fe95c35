// Stand-in for Unity's UnityEngine.EventSystems EventSystem: no pointer is ever over UI here.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem fallback;

        public static EventSystem current => fallback ??= new EventSystem();

        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
