// Replacement of the Easy Character Movement asset's base character controller: input, rotation
// and animation each frame; velocity along the surface, jumping and grounding each physics step.
using UnityEngine;

namespace ECM.Controllers
{
	[RequireComponent(typeof(Rigidbody))]
	public class BaseCharacterController : MonoBehaviour
	{
		public class CharacterMovement
		{
			public bool isGrounded;
			public Vector3 velocity;
		}

		/// <summary>The ground ray starts GroundProbe above the feet and reaches GroundTolerance
		/// below them; a jump leaves the ground at JumpSpeed.</summary>
		private const float GroundProbe = 0.5f, GroundTolerance = 0.05f, JumpSpeed = 5f;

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

		private void Update()
		{
			HandleInput();
			if (!pause)
			{
				UpdateRotation();
				Animate();
			}
		}

		/// <summary>A grounded body that is not rising stands on the hit point with no speed into
		/// the ground, as a character controller keeps it; a jump then sends it up.</summary>
		private void FixedUpdate()
		{
			if (pause)
			{
				return;
			}
			var body = GetComponent<Rigidbody>();
			var up = transform.up;
			movement.isGrounded = Physics.Raycast(transform.position + up * GroundProbe, -up, out RaycastHit hit, GroundProbe + GroundTolerance);
			float upSpeed = Vector3.Dot(body.velocity, up);
			if (isGrounded && upSpeed <= 0)
			{
				transform.position = hit.point;
				upSpeed = jump ? JumpSpeed : 0f;
			}
			body.velocity = movement.velocity = Vector3.ProjectOnPlane(CalcDesiredVelocity(), up) + up * upSpeed;
			isCrouching = crouch;
		}
	}
}
