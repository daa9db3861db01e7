/*
 * Flies a ship driven by a Rigidbody from Input System callbacks, and carries a mounted rider. The
 * input handlers only store raw values. FixedUpdate ramps the stored throttle, slip and vertical
 * levels and turns them, together with the rotation input, into forces and torque, raising static
 * events with each new level. Warp scales only the main engines. SetRider plays a mount effect for
 * the rider's id. StartDismount plays a dismount effect and arms a timer that Update uses to
 * unparent the rider and destroy this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class VelvovexPlayerSpaceMovement : MonoBehaviour
{
    [SerializeField][Range(.01f, 1f)] protected float _mouseSensitivity = .5f;
    [SerializeField] [Tooltip("Main engines should have a large value.")]
	protected float _engineForce = 20000;

    [SerializeField] [Tooltip("Thrusters as lower in power, for slow maneuvering.")]
    protected float _thrusterForce = 2000;

    [SerializeField] [Tooltip("Acceleration time to reach full power from zero, for engines and thrusters.")]
    protected float _timeToTopSpeed = 2f;

    [SerializeField] [Tooltip("Warp power is a multiple applied to engine force.")]
    protected float _warpMultiplier = 15;

    [SerializeField] [Tooltip("Roll (Z-rotation) is thruster-based and too fast, compared to thruster performance. Divide thruster force by this amount when rotating.")]
    protected float _torqueDivisor = 10f;

    [SerializeField] protected bool _invertX;
    [SerializeField] protected bool _invertY;

	//Events
	[Header("Triggered Events")]
	public UnityEvent OnWarpEnable;
	public UnityEvent OnWarpDisable;
    /// <summary>
    /// These events are static, so every instance raises the same ones. Subscribers receive the
    /// ramped current level, not the raw input.
    /// </summary>
    public static event UnityAction<float> OnThrottleChange;
    public static event UnityAction<float> OnThrottleVertChange;
    public static event UnityAction<float> OnThrottleSlipChange;

    public float speed;

    protected float _warp = 1;

    protected Vector3 _rotationVector;
    protected Vector2 _lookVector;

    protected float _yMove;
    protected float _currentYMove;

    protected float _throttle;
    protected float _currentThrottle;

    protected float _slip;
    protected float _currentSlip;

    protected bool _lookActive;
    protected Vector2 _savedMousePos;

    protected Rigidbody _rb;

    //Input System callbacks--
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void ChangeMouseSensitivy(float value)
    {
        _mouseSensitivity = value;
    }

    void InvertControls(int axis, bool value)//0 = invert X, else = invert Y
    {
        switch (axis)
        {
            case 0:
                _invertX = value;
                break;
            default:
                _invertY = value;
                break;
        }
    }

	public void OnYMove(InputValue value)
	{
		_yMove = value.Get<float>();
	}

	public void OnPitch(InputValue value)
	{
		_rotationVector.x = value.Get<float>();
	}
	
	public void OnYaw(InputValue value)
	{
        _rotationVector.y = value.Get<float>();
    }

    public void OnRoll(InputValue value)
    {
        _rotationVector.z = -value.Get<float>();
    }

    public void OnMousePitchRoll(InputValue value)
    {
        // Sensitivity is applied once, at input time. FixedUpdate reads the scaled value every
        // step while look mode is active.
        _lookVector = value.Get<Vector2>() * _mouseSensitivity;
    }

    public void OnMousePitchRollActivate(InputValue value)
    {
        _lookActive = true;
        HideMouse();
    }

    public void OnMousePitchRollDeactivate(InputValue value)
    {
        _lookActive = false;
        ShowMouse();
    }

    public void OnSlip(InputValue value)
    {
        _slip = value.Get<float>();
    }

    public void OnThrottle(InputValue value)
    {
        _throttle = value.Get<float>();
    }

    public void OnWarp(InputValue value)
    {
        // Toggles between 1 and the multiplier. If the multiplier is set to 1, every press leaves
        // warp at 1 and raises OnWarpDisable.
        _warp = _warp == 1 ? _warpMultiplier : 1;

        if (_warp > 1f)
            OnWarpEnable?.Invoke();
        else
            OnWarpDisable?.Invoke();
    }

    public void OnAllStop(InputValue value)
    {
        AllStop();
    }

    //Unity utilities--
    void Awake()
    {
        _rb = GetComponent<Rigidbody>();
    }

    private float destroyTime = -1;
    public string riderAnimation = "Mount";
    void Update()
    {
        // A destroyTime of -1 means no dismount is pending. The rider is unparented first because
        // destroying a parent also destroys its children.
        if (destroyTime != -1 && destroyTime < Time.time)
        {
            Atavism.ClientAPI.GetObjectNode(riderOid).GameObject.transform.parent = null;
            Atavism.ClientAPI.GetObjectNode(riderOid).Parent = null;
            DestroyImmediate(gameObject);
        }
    }

    public void FixedUpdate()
    {
        //Rotate by mouse
        if (_lookActive && _lookVector.sqrMagnitude > 0.01f)
        {
            // Mouse Y drives pitch (local X) and mouse X drives yaw (local Y). The sqrMagnitude
            // test ignores vectors shorter than 0.1.
            Rotate(new Vector3(_lookVector.y, _lookVector.x, 0f));
        }

        //Rotate by input system input
        if (_rotationVector.sqrMagnitude > 0.01f)
        {
            Rotate(_rotationVector);
        }

        //Slipping
        if (_slip != 0f)
        {
            // Current levels change only while input is held, and they keep their value after
            // release, so thrust persists until opposite input or AllStop brings it back. Throttle
            // is clamped to 0..1, so the main engines never reverse.
            ChangeForce(_slip, ref _currentSlip, -1f, 1f);
            OnThrottleSlipChange?.Invoke(_currentSlip);
        }

        //Move up or down
        if (_yMove != 0f)
        {
            ChangeForce(_yMove, ref _currentYMove, -1f, 1f);
            OnThrottleVertChange?.Invoke(_currentYMove);
        }

        //Throttle acceleration
        if (_throttle != 0f)
        {
            ChangeForce(_throttle, ref _currentThrottle, 0f, 1f);
            OnThrottleChange?.Invoke(_currentThrottle);
        }

        if (_currentThrottle != 0f)
        {
            FireMainEngines(_currentThrottle);
        }

        if (_currentSlip != 0 | _currentYMove != 0f)
        {
            FireThrusters(_currentSlip, _currentYMove);
        }
    }

    private void Rotate(Vector3 v)
    {
        // Each axis is flipped unless its invert flag is set. With the defaults, torque scale is
        // 2000/10 = 200, so a full pitch input over a 0.02 s step adds torque 4.
        if (!_invertX)
            v.y = -v.y;

        if (!_invertY)
            v.x = -v.x;

        _rb.AddRelativeTorque(v * _thrusterForce / _torqueDivisor * Time.deltaTime);
    }

    private void ChangeForce(float amount, ref float forceValue, float min, float max)
    {
        // Ramps forceValue at amount per _timeToTopSpeed seconds. With amount 1, time 2 and a 0.02
        // s step, each call adds 0.01, so the level goes from 0 to 1 in 100 steps, or 2 seconds.
        // Time.deltaTime returns the fixed step when called from FixedUpdate.
        if ((amount > 0f && forceValue < max) | (amount < 0f && forceValue > min))
        {
            float adjustment = amount / _timeToTopSpeed * Time.deltaTime;
            forceValue = Mathf.Clamp(forceValue + adjustment, min, max);
        }
    }

    private void FireMainEngines(float e)
    {
        // Force runs along the world forward of this transform. With throttle 0.5, warp 15, engine
        // force 20000 and a 0.02 s step it is 3000, against 200 without warp.
        var forwardForce = transform.forward * e * _warp * _engineForce * Time.deltaTime;
        _rb.AddForce(forwardForce);
    }

    private void FireThrusters(float x, float y)
    {
        var slipForce = new Vector3(x, y, 0) * _thrusterForce * Time.deltaTime;
        _rb.AddRelativeForce(slipForce);
    }

    private void AllStop()
    {
        // Resets the ramped levels but not the raw input fields, so a key still held starts
        // ramping again on the next step. The events fire so listeners drop to zero.
        _currentThrottle = 0f;
        _currentSlip = 0f;
        _currentYMove = 0f;
        _warp = 1;

        OnWarpDisable?.Invoke();

        OnThrottleChange?.Invoke(_currentThrottle);
        OnThrottleVertChange?.Invoke(_currentYMove);
        OnThrottleSlipChange?.Invoke(_currentSlip);
    }

    private void HideMouse()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void ShowMouse()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void Teleport(Transform destination)
    {
        // Clears the engine levels first so no thrust carries over past the jump.
        AllStop();
        _rb.Sleep();
        transform.position = destination.position;
        transform.rotation = destination.rotation;
        _rb.WakeUp();
    }



    public Transform mountSocket;
    public string characterSocket;
    [SerializeField] private GameObject mountCoordEffect;
    [SerializeField] private GameObject dismountCoordEffect;
    private long riderOid;
    public void SetRider(long rider)
    {
        riderOid = rider;
        StartMount();
    }


    public void StartMount()
    {
        if (mountCoordEffect != null)
        {
            Dictionary<string, object> props = new Dictionary<string, object>();
            // The rider's id is sent as the effect source. The effect is identified by the
            // assigned object's name, not passed itself.
            props.Add("sourceOID", Atavism.OID.fromLong(riderOid));
            props.Add("ceId", -1L);
            Atavism.CoordinatedEffectSystem.ExecuteCoordinatedEffect(mountCoordEffect.name, props);
        }
    }
    public bool StartDismount()
    {
        if (dismountCoordEffect != null)
        {
            Dictionary<string, object> props = new Dictionary<string, object>();
            props.Add("sourceOID", Atavism.OID.fromLong(riderOid));
            props.Add("ceId", -1L);
            Atavism.CoordinatedEffectSystem.ExecuteCoordinatedEffect(dismountCoordEffect.name, props);
            // Update detaches the rider and destroys this object one second after the effect
            // starts. A false return means no dismount effect is set, and nothing is scheduled.
            destroyTime = Time.time + 1;
            return true;
        }
        return false;
    }

    public void despawn()
    {
    }

    
}
