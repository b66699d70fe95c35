// Stand-in for Unity's Input: the mouse button and position, set by the host for one frame; no key is ever pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightCommand = 309,
        LeftCommand = 310,
    }

    public static class Input
    {
        static readonly HashSet<int> buttonsNext = new HashSet<int>(), buttons = new HashSet<int>();
        static Vector3? positionNext;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return buttons.Contains(button); }
        /// <summary>
        /// Both key queries return false for every key in this stub, whereas Unity reports the real
        /// keyboard state.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKey(KeyCode key) { return false; }

        public static void SetMouseButtonDown(int button, Vector3 screenPosition)
        {
            buttonsNext.Add(button);
            positionNext = screenPosition;
        }

        internal static void BeginFrame()
        {
            buttons.UnionWith(buttonsNext);
            buttonsNext.Clear();
            if (positionNext.HasValue) mousePosition = positionNext.Value;
            positionNext = null;
        }

        internal static void EndFrame()
        {
            buttons.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            buttonsNext.Clear();
            positionNext = null;
            mousePosition = new Vector3(0f, 0f, 0f);
        }
    }
}
