// Stand-in for Unity's physics (UnityEngine.PhysicsModule): rigidbodies that integrate forces and
// velocity every fixed step (no built-in gravity, no collision response), and raycasts against
// axis-aligned BoxColliders.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public struct LayerMask
    {
        private static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        private static readonly string[] _layers = _names.Concat(new string[26]).ToArray();

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static string LayerToName(int layer) => _layers[layer] ?? "";

        /// <summary>Stand-in only: the project settings' part, naming a layer.</summary>
        public static void SetLayerName(int layer, string name) => _layers[layer] = name;
    }

    public class Collider : Component { }

    public class CharacterController : Collider { }

    /// <summary>An axis-aligned box around its center, whatever the object's rotation.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
        private bool _sleeping;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                _sleeping = false;
                // Velocity changes at once here, while Unity collects added forces and applies
                // them in the next physics step, so a velocity read right after AddForce does not
                // show them there.
                velocity += Change(force, mode);
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);

        /// <summary>The inertia is taken as the mass about every axis.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                _sleeping = false;
                angularVelocity += Change(transform.TransformDirection(torque), mode);
            }
        }

        public void Sleep()
        {
            velocity = angularVelocity = Vector3.zero;
            _sleeping = true;
        }

        public void WakeUp() => _sleeping = false;

        private Vector3 Change(Vector3 f, ForceMode mode) => mode switch
        {
            ForceMode.Force => f / mass * Time.deltaTime,
            ForceMode.Acceleration => f * Time.deltaTime,
            ForceMode.Impulse => f / mass,
            _ => f,
        };

        internal void Step(float dt)
        {
            if (isKinematic || _sleeping || !gameObject.activeInHierarchy)
            {
                return;
            }
            // No drag or angular drag is applied here, so a body keeps its velocities until
            // something changes them; Unity damps angular velocity by angularDrag, 0.05 by
            // default.
            position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
            {
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity) * transform.rotation;
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// Read-only here, while in Unity Physics.gravity can be set by scripts.
        /// </summary>
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);

        internal static void Simulate(float dt)
        {
            foreach (var body in PlayerLoop.Objects.SelectMany(g => g._components).OfType<Rigidbody>().ToList())
            {
                body.Step(dt);
            }
        }

        /// <summary>The nearest BoxCollider on the layers of the mask that the ray enters within
        /// maxDistance; a box the ray starts inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var dir = direction.normalized;
            float best = maxDistance;
            foreach (var box in PlayerLoop.Objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g._components).OfType<BoxCollider>())
            {
                var c = box.transform.TransformPoint(box.center);
                // The size is used unscaled here, while Unity scales a BoxCollider's size by its
                // transform's scale.
                var h = box.size / 2;
                if (Enter(origin, dir, c - h, c + h, out float t) && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = box, point = origin + dir * t };
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float near = 0, far = float.PositiveInfinity;
            bool inside = true;
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(d, i), lo = Axis(min, i), hi = Axis(max, i);
                inside &= oi > lo && oi < hi;
                if (Math.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            t = near;
            return !inside && near <= far;
        }

        private static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    }
}
