// Stand-in for the Unity engine's input and immediate-mode GUI (UnityEngine.Input, Touch, KeyCode,
// GUI, GUILayout, Gizmos). The device is the host: EngineHost sets axes, buttons, keys and touches,
// and clicks OnGUI buttons by label. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only three of Unity's key codes exist here, and they keep Unity's numbers.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Menu = 319
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> s_held = new HashSet<string>();
        static readonly HashSet<string> s_heldLastFrame = new HashSet<string>();
        static readonly HashSet<string> s_down = new HashSet<string>();
        internal static Touch[] s_touches = new Touch[0];
        internal static string[] s_joysticks = new string[0];

        /// <summary>A control is "down" on the frame it is first seen held.</summary>
        internal static void BeginFrame()
        {
            s_down.Clear();
            foreach (string control in s_held)
            {
                if (!s_heldLastFrame.Contains(control))
                {
                    s_down.Add(control);
                }
            }
            s_heldLastFrame.Clear();
            s_heldLastFrame.UnionWith(s_held);
        }

        internal static void Clear()
        {
            s_axes.Clear();
            s_held.Clear();
            s_heldLastFrame.Clear();
            s_down.Clear();
            s_touches = new Touch[0];
            s_joysticks = new string[0];
        }

        internal static string Key(KeyCode key) { return "key:" + key; }
        internal static string Mouse(int button) { return "mouse:" + button; }

        /// <summary>
        /// Gives the host's value with no smoothing, and 0 for a name never set, where Unity throws
        /// an ArgumentException for an axis missing from the input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return s_axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>
        /// A button name that was never set gives false here, where Unity throws.
        /// </summary>
        public static bool GetButton(string buttonName) { return s_held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_down.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return s_held.Contains(Key(key)); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(Key(key)); }
        public static bool GetMouseButtonDown(int button) { return s_down.Contains(Mouse(button)); }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static int touchCount { get { return s_touches.Length; } }
        public static string[] GetJoystickNames() { return (string[])s_joysticks.Clone(); }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    /// <summary>A button returns true once, in the OnGUI after the host clicked its label.</summary>
    public static class GUI
    {
        internal static readonly List<string> s_clicks = new List<string>();

        internal static bool Pressed(string text)
        {
            return s_clicks.Remove(text);
        }

        /// <summary>
        /// The rectangle is ignored and nothing is drawn. The first button carrying a clicked label
        /// uses up that one click.
        /// </summary>
        public static bool Button(Rect position, string text) { return Pressed(text); }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }

    public static class Gizmos
    {
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}
