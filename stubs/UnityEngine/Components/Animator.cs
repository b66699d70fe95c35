// Stand-in for Unity's Animator and legacy Animation: parameters and a current state on game time, nothing animated.
// The host gives an Animator its controller with AddTransition: a trigger enters a state for some seconds, then "Idle".
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public int shortNameHash => Animator.StringToHash(name);
        public int fullPathHash => Animator.StringToHash("Base Layer." + name);
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        const string DefaultState = "Idle";

        Dictionary<string, (string state, float seconds)> m_Transitions = new Dictionary<string, (string, float)>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state = DefaultState;
        float stateStart, stateLength;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public void AddTransition(string trigger, string state, float seconds) => m_Transitions[trigger] = (state, seconds);

        public void SetBool(string name, bool value) => bools[name] = value;

        public void SetTrigger(string name)
        {
            if (!m_Transitions.TryGetValue(name, out var t)) return;
            state = t.state;
            stateStart = Time.time;
            stateLength = t.seconds;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (state != DefaultState && Time.time >= stateStart + stateLength)
            {
                stateStart += stateLength;
                state = DefaultState;
                stateLength = 1f;
            }
            float length = state == DefaultState ? 1f : stateLength;
            return new AnimatorStateInfo { name = state, length = length, normalizedTime = (Time.time - stateStart) / length };
        }

        public AnimatorControllerParameter[] parameters =>
            m_Transitions.Keys.Select(k => new AnimatorControllerParameter { name = k, type = AnimatorControllerParameterType.Trigger })
                .Concat(bools.Keys.Where(k => !m_Transitions.ContainsKey(k))
                    .Select(k => new AnimatorControllerParameter { name = k, type = AnimatorControllerParameterType.Bool }))
                .ToArray();
    }

    public class Animation : Behaviour
    {
        string playing;

        public bool isPlaying => playing != null;
        public bool Play(string animation) { playing = animation; return true; }
        public void Stop() { playing = null; }
    }
}
