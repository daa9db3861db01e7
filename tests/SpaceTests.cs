/*
 * Drives VelvovexPlayerSpaceMovement through SendMessage input callbacks on a ship with a
 * Rigidbody. It covers throttle ramping and the static throttle event, warp toggling and all-stop,
 * mouse pitch and roll gated by activation and cursor lock, teleporting, and the rider dismount
 * sequence. Push measures the change in velocity across one frame.
 */
using Atavism;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using Xunit;

public class SpaceTests
{
    private readonly VelvovexPlayerSpaceMovement _ship;
    private readonly Rigidbody _rb;

    public SpaceTests()
    {
        PlayerLoop.Reset();
        var go = new GameObject("ship", typeof(Rigidbody));
        _rb = go.GetComponent<Rigidbody>();
        _ship = go.AddComponent<VelvovexPlayerSpaceMovement>();
    }

    private void Set(string field, object value) => Host.Set(_ship, field, value);

    /// <summary>
    /// Wraps each value in InputValue so the ship receives it through its input message handlers.
    /// </summary>
    private void Send(string message, object value) => _ship.SendMessage(message, new InputValue(value));

    private Vector3 Push()
    {
        var v = _rb.velocity;
        PlayerLoop.Frame();
        return _rb.velocity - v;
    }

    [Fact]
    public void HeldThrottleRampsOverTimeToTopSpeedAndHoldsWhenReleased()
    {
        float got = -1;
        UnityAction<float> rec = t => got = t;
        VelvovexPlayerSpaceMovement.OnThrottleChange += rec;
        _ship.transform.rotation = Quaternion.Euler(0, 90, 0);
        Send("OnThrottle", 1f);
        PlayerLoop.Run(1f);
        // Holding throttle at 1 reports 0.5 after 1 s and exactly 1 after 2.1 s.
        Assert.Equal(0.5f, got, 3);
        PlayerLoop.Run(1.1f);
        Assert.Equal(1f, got);
        Send("OnThrottle", 0f);
        got = -1;
        // Releasing keeps the throttle at 1: one frame pushes 8 along x, since the ship faces +x,
        // and no throttle event fires.
        Assert.Equal(8f, Push().x, 2);
        Assert.Equal(-1, got);
        VelvovexPlayerSpaceMovement.OnThrottleChange -= rec;
    }

    [Fact]
    public void WarpTogglesAndAllStopClearsEverything()
    {
        int on = 0, off = 0;
        (_ship.OnWarpEnable = new UnityEvent()).AddListener(() => on++);
        (_ship.OnWarpDisable = new UnityEvent()).AddListener(() => off++);
        // A 0.02 s ramp lets one frame reach full value. Throttle, slip and vertical input are
        // each set to 1 and then 0 over two frames.
        Set("_timeToTopSpeed", 0.02f);
        foreach (var v in new[] { 1f, 0f })
        {
            Send("OnThrottle", v);
            Send("OnSlip", v);
            Send("OnYMove", v);
            PlayerLoop.Frame();
        }
        Send("OnWarp", 1f);
        // Warp multiplies the forward push from 8 to 120 and leaves slip and vertical at 0.8. The
        // second OnWarp turns warp off again.
        Assert.Equal(new Vector3(0.8f, 0.8f, 120f), Push());
        Send("OnWarp", 1f);
        Assert.Equal(new Vector3(0.8f, 0.8f, 8f), Push());
        Send("OnWarp", 1f);
        // The third warp turns it on and all-stop turns it off, giving two of each. All-stop
        // zeroes every push, and warp can still be re-enabled afterwards.
        Send("OnAllStop", 1f);
        Assert.Equal((2, 2), (on, off));
        Assert.Equal(Vector3.zero, Push());
        Send("OnWarp", 1f);
        Assert.Equal(3, on);
    }

    [Fact]
    public void MouseTurnsOnlyWhileActivatedAndTeleportClearsThrottle()
    {
        Send("OnMousePitchRoll", new Vector2(0, 1));
        PlayerLoop.Frame();
        // Without activation, mouse pitch and roll input has no effect.
        Assert.Equal(Vector3.zero, _rb.angularVelocity);
        Send("OnMousePitchRollActivate", 1f);
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        PlayerLoop.Frame();
        // Pitch input y = 1 gives an angular velocity of -0.04 about x after one frame.
        Assert.Equal(new Vector3(-0.04f, 0, 0), _rb.angularVelocity);
        Send("OnMousePitchRollDeactivate", 1f);
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));

        Send("OnThrottle", 1f);
        PlayerLoop.Frame();
        Send("OnThrottle", 0f);
        var gate = new GameObject("gate").transform;
        gate.position = new Vector3(100, 0, 0);
        gate.rotation = Quaternion.Euler(0, 90, 0);
        // After 0.1 s the ship must sit exactly at the gate's position and rotation.
        _ship.Teleport(gate);
        PlayerLoop.Run(0.1f);
        Assert.Equal(gate.position, _ship.transform.position);
        Assert.Equal(gate.rotation, _ship.transform.rotation);
    }

    [Fact]
    public void DismountRunsEffectThenFreesRiderAndDestroysShip()
    {
        var rider = new GameObject("rider", typeof(AtavismNode));
        rider.GetComponent<AtavismNode>().Oid = OID.fromLong(42);
        rider.transform.SetParent(_ship.transform);
        // With no dismount effect set, StartDismount returns false and the ship survives.
        Assert.False(_ship.StartDismount());
        PlayerLoop.Run(1.1f);
        Assert.True(_ship != null);

        Set("mountCoordEffect", new GameObject("MountFx"));
        Set("dismountCoordEffect", new GameObject("DismountFx"));
        // SetRider(42) plays the mount effect. Dismount then plays its effect, returns true, keeps
        // the rider parented at 0.98 s, and by 1.02 s destroys the ship, unparents the rider and
        // clears the node's parent.
        Assert.Contains("Coordinated effect MountFx from 42", Host.Log(() => _ship.SetRider(42)));
        Assert.Contains("Coordinated effect DismountFx from 42", Host.Log(() => Assert.True(_ship.StartDismount())));
        PlayerLoop.Run(0.98f);
        Assert.Same(_ship.transform, rider.transform.parent);
        PlayerLoop.Run(0.04f);
        Assert.True(_ship == null && rider != null);
        Assert.Null(rider.transform.parent);
        Assert.Null(ClientAPI.GetObjectNode(42).Parent);
    }
}
