// Stand-in for Unity's plain engine types (UnityEngine.CoreModule, AnimationModule, AudioModule):
// the log, PlayerPrefs, Animator, audio, camera and asset types, holding what the scripts set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Log to standard output; warnings and errors to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Kept in memory.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static string GetString(string key) => _values.TryGetValue(key, out var v) ? v : "";
        public static void SetString(string key, string value) => _values[key] = value;
        public static void DeleteAll() => _values.Clear();
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string _name;

        public bool IsName(string name) => _name == name;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private string _state;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// Any parameter name is accepted and stored here, whereas Unity logs a warning when the
        /// controller does not declare the parameter.
        /// </summary>
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out var v) ? (float)v : 0f;

        /// <summary>Moves toward value, reaching it in about dampTime seconds.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            SetFloat(name, dampTime <= 0 ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime));
        }

        /// <summary>
        /// The state changes at once here, so GetCurrentAnimatorStateInfo reports it in the same
        /// frame, whereas Unity applies Play at the animator's next update.
        /// </summary>
        public void Play(string stateName) => _state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { _name = _state };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => PlayerLoop.Objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Renderer : Component { }
    public class Material : Object { }
    public class Sprite : Object { }
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Only the size is kept, and no pixel data is allocated.
        /// </summary>
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
}
