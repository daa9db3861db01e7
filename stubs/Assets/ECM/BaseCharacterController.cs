// Replacement of the Easy Character Movement asset's base character controller.
using UnityEngine;

namespace ECM.Controllers
{
	public class BaseCharacterController : MonoBehaviour
	{
		public class CharacterMovement
		{
			public bool isGrounded;
			public Vector3 velocity;
		}

		public float speed = 5f;
		public float angularSpeed = 240f;
		public bool jump;
		public bool crouch;
		public bool pause;

		public Vector3 moveDirection { get; set; }
		public Animator animator { get; set; }
		public CharacterMovement movement { get; } = new CharacterMovement();
		public bool isGrounded => movement.isGrounded;
		public bool isCrouching { get; protected set; }

		protected virtual void HandleInput() { }
		protected virtual void UpdateRotation() { }
		protected virtual Vector3 CalcDesiredVelocity() => Vector3.zero;
		protected virtual void Animate() { }
	}
}
