/*
 * Copies a target transform's world position and rotation onto this object, either every frame or
 * once when the follower is marked static. Awake caches this object's transform, and SetPosition
 * relies on it, so retargeting calls must come after Awake. Update does nothing while there is no
 * target or the follower is static.
 */
using UnityEngine;

namespace Pluck
{
    /// <summary>
    /// Makes a local transform object follow a parent.
    /// </summary>

    public class SimpleTransformFollower : MonoBehaviour, IFollower
    {
        [SerializeField] protected Transform _followTransform;
        protected Transform _defaultFollowTransform;
        protected bool _isStatic;
        protected Transform _transform;

        /// <summary>
        /// With newIsStatic true the object snaps once here and Update then leaves it in place; a
        /// null target simply stops following.
        /// </summary>
        public void SetFollowTransform(Transform newFollowTransform, bool newIsStatic = false)
        {
            _followTransform = newFollowTransform;
            _isStatic = newIsStatic;

            if (_followTransform != null)
            {
                SetPosition();
            }
        }

        protected virtual void Awake()
        {
            _defaultFollowTransform = _followTransform;
            _transform = transform;
        }

        protected virtual void Update()
        {
            if (_followTransform == null || _isStatic)
            {
                return;
            }

            SetPosition();
        }

        protected void SetPosition()
        {
            _transform.position = _followTransform.position;
            _transform.rotation = _followTransform.rotation;
        }

        /// <summary>
        /// Swaps only the target: the static flag is kept and there is no immediate snap, so the
        /// move waits for the next Update.
        /// </summary>
        public void SetFollowObject(Transform o)
        {
            _followTransform = o;
        }
    }
}
