using Atavism;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplyPlanetaryGravity : MonoBehaviour
{
	public Transform planet; // Reference to the planet's transform
	public CustomCharacterController _customCharacterController; // Reference to the character controller component
	private Rigidbody _rb; // Reference to the rigidbody component
	private CharacterController _cc; // Reference to the character controller component

	// Start is called before the first frame update
	void Start()
	{
		_rb = GetComponent<Rigidbody>();
	}

	// Update is called once per frame
	void FixedUpdate()
	{
        // Gravity is skipped in the character selection scene and until the world scene has
        // loaded.
        try
        {
			if (SceneManager.GetActiveScene().name.Equals(ClientAPI.Instance.characterSceneName))
			{
				return;
			}

			if (!ClientAPI.WorldManager.sceneLoaded)
			{
				return;
			}

			if (planet == null)
			{
				// With no planet assigned, the controller's planet is used, so
				// _customCharacterController must be set.
				planet = _customCharacterController.planet.transform;
			}

			if (planet != null)
			{
				Vector3 gravityDirection = (planet.transform.position - _rb.position).normalized;
				// Only the size of the project's Y gravity is used; -9.81 gives 9.81 toward the
				// planet centre, and Acceleration mode ignores mass.
				float gravityStrength = Mathf.Abs(Physics.gravity.y);
				if (_rb != null)
				{
					_rb.AddForce(gravityDirection * gravityStrength, ForceMode.Acceleration);
				}
			}
		} catch (Exception e)
        {
			Debug.Log(string.Format("[ApplyPlanetaryGravity] {0}", e));
        }
	}
}
