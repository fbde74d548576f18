// Stand-in for the Unity engine (UnityEngine): Debug logging (quiet unless Host.Verbose) and the script attributes.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { if (Host.Verbose) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (Host.Verbose) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        /// <summary>
        /// Draws nothing here, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }
}
