// Stand-in for Unity's player loop (UnityEngine.CoreModule): frames of a fixed 0.02 s that send
// the lifecycle messages, step physics, resume coroutines and due Invokes, run await
// continuations on the main thread and destroy objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Always the fixed 0.02 s here; in Unity deltaTime varies from frame to frame and gives
        /// fixedDeltaTime only inside FixedUpdate.
        /// </summary>
        public static float deltaTime => PlayerLoop.Step;
        public static int frameCount { get; internal set; }
    }

    /// <summary>Stand-in only: the host's frame loop, which Unity runs by itself.</summary>
    public static class PlayerLoop
    {
        internal const float Step = 0.02f;
        private const long StepMicros = 20000;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, long due)> _invokes = new List<(MonoBehaviour, string, long)>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly MainThreadContext _context = new MainThreadContext();
        private static long _now;

        /// <summary>Stand-in only: runs one frame.</summary>
        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
            _now += StepMicros;
            Time.time = _now / 1e6f;
            Time.frameCount++;
            SceneManager.Update();
            foreach (var m in Live().Where(m => !m._started))
            {
                m._started = true;
                Call(m, "Start");
            }
            // Exactly one FixedUpdate per frame here, while Unity runs as many fixed steps as the
            // elapsed time needs, none in some frames and several in others.
            foreach (var m in Live().Where(m => m._started))
            {
                Call(m, "FixedUpdate");
            }
            Physics.Simulate(Step);
            foreach (var m in Live().Where(m => m._started))
            {
                Call(m, "Update");
            }
            foreach (var i in _invokes.Where(i => i.due <= _now).ToList())
            {
                _invokes.Remove(i);
                if (!i.owner._destroyed)
                {
                    Call(i.owner, i.method);
                }
            }
            foreach (var c in _coroutines.ToList())
            {
                if (c._owner._destroyed)
                {
                    c._done = true;
                }
                else if (!c._done && Ready(c))
                {
                    Advance(c);
                }
            }
            _coroutines.RemoveAll(c => c._done);
            _context.Run();
            while (_destroyQueue.Count > 0)
            {
                var o = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        /// <summary>Stand-in only: runs frames for that many seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>Stand-in only: clears objects, scenes, time, input and PlayerPrefs (for tests).</summary>
        public static void Reset()
        {
            foreach (var g in Objects)
            {
                g._destroyed = true;
                g._components.ForEach(c => c._destroyed = true);
            }
            Objects.Clear();
            Behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroyQueue.Clear();
            _now = 0;
            Time.time = 0;
            Time.frameCount = 0;
            SceneManager.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
        }

        private static List<MonoBehaviour> Live() => Behaviours.Where(m => m.isActiveAndEnabled).ToList();

        /// <summary>Calls the method of that name, found up the class hierarchy, private ones
        /// included; an exception is logged, as Unity does.</summary>
        internal static void Call(MonoBehaviour m, string name, object arg = null)
        {
            var type = m.GetType();
            if (!_methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                _methods[(type, name)] = method;
            }
            try
            {
                // The returned value is dropped, so an IEnumerator Start never runs its body here,
                // while Unity runs such a Start as a coroutine.
                method?.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        private static IEnumerable<GameObject> Hierarchy(GameObject g) =>
            new[] { g }.Concat(g.transform._children.ToList().SelectMany(t => Hierarchy(t.gameObject)));

        internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject g) =>
            new HashSet<MonoBehaviour>(Hierarchy(g).SelectMany(x => x._components).OfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled));

        /// <summary>After an activity change: Awake, OnEnable or OnDisable where it applies.</summary>
        internal static void Toggle(GameObject g, HashSet<MonoBehaviour> before)
        {
            foreach (var m in Hierarchy(g).SelectMany(x => x._components).OfType<MonoBehaviour>().ToList())
            {
                Wake(m, before.Contains(m));
            }
        }

        internal static void Wake(Component c, bool wasActive = false)
        {
            if (!(c is MonoBehaviour m) || m._destroyed)
            {
                return;
            }
            if (!m._awoken && m.gameObject.activeInHierarchy)
            {
                m._awoken = true;
                Call(m, "Awake");
            }
            bool active = m.isActiveAndEnabled;
            if (active && !wasActive)
            {
                Call(m, "OnEnable");
            }
            else if (!active && wasActive)
            {
                Call(m, "OnDisable");
                if (!m.gameObject.activeInHierarchy)
                {
                    StopCoroutines(m);
                }
            }
        }

        internal static void Activate(GameObject g)
        {
            foreach (var x in Hierarchy(g))
            {
                x._pending = false;
            }
            Toggle(g, new HashSet<MonoBehaviour>());
        }

        internal static void QueueDestroy(Object o)
        {
            if (o != null && !_destroyQueue.Contains(o))
            {
                _destroyQueue.Add(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o._destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var c in g._components.ToList())
                {
                    DestroyComponent(c);
                }
                g.transform._parent?._children.Remove(g.transform);
                Objects.Remove(g);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject._components.Remove(c);
            }
            o._destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour m)
            {
                if (m.isActiveAndEnabled)
                {
                    Call(m, "OnDisable");
                }
                if (m._awoken)
                {
                    Call(m, "OnDestroy");
                }
                StopCoroutines(m);
                _invokes.RemoveAll(i => i.owner == m);
                Behaviours.Remove(m);
            }
            c._destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { _owner = owner, _routine = routine };
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner) => _coroutines.ForEach(c => c._done |= c._owner == owner);

        /// <summary>
        /// Any other yielded value, null included, resumes in the next frame after the Updates;
        /// Unity resumes WaitForEndOfFrame at the end of the frame and WaitForFixedUpdate after the
        /// physics step instead.
        /// </summary>
        private static bool Ready(Coroutine c) => c._wait switch
        {
            WaitForSeconds _ => _now >= c._resumeAt,
            AsyncOperation op => op.isDone,
            Coroutine inner => inner._done,
            _ => true,
        };

        private static void Advance(Coroutine c)
        {
            try
            {
                if (!c._routine.MoveNext())
                {
                    c._done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                c._done = true;
                return;
            }
            c._wait = c._routine.Current;
            if (c._wait is WaitForSeconds w)
            {
                c._resumeAt = _now + Micros(w._seconds);
            }
        }

        private static long Micros(float seconds) => (long)Math.Round(seconds * 1e6);

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => _invokes.Add((owner, method, _now + Micros(delay)));

        internal static void CancelInvoke(MonoBehaviour owner, string method) => _invokes.RemoveAll(i => i.owner == owner && i.method == method);

        /// <summary>Runs what awaits post to the main thread inside the frame, as Unity's
        /// synchronization context does.</summary>
        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => _queue.Enqueue((d, state));

            internal void Run()
            {
                for (int n = _queue.Count; n > 0 && _queue.TryDequeue(out var work); n--)
                {
                    work.callback(work.state);
                }
            }
        }
    }
}
