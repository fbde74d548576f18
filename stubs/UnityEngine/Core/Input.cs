// Stand-in for the Unity engine (UnityEngine): keys, mouse buttons and position as the host sets them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Return = 13, Escape = 27, C = 99, Q = 113, V = 118 }

    public static class Input
    {
        // Held keys and mouse buttons, plus the presses and releases of the current frame (cleared after it).
        static readonly HashSet<object> held = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(button); }

        static void Set(object what, bool pressed)
        {
            if (pressed && held.Add(what)) down.Add(what);
            if (!pressed && held.Remove(what)) up.Add(what);
        }
        internal static void Set(KeyCode key, bool pressed) { Set((object)key, pressed); }
        internal static void SetMouse(int button, bool pressed) { Set((object)button, pressed); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { EndFrame(); held.Clear(); mousePosition = Vector3.zero; }
    }
}
