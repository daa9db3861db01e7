// Stand-in for Unity's scene manager (UnityEngine.SceneManagement). Scenes are not written: a
// loaded scene starts empty and the host fills it from sceneLoaded; the objects created while a
// scene is being filled, or is the active one, belong to it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData _data;

        public string name => _data?.Name ?? "";
        public bool isLoaded => _data != null && _data.Loaded;
    }

    internal sealed class SceneData
    {
        internal string Name;
        internal bool Loaded;
    }

    public static class SceneManager
    {
        private static readonly List<Scene> _scenes = new List<Scene>();
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, bool unload)> _pending = new List<(string, LoadSceneMode, AsyncOperation, bool)>();
        private static Scene _active;
        private static Scene? _filling;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager() => Reset();

        internal static Scene SceneForNewObjects => _filling ?? _active;

        public static int sceneCount => _scenes.Count;
        public static Scene GetSceneAt(int index) => _scenes[index];
        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        /// <summary>Done in the next frame. Single replaces the loaded scenes and becomes active;
        /// Additive leaves the active scene as it is.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            // Any name loads here, as an empty scene, while Unity loads only scenes added to the
            // build settings.
            _pending.Add((sceneName, mode, op, false));
            return op;
        }

        /// <summary>Null when that scene isn't loaded or is the only one.</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (_scenes.Count < 2 || !_scenes.Any(s => s.name == sceneName))
            {
                return null;
            }
            var op = new AsyncOperation();
            _pending.Add((sceneName, LoadSceneMode.Single, op, true));
            return op;
        }

        internal static void Update()
        {
            var work = _pending.ToList();
            _pending.Clear();
            foreach (var (name, mode, op, unload) in work)
            {
                if (unload)
                {
                    Unload(_scenes.FirstOrDefault(s => s.name == name));
                }
                else
                {
                    if (mode == LoadSceneMode.Single)
                    {
                        _scenes.ToList().ForEach(Unload);
                    }
                    var scene = new Scene { _data = new SceneData { Name = name, Loaded = true } };
                    _scenes.Add(scene);
                    if (mode == LoadSceneMode.Single)
                    {
                        _active = scene;
                    }
                    _filling = scene;
                    sceneLoaded?.Invoke(scene, mode);
                    _filling = null;
                }
                op.isDone = true;
            }
        }

        private static void Unload(Scene scene)
        {
            if (scene._data == null || !_scenes.Remove(scene))
            {
                return;
            }
            scene._data.Loaded = false;
            foreach (var g in PlayerLoop.Objects.Where(g => g.transform.parent == null && g.scene._data == scene._data).ToList())
            {
                PlayerLoop.DestroyNow(g);
            }
            if (_active._data == scene._data && _scenes.Count > 0)
            {
                _active = _scenes[0];
            }
        }

        internal static void Reset()
        {
            _scenes.Clear();
            _pending.Clear();
            _filling = null;
            _active = new Scene { _data = new SceneData { Name = "", Loaded = true } };
            _scenes.Add(_active);
        }
    }
}
