/*
 * Moves a character across a spherical SGT terrain planet through the ECM BaseCharacterController
 * overrides. HandleInput fills moveDirection, jump and crouch from keyboard and mouse for the
 * local player, or copies them from the mob controller for other characters. CalcDesiredVelocity
 * turns that into a world velocity, and UpdateRotation keeps the character upright relative to the
 * planet center and turns it. The Rigidbody stays kinematic until a tagged terrain collider is
 * found below or ten seconds pass. PLAYER_SPEED_UPDATE events for this node replace the move
 * speed, and Animate and HandleInput do nothing in the character scene or before the world scene
 * loads.
 */
using System.Collections;
using UnityEngine;
using ECM.Controllers;
using SpaceGraphicsToolkit;
using UnityEngine.SceneManagement;
using Atavism;

public class CustomCharacterController : BaseCharacterController, ICustomCharacterController
{
	public SgtTerrainObject terrainObject;
	public SgtTerrainPlanet planet;
	public string terrainColliderTag;

    [SerializeField]
    private float radius = 1f;

    [HideInInspector]
	public Rigidbody _rb;

	/// <summary>
	/// Speed used for both backward movement and strafing, in place of speed.
	/// </summary>
	public float backwardSpeed = 1.5f;
	private ICustomAtavismMobController_Abstract customAtavismMobController_Abstract;
	private SgtTerrainPlanet _sgtTerrainPlanet;
	private Vector3 _upDirection;
	private float _surfaceDistance;
	private bool _isHarvesting;
	private bool _isCrafting;

	private IPlanetOrbitInversion _planetOrbitInverter;
    private IDbConnector _dbConn;

    /// <summary>
    /// Window in seconds after a remote jump time during which a grounded non-player character
    /// starts its jump.
    /// </summary>
    private float jumpTimeout = 0.01f;


    /// <summary>
    /// Cleared in OnDisable so the main camera is looked up again after re-enabling.
    /// </summary>
    bool cameraSet = false; // Flag to ensure camera is set up only once
    /// <summary>
    /// Only assigned for the player, through SetupCamera; strafing and turning measure against its
    /// axes.
    /// </summary>
    private Transform _yCamera;
	private float _strafeInput;

	private bool _isReady;
	private bool _collidersDetected;

    void Start()
    {
        AtavismEventSystem.RegisterEvent("CASTING_STARTED", this);
        AtavismEventSystem.RegisterEvent("CASTING_CANCELLED", this);
        AtavismEventSystem.RegisterEvent("PLAYER_SPEED_UPDATE", this);

        customAtavismMobController_Abstract = GetComponent<ICustomAtavismMobController_Abstract>();

		_rb = GetComponent<Rigidbody>();
		// Requires the mob controller component; for the player, a scene object named "Orbit
		// Inversion" must exist and receives this controller.
		if (customAtavismMobController_Abstract.IsPlayer)
		{
			Debug.Log($"Player has spawned");
			var go = GameObject.Find("Orbit Inversion");
			_planetOrbitInverter = go.GetComponent<IPlanetOrbitInversion>();
			_planetOrbitInverter.SetPlayerReference(this);
		}

		// Makes the body dynamic after 10 s even if no terrain was hit.
		Invoke("ReadyPlayer", 10f);
	}

	private void OnDisable()
	{
		cameraSet = false;
	}

    public void OnEvent(AtavismEventData eData)
    {
        if (eData.eventType == "PLAYER_SPEED_UPDATE")
        {
            // eventArgs[0] holds the target OID and eventArgs[1] the speed; int.Parse throws on
            // non-integer text. For example, args ("123", "7") on the node with OID 123 set speed
            // to 7.
            if (eData.eventArgs[0].Equals(GetComponent<AtavismNode>().Oid.ToString()))
            {
                UpdatePlayerSpeed(int.Parse(eData.eventArgs[1]));
            }
        }
    }

    protected void StartCrafting(float duration)
	{
		_isCrafting = true;
		// Craft stays true for the given seconds, and Animate passes it to the animator.
		Invoke(nameof(CancelCrafting), duration);
	}

    private void UpdatePlayerSpeed(int movement_speed)
    {
        speed = movement_speed;
        Debug.Log($"HERE SETTING MOVEMENT SPEED TO {speed}");
    }

    protected void CancelCrafting()
	{
		_isCrafting = false;
	}

	private void ReadyPlayer()
	{
		_isReady = true;
		_rb.isKinematic = false;
	}

	#region Animation

	protected override void Animate()
	{
		if (SceneManager.GetActiveScene().name.Equals(ClientAPI.Instance.characterSceneName))
		{
			return;
		}

		if (!ClientAPI.WorldManager.sceneLoaded)
		{
			return;
		}

		if (animator == null)
		{
			return;
		}

		Vector3 localDirection = transform.InverseTransformDirection(moveDirection);
		float forwardSpeed = moveDirection.z;
		animator.SetFloat("Forward", forwardSpeed, 0.1f, Time.deltaTime);
		animator.SetFloat("Turn", moveDirection.x, 0.1f, Time.deltaTime);
		animator.SetBool("OnGround", isGrounded);
		animator.SetBool("Crouch", isCrouching);
		animator.SetBool("Craft", _isCrafting);
		animator.SetFloat("Speed", speed);
		animator.SetFloat("Strafe", _strafeInput);

		if (!isGrounded)
		{
			animator.SetFloat("Jump", movement.velocity.y, 0.1f, Time.deltaTime);
		}
	}

	#endregion

	#region Input

	// Handle player input
	protected override void HandleInput()
	{
		if (SceneManager.GetActiveScene().name.Equals(ClientAPI.Instance.characterSceneName))
		{
			return;
		}

		if (!ClientAPI.WorldManager.sceneLoaded)
		{
			return;
		}

		// Once the character is ready, CheckTerrainCollider returns false, but _isReady alone
		// keeps the body dynamic, so it never turns kinematic again here.
		_collidersDetected = CheckTerrainCollider();

		if (_collidersDetected || _isReady)
        {
			_rb.isKinematic = false;

		} else
        {
            _rb.isKinematic = true;
		}

        if (customAtavismMobController_Abstract.IsPlayer)
        {

            if (Input.GetKeyDown(KeyCode.P))
            {
                pause = !pause;
            }

            jump = Input.GetButton("Jump");
            // A jump starts only when grounded and not already jumping; its time is stored on the
            // mob controller.
            if (jump && movement.isGrounded && !customAtavismMobController_Abstract.Jumping)
            {
                customAtavismMobController_Abstract.LastJumpButtonTime = Time.time;
                customAtavismMobController_Abstract.Jumping = true;
                customAtavismMobController_Abstract.ApplyJumping();
            }

            crouch = Input.GetKey(KeyCode.C);
            float x = Input.GetAxisRaw("Horizontal");
            float z = 0f;
            float y = 0f;
            if (Input.GetMouseButton(0) && Input.GetMouseButton(1))
            {
                z = 1f;
            } else
            {
                z = Input.GetAxisRaw("Vertical");
            }

            // Crouch travels in moveDirection.y, which the non-player branch decodes from
            // Movement.y == 1. With no directional input, moveDirection becomes zero and crouch is
            // not carried.
            if (crouch)
            {
                y = 1f;
            }

            if (x != 0 || z != 0)
            {
                moveDirection = new Vector3() { x = x, y = y, z = z };

            } else if (moveDirection != Vector3.zero)
            {
                moveDirection = Vector3.zero;
            }

            // Q wins over E when both are held.
            if (Input.GetKey(KeyCode.Q))
            {
                _strafeInput = -1;
            }
            else if (Input.GetKey(KeyCode.E))
            {
                _strafeInput = 1;
            }
            else
            {
                _strafeInput = 0;
            }
        }
        else
        {
            if (movement.isGrounded)
            {
                moveDirection = customAtavismMobController_Abstract.Movement;

                // With a last jump time of 5.000 s, a frame at 5.005 s jumps and one at 5.020 s
                // does not.
                if (Time.time < customAtavismMobController_Abstract.LastJumpButtonTime + jumpTimeout)
                {
                    jump = true;

                    if (!customAtavismMobController_Abstract.Jumping)
                    {
                        customAtavismMobController_Abstract.LastJumpButtonTime = Time.time;
                        customAtavismMobController_Abstract.Jumping = true;
                        customAtavismMobController_Abstract.ApplyJumping();
                    }
                }
            }
            else if (jump && customAtavismMobController_Abstract.Jumping)
            {
                // In the air the jump flags are cleared, so the next grounded jump can start.
                customAtavismMobController_Abstract.Jumping = false;
                jump = false;
            }

            if (customAtavismMobController_Abstract.Movement.y == 1)
            {
                crouch = true;
            } else
            {
                crouch = false;
            }
        }
    }
    #endregion

    // Compute local space velocity from user input
    protected override Vector3 CalcDesiredVelocity()
    {

		Vector3 v;

		// Priority is strafe, then full backward, then forward. Strafe moves along the camera's
		// right, and only z of exactly -1 uses backwardSpeed: with the default 1.5, that gives 1.5
		// units per second away from facing, while z = 1 gives speed along facing.
		if (_strafeInput != 0)
        {
			v = _yCamera.right * backwardSpeed * _strafeInput;
        }
         else if (moveDirection.z == -1)//Manual add for if moving backward
        {
			v = transform.forward * backwardSpeed * moveDirection.z;
		} else
        {
			v = transform.forward * speed * moveDirection.z;
		}

        return v;
    }

    // Update actor rotation from user input
    protected override void UpdateRotation()
    {
		try
		{

        	if (planet != null)
        	{
				// The compass lookup repeats on every call; camera setup runs once.
				if (customAtavismMobController_Abstract.IsPlayer)
				{
					SetupCamera();
					SetupCompass();
				}

				// Right mouse turns by mouse X; otherwise the horizontal input axis turns the
				// character.
				if (Input.GetMouseButton(1))
				{
					float mouseX = Input.GetAxisRaw("Mouse X");
					Rotate(mouseX);
				} else
                {
					Rotate(moveDirection.x);
				}
        	}

			

			// Puts the terrain object back at its local origin if it has dropped below -1000; this
			// runs even when planet is unset.
			if (terrainObject.transform.localPosition.y < -1000)
			{
				terrainObject.transform.localPosition = Vector3.zero;
				terrainObject.transform.localRotation = Quaternion.identity;
				Debug.Log($"[zrr] reset sgtto");
			}

		} catch (System.Exception e)
        {
			Debug.Log(string.Format("[CustomCharacterController] {0}", e));
        }
	}

	/// <summary>
	/// Rotate the character around the planet about its up direction.
	/// </summary>
	/// <param name="x"></param>
	private void Rotate(float x)
    {
		// Up points from the planet center to the character. Crossing right with up gives a
		// forward tangent to the surface, and LookRotation stands the character upright on it.
		_upDirection = (transform.position - planet.transform.position).normalized;
        // x = 1, an angularSpeed of 240 and a 0.02 s frame give a 4.8° turn.
        float angle = x * angularSpeed * Time.deltaTime;//angle in degrees

		Vector3 newForward = Vector3.Cross(transform.right, _upDirection).normalized; // Maintain local X and align forward

		transform.rotation = Quaternion.LookRotation(newForward, _upDirection); // Apply rotation

		if (angle != 0)
		{
			transform.RotateAround(planet.transform.position, _upDirection, angle);
		}

		// Calculate the current forward direction projected on the tangent plane
		Vector3 forwardTangent = Vector3.ProjectOnPlane(_yCamera.forward, _upDirection).normalized;

		// Calculate the axis and angle of rotation
		float rotationAngle = Vector3.SignedAngle(newForward, forwardTangent, _upDirection);

		// Right mouse held, with or without left, turns the character toward the camera's facing
		// when it is more than one degree off either way.
		if ((Input.GetMouseButton(0) && Input.GetMouseButton(1)) || Input.GetMouseButton(1))
		{
			if (Mathf.Abs(rotationAngle) > 1)
			{
				transform.RotateAround(planet.transform.position, _upDirection, rotationAngle);
			}
		}
	}

	private void SetupCompass()
    {
		// Throws if no "Compass Canvas" object exists; UpdateRotation catches and logs it.
		var so = GameObject.Find("Compass Canvas");
		PlanetaryCoordinates pc = so.GetComponent<PlanetaryCoordinates>();
		pc.player = gameObject.transform;
		pc.planet = planet.transform;
	}

	private void SetupPlanetObserver()
    {
		_sgtTerrainPlanet.Observer = gameObject.transform;
	}

	private void SetupCamera()
	{
		if (cameraSet) return; // Skip if camera is already set up
		try
		{
			Debug.Log("Camera Setup");
			_yCamera = Camera.main.transform;
			cameraSet = true;
		} catch (System.Exception e)
		{
			Debug.Log(string.Format("[CustomCharacterController] {0}", e));
		}
	}

	#region Skills

	public void EnableTerrainObject()
    {
        terrainObject.gameObject.SetActive(true);
	}

    /// <summary>
    /// Reached by BroadcastMessage from CustomAvatarLoader once the avatar is parented here; takes
    /// the first Animator among the children.
    /// </summary>
    public void SetupAnimation()
	{
		animator = GetComponentInChildren<Animator>();
	}

	public void Enable(bool val)
    {
		// Turning the component off also triggers OnDisable, which clears cameraSet.
		this.enabled = val;
    }

	public void CoordAnimation(string animationName, float length)
    {
		animator.SetBool(animationName, true);
		// The bool returns to false after length seconds; a second call for the same name within
		// that time is cut short when the first wait ends.
		StartCoroutine(CancelHarvesting(animationName, length));
	}

	private IEnumerator CancelHarvesting(string animationName, float length)
    {
		yield return new WaitForSeconds(length);
		animator.SetBool(animationName, false);
    }

	private bool CheckTerrainCollider()
	{
		if (_isReady)
        {
			return false;
        }
			
		// The ray runs 10 units along the character's down axis. Only a first hit carrying
		// terrainColliderTag marks the character ready; any other first hit counts as no hit.
		float raycastDistance = 10f; // Distance of the ray
		Vector3 rayDirection = -transform.up;

		// Create a ray starting from the object's position, in the specified direction, for a certain distance
		if (Physics.Raycast(transform.position, rayDirection, out RaycastHit hitInfo, raycastDistance))
        {
			if (hitInfo.collider.CompareTag(terrainColliderTag)) 
			{
				_isReady = true;
				return true;
			} 

			return false;
		} else
        {
			return false;
        }
	}
	#endregion
}
