using System.Collections;
using UnityEngine;
using ECM.Controllers;
using Atavism;

/// <summary>
/// Ties a mob's character controller to Atavism: whether it is the local player, the movement the
/// server last sent for a remote mob and the jump in progress.
/// </summary>
public class CustomAtavismMobController : MonoBehaviour, ICustomAtavismMobController_Abstract
{
	public bool IsPlayer => GetComponent<AtavismNode>().Oid.ToLong() == ClientAPI.GetPlayerOid();

	/// <summary>
	/// Set by the network side for a remote mob; y == 1 marks crouching.
	/// </summary>
	public Vector3 Movement { get; set; }

	public bool Jumping { get; set; }

	public float LastJumpButtonTime { get; set; }

	/// <summary>
	/// Jumping clears once the mob has left the ground and landed again, so it can jump again.
	/// </summary>
	public void ApplyJumping()
	{
		StartCoroutine(Land(GetComponent<BaseCharacterController>()));
	}

	private IEnumerator Land(BaseCharacterController controller)
	{
		while (controller.isGrounded)
		{
			yield return null;
		}
		while (!controller.isGrounded)
		{
			yield return null;
		}
		Jumping = false;
	}
}
