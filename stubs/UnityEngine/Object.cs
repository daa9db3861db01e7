// Stand-in for Unity's objects and components (UnityEngine.CoreModule): GameObject, Component,
// Transform, Behaviour, MonoBehaviour and ScriptableObject, with the lifecycle messages that
// PlayerLoop sends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        private static bool Dead(Object o) => o is null || o._destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && Dead(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => PlayerLoop.QueueDestroy(obj);

        public static void DestroyImmediate(Object obj) => PlayerLoop.DestroyNow(obj);

        /// <summary>
        /// Only components are searched here, so a T of GameObject or ScriptableObject gives null,
        /// whereas Unity's FindObjectOfType also finds objects of those types.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object =>
            PlayerLoop.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().FirstOrDefault();

        /// <summary>Copies the GameObject of original with its children and components; references
        /// inside the copied hierarchy point at the copies.</summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            // Only fields that hold an Object directly are pointed at the copies. A list or array
            // of references, and any other reference-type field, stays shared with the original,
            // and private fields without SerializeField are copied as well. Unity instead rebuilds
            // each serialized field of the copy and leaves the rest at their initial values.
            foreach (var c in map.Values.OfType<Component>())
            {
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped))
                        {
                            f.SetValue(c, mapped);
                        }
                    }
                }
            }
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            PlayerLoop.Activate(copy);
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            // Every copy keeps its source's name here, whereas Unity appends "(Clone)" to the name
            // of the root copy.
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, _activeSelf = source._activeSelf, _pending = true };
            map[source] = copy;
            copy._components.Clear();
            foreach (var c in source._components)
            {
                var cc = c.Copy();
                cc.gameObject = copy;
                if (cc is Transform t)
                {
                    copy.transform = t;
                }
                if (cc is MonoBehaviour m)
                {
                    PlayerLoop.Behaviours.Add(m);
                }
                copy._components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The instance is only constructed here, whereas Unity's CreateInstance also sends Awake
        /// and OnEnable to the new object.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _pending;
        internal Scene _scene;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }

        /// <summary>A RectTransform among the components takes the place of the Transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _scene = SceneManager.SceneForNewObjects;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            _components.Add(transform);
            PlayerLoop.Objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !_pending && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Scene scene => transform.parent == null ? _scene : transform.parent.gameObject.scene;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            var before = PlayerLoop.ActiveBehaviours(this);
            _activeSelf = value;
            PlayerLoop.Toggle(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type) == null)
                {
                    AddComponent(r.m_Type);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour m)
            {
                PlayerLoop.Behaviours.Add(m);
            }
            PlayerLoop.Wake(c);
            return c;
        }

        public Component GetComponent(Type type) => _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);
        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault(c => !(c as Object)._destroyed);

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default;
            }
            var own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public bool CompareTag(string value) => tag == value;

        /// <summary>Calls the method of that name on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var m in _components.OfType<MonoBehaviour>().ToList())
            {
                PlayerLoop.Call(m, methodName, value);
            }
        }

        /// <summary>SendMessage on this object and every active child below it.</summary>
        public void BroadcastMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            SendMessage(methodName, value);
            foreach (Transform child in transform.Cast<Transform>().ToList())
            {
                child.gameObject.BroadcastMessage(methodName, value);
            }
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => PlayerLoop.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        internal virtual Component Copy() => (Component)MemberwiseClone();

        public bool CompareTag(string value) => gameObject.CompareTag(value);
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        public void BroadcastMessage(string methodName, object value = null) => gameObject.BroadcastMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                var before = PlayerLoop.ActiveBehaviours(gameObject);
                _enabled = value;
                PlayerLoop.Toggle(gameObject, before);
            }
        }

        public bool isActiveAndEnabled => _enabled && !_destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy._awoken = copy._started = false;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        /// <summary>Calls the method of that name after time seconds.</summary>
        public void Invoke(string methodName, float time) => PlayerLoop.Invoke(this, methodName, time);

        public void CancelInvoke(string methodName) => PlayerLoop.CancelInvoke(this, methodName);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        internal override Component Copy()
        {
            var copy = (Transform)base.Copy();
            copy._parent = null;
            copy._children = new List<Transform>();
            return copy;
        }

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

        /// <summary>
        /// A transform without a parent is left where it is here, whereas Unity moves a root object
        /// to the end of its scene's root order.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent._children.Add(this);
            }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var before = PlayerLoop.ActiveBehaviours(gameObject);
            var position = this.position;
            var rotation = this.rotation;
            _parent?._children.Remove(this);
            _parent = newParent;
            _parent?._children.Add(this);
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
            }
            PlayerLoop.Toggle(gameObject, before);
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// Transforms carry no scale here, so points and positions ignore it, whereas Unity's
        /// TransformPoint and InverseTransformPoint also apply the hierarchy's lossy scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        /// <summary>Turns by angle degrees about the axis through point, moving and rotating.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal object _wait;
        internal long _resumeAt;
        internal bool _done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    /// <summary>AddComponent adds the required component first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;

        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
