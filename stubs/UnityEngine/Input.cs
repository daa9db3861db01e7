// Stand-in for Unity's input (UnityEngine.InputLegacyModule, the Input System's InputValue) and the
// cursor. The setters marked stand-in only do the device's part.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { C = 99, E = 101, P = 112, Q = 113 }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Input
    {
        private static readonly Dictionary<object, int> _held = new Dictionary<object, int>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => _held.ContainsKey(key);

        /// <summary>True in the first frame the key is held.</summary>
        public static bool GetKeyDown(KeyCode key) => _held.TryGetValue(key, out int frame) && frame == Time.frameCount;
        public static bool GetButton(string buttonName) => _held.ContainsKey(buttonName);
        public static bool GetMouseButton(int button) => _held.ContainsKey(button);
        public static float GetAxisRaw(string axisName) => _axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>Stand-in only: holds or releases a key from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool held) => Set(key, held);

        /// <summary>Stand-in only: holds or releases a virtual button.</summary>
        public static void SetButton(string buttonName, bool held) => Set(buttonName, held);

        /// <summary>Stand-in only: holds or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool held) => Set(button, held);

        /// <summary>Stand-in only: sets an axis.</summary>
        public static void SetAxis(string axisName, float value) => _axes[axisName] = value;

        private static void Set(object control, bool held)
        {
            if (!held)
            {
                _held.Remove(control);
            }
            else if (!_held.ContainsKey(control))
            {
                _held[control] = Time.frameCount + 1;
            }
        }

        internal static void Reset()
        {
            _held.Clear();
            _axes.Clear();
        }
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>The value an input action sends with its message.</summary>
    public class InputValue
    {
        private readonly object _value;

        /// <summary>Stand-in only: the Input System's part.</summary>
        public InputValue(object value) { _value = value; }

        public T Get<T>() => (T)_value;
    }
}
