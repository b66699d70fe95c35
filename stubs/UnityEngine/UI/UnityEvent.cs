// Stand-in for Unity's UnityEngine.Events UnityAction and UnityEvent: runtime listeners called in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.RemoveAll(l => l == call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}
