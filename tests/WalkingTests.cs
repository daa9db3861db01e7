/*
 * Builds a small world scene for each test: a planet at (100,0,0) with a terrain box whose top
 * sits at radius R, an orbit-inversion object, a compass, and a tagged main camera. Mobs spawned
 * on it have a CustomCharacterController, an Atavism mob controller and planetary gravity, all
 * wired to that planet. The tests drive input axes, keys, buttons, network fields and events
 * through PlayerLoop, then check position, rotation, animator values, the kinematic flag, gravity
 * and speed. Oid 1 is the local player and the world counts as loaded, so local input is accepted.
 * The compass and audio tests drive PlanetaryCoordinates and PlayerAudioManager on their own
 * objects.
 */
using System;
using System.Collections.Generic;
using Atavism;
using SpaceGraphicsToolkit;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WalkingTests
{
    /// <summary>
    /// R is the planet radius that sets the terrain height and every expected ground height.
    /// </summary>
    private const float R = 50f;
    private readonly SgtTerrainPlanet _planet;
    private readonly SgtTerrainObject _terrain;
    private readonly PlanetaryCoordinates _compass;
    private readonly GameObject _camera;

    /// <summary>The world scene: a planet with terrain on top, orbit inversion, compass, camera.</summary>
    public WalkingTests()
    {
        PlayerLoop.Reset();
        // Mob(1) is therefore the local player, while Mob(2) acts as a remote mob.
        ClientAPI._playerOid = 1;
        ClientAPI.WorldManager.sceneLoaded = true;
        ClientAPI.Instance.characterSceneName = "CharacterSelection";
        _planet = new GameObject("Planet").AddComponent<SgtTerrainPlanet>();
        _planet.transform.position = new Vector3(100, 0, 0);
        _terrain = new GameObject("Terrain", typeof(SgtTerrainObject), typeof(BoxCollider)) { tag = "Terrain" }.GetComponent<SgtTerrainObject>();
        _terrain.transform.SetParent(_planet.transform);
        // A box centred at R - 0.5 with height 1 puts its top surface exactly R above the planet
        // centre.
        _terrain.transform.localPosition = new Vector3(0, R - 0.5f, 0);
        _terrain.GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        // Orbit inversion is expected to bring the planet to the origin, so heights can be
        // compared directly against R.
        new GameObject("Orbit Inversion").AddComponent<PlanetOrbitInversion>().Planets.Add(_planet.gameObject);
        _compass = new GameObject("Compass Canvas").AddComponent<PlanetaryCoordinates>();
        _camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource)) { tag = "MainCamera" };
    }

    /// <summary>A mob spawned height above the terrain.</summary>
    private CustomCharacterController Mob(long oid, float height = 0.5f)
    {
        var go = new GameObject("Mob " + oid, typeof(Animator));
        go.AddComponent<AtavismNode>().Oid = OID.fromLong(oid);
        go.AddComponent<CustomAtavismMobController>();
        var controller = go.AddComponent<CustomCharacterController>();
        controller.planet = _planet;
        controller.terrainObject = _terrain;
        controller.terrainColliderTag = "Terrain";
        controller.SetupAnimation();
        go.AddComponent<ApplyPlanetaryGravity>()._customCharacterController = controller;
        // height is measured above the terrain top at radius R.
        go.transform.position = _planet.transform.position + new Vector3(0, R + height, 0);
        return controller;
    }

    /// <summary>The highest it gets in 1.5 s.</summary>
    private static float Top(Transform t)
    {
        float top = 0;
        // 75 frames cover the 1.5 s, which means each frame is 0.02 s.
        for (int f = 0; f < 75; f++)
        {
            PlayerLoop.Frame();
            top = Math.Max(top, t.position.y);
        }
        return top;
    }

    /// <summary>The network side, stamping within a frame.</summary>
    private class Net : MonoBehaviour
    {
        public Action Send;

        /// <summary>
        /// Runs in FixedUpdate so the stamp is written within the current frame, then clears itself
        /// so it fires only once.
        /// </summary>
        private void FixedUpdate()
        {
            Send?.Invoke();
            Send = null;
        }
    }

    [Fact]
    public void PlayerWalksTurnsAndStrafes()
    {
        var player = Mob(1);
        PlayerLoop.Run(0.5f);
        // After 0.5 s the planet has been moved to the origin and the compass has picked up the
        // player.
        Assert.Equal(Vector3.zero, _planet.transform.position);
        Assert.Same(player.transform, _compass.player);

        var start = player.transform.position;
        Input.SetAxis("Vertical", 1);
        PlayerLoop.Run(1);
        // Forward input for 1 s moves about 5 units along z, keeps the player on the surface, and
        // drives the animator's Forward value above 0.9.
        Assert.InRange(player.transform.position.z - start.z, 4.8f, 5.05f);
        Assert.InRange(player.transform.position.y, R - 0.02f, R + 0.01f);
        Assert.True(player.GetComponent<Animator>().GetFloat("Forward") > 0.9f);

        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        PlayerLoop.Frame();
        var forward = player.transform.forward;
        start = player.transform.position;
        PlayerLoop.Run(0.2f);
        // Horizontal input turns the player in place by about 48 degrees in 0.2 s.
        Assert.InRange(Vector3.SignedAngle(forward, player.transform.forward, player.transform.up), 47.9f, 48.1f);
        Assert.True((start - player.transform.position).magnitude < 0.01f);

        Input.SetAxis("Horizontal", 0);
        Input.SetKey(KeyCode.Q, true);
        start = player.transform.position;
        PlayerLoop.Run(1);
        // Holding Q strafes about 1.5 units toward -x in 1 s.
        Assert.InRange(player.transform.position.x - start.x, -1.55f, -1.45f);
    }

    [Fact]
    public void PlayerJumpsAndAfterLandingJumpsAgain()
    {
        var player = Mob(1);
        var mob = player.GetComponent<CustomAtavismMobController>();
        PlayerLoop.Run(0.5f);
        for (int i = 0; i < 2; i++)
        {
            Input.SetButton("Jump", true);
            // One frame of Jump stamps LastJumpButtonTime with the current time. Within 1.5 s the
            // player rises above R + 1 and lands grounded with Jumping cleared, and the loop
            // repeats to prove a second jump works.
            PlayerLoop.Frame();
            Input.SetButton("Jump", false);
            Assert.True(mob.Jumping);
            Assert.Equal(Time.time, mob.LastJumpButtonTime);
            Assert.True(Top(player.transform) > R + 1);
            Assert.True(player.isGrounded);
            Assert.False(mob.Jumping);
        }
    }

    [Fact]
    public void RightMouseTurnsTowardCameraEitherSide()
    {
        var player = Mob(1);
        PlayerLoop.Run(0.5f);
        Input.SetMouseButton(1, true);
        foreach (float yaw in new[] { 60f, -60f })
        {
            _camera.transform.rotation = Quaternion.Euler(10, yaw, 0);
            PlayerLoop.Frame();
            // With the right mouse button held, the player's yaw follows the camera's yaw within
            // about 1 degree on either side.
            Assert.InRange(Vector3.SignedAngle(Vector3.forward, player.transform.forward, Vector3.up), yaw - 1.01f, yaw + 1.01f);
        }
    }

    [Fact]
    public void KinematicUntilTerrainOrTenSeconds()
    {
        // A tag that does not match terrainColliderTag keeps the body kinematic and unmoved until
        // about 10 s have passed.
        _terrain.tag = "Rock";
        var player = Mob(1);
        PlayerLoop.Frame();
        var start = player.transform.position;
        PlayerLoop.Run(9.5f);
        Assert.True(player._rb.isKinematic);
        Assert.Equal(start, player.transform.position);
        PlayerLoop.Run(0.6f);
        Assert.False(player._rb.isKinematic);
        Assert.True(player.transform.position.y < start.y);
    }

    [Fact]
    public void SpeedUpdateForOwnOidAndCoordAnimation()
    {
        var player = Mob(1);
        PlayerLoop.Frame();
        // Only an event whose first argument is the player's oid 1 changes speed. The one for oid
        // 2 leaves the starting 5.
        AtavismEventSystem.DispatchEvent("PLAYER_SPEED_UPDATE", new[] { "2", "9" });
        Assert.Equal(5f, player.speed);
        AtavismEventSystem.DispatchEvent("PLAYER_SPEED_UPDATE", new[] { "1", "9" });
        Assert.Equal(9f, player.speed);

        var animator = player.GetComponent<Animator>();
        // The animation bool stays true through 0.96 s and is cleared by 1.02 s.
        player.CoordAnimation("Harvest", 1f);
        PlayerLoop.Run(0.96f);
        Assert.True(animator.GetBool("Harvest"));
        PlayerLoop.Run(0.06f);
        Assert.False(animator.GetBool("Harvest"));
    }

    [Fact]
    public void NothingMovesInCharacterSceneOrBeforeWorldLoads()
    {
        // The active scene's name is empty, so an empty characterSceneName makes the current scene
        // count as the character scene.
        ClientAPI.Instance.characterSceneName = "";
        var player = Mob(1);
        Input.SetAxis("Vertical", 1);
        PlayerLoop.Frame();
        var start = player.transform.position;
        PlayerLoop.Run(0.5f);
        Assert.Equal(start, player.transform.position);
        ClientAPI.Instance.characterSceneName = "CharacterSelection";
        ClientAPI.WorldManager.sceneLoaded = false;
        PlayerLoop.Run(0.5f);
        Assert.Equal(start, player.transform.position);
    }

    [Fact]
    public void RemoteMobFollowsNetwork()
    {
        var mob = Mob(2);
        // For the remote mob the controller's planet is cleared, and gravity is given the planet's
        // transform directly.
        mob.planet = null;
        mob.GetComponent<ApplyPlanetaryGravity>().planet = _planet.transform;
        var net = mob.gameObject.AddComponent<Net>();
        var control = mob.GetComponent<CustomAtavismMobController>();
        PlayerLoop.Run(0.5f);
        var start = mob.transform.position;
        // Network movement along z moves about 5 units in 1 s, matching local walking, and
        // movement along y makes the mob crouch.
        control.Movement = new Vector3(0, 0, 1);
        PlayerLoop.Run(1);
        Assert.InRange(mob.transform.position.z - start.z, 4.8f, 5.05f);

        control.Movement = new Vector3(0, 1, 0);
        PlayerLoop.Run(0.04f);
        Assert.True(mob.isCrouching);
        control.Movement = Vector3.zero;

        // A stale stamp is not replayed; one stamped in this frame is.
        control.LastJumpButtonTime = Time.time;
        // The stale stamp leaves the mob on the ground, within 0.01 of R.
        PlayerLoop.Run(0.2f);
        Assert.InRange(mob.transform.position.y, R - 0.01f, R + 0.01f);
        // A stamp written by Net during the frame makes the mob jump above R + 1 and land again.
        net.Send = () => control.LastJumpButtonTime = Time.time;
        Assert.True(Top(mob.transform) > R + 1);
        Assert.True(mob.isGrounded);
        Assert.False(control.Jumping);
    }

    [Fact]
    public void GravityPullsTowardTheControllersPlanet()
    {
        var player = Mob(1, 8);
        PlayerLoop.Run(0.5f);
        var velocity = player._rb.velocity;
        // Spawned 8 units up, the mob falls for 0.5 s, which is 25 frames of 0.02 s. Its downward
        // speed should be 25 × 9.81 × 0.02 ≈ 4.905, with no sideways part.
        Assert.InRange(-velocity.y, 25 * 9.81f * 0.02f - 0.01f, 25 * 9.81f * 0.02f + 0.01f);
        Assert.True(Math.Abs(velocity.x) + Math.Abs(velocity.z) < 0.01f);
    }

    [Fact]
    public void CompassShowsDmsAndHeading()
    {
        var compass = new GameObject("Compass").AddComponent<PlanetaryCoordinates>();
        var image = new GameObject("Image").AddComponent<RawImage>();
        var latitude = new GameObject("Lat").AddComponent<TextMeshProUGUI>();
        var longitude = new GameObject("Long").AddComponent<TextMeshProUGUI>();
        Host.Set(compass, "compassImage", image);
        Host.Set(compass, "latitude", latitude);
        Host.Set(compass, "longitude", longitude);
        compass.player = new GameObject("Player").transform;
        compass.playerCamera = new GameObject("Camera").transform;
        compass.planet = new GameObject("Planet").transform;
        compass.planet.rotation = Quaternion.Euler(0, 0, -90);
        const double d = Math.PI / 180;
        // Each case places the player at the given latitude and longitude on a sphere of radius R.
        // Minutes are truncated: 0.5125 × 60 = 30.75 gives 30', and 0.2625 × 60 = 15.75 gives 15'.
        // The sign is kept even when the degrees are zero.
        foreach (var (lat, lon, latText, lonText) in new[] { (-12.5125, 150.2625, "-12° 30' ", "150° 15' "), (45.5125, -0.5125, "45° 30' ", "-0° 30' ") })
        {
            compass.player.localPosition = new Vector3((float)(Math.Cos(lat * d) * Math.Cos(lon * d)), (float)Math.Sin(lat * d), (float)(Math.Cos(lat * d) * Math.Sin(lon * d))) * R;
            PlayerLoop.Frame();
            Assert.StartsWith(latText, latitude.text);
            Assert.StartsWith(lonText, longitude.text);
        }
        // After the last case the compass image's uvRect.x must be -0.25, to four decimals.
        Assert.Equal(-0.25f, image.uvRect.x, 4);
    }

    [Fact]
    public void AudioSwapsClipsByLayerAndFadesAtMarker()
    {
        LayerMask.SetLayerName(8, "Sand");
        LayerMask.SetLayerName(9, "Rock");
        var player = new GameObject("Player", typeof(SFB_AudioManager));
        var sfb = player.GetComponent<SFB_AudioManager>();
        sfb.audioClips.Add(new SFB_AudioManager.AudioClipCategory { name = "Footsteps", audioClips = new[] { new AudioClip() } });
        var audio = player.AddComponent<PlayerAudioManager>();
        var sand = new AudioClip();
        // The ground mask covers both layer 8 ("Sand") and layer 9 ("Rock").
        audio.groundMask = (1 << 8) | (1 << 9);
        audio.audioClipGroup.Add(new PlayerAudioManager.AudioClipGroup { name = "Footsteps", layerNames = new List<string> { "Sand" }, audioClips = new List<AudioClip> { sand } });
        var ground = new GameObject("Ground", typeof(BoxCollider)) { layer = 9 };
        ground.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        player.transform.position = new Vector3(0, 0.5f, 0);
        var before = sfb.audioClips[0].audioClips;
        PlayerLoop.Frame();
        // Ground on "Rock", a layer no group lists, leaves the Footsteps clips as the very same
        // array.
        Assert.Same(before, sfb.audioClips[0].audioClips);
        ground.layer = 8;
        PlayerLoop.Frame();
        // Once the ground is on "Sand", the Footsteps category holds only the sand clip.
        Assert.Equal(new[] { sand }, sfb.audioClips[0].audioClips);

        var music = _camera.GetComponent<AudioSource>();
        var marker = new GameObject("Marker", typeof(BoxCollider)) { tag = "Marker" };
        player.SendMessage("OnTriggerEnter", ground.GetComponent<Collider>());
        PlayerLoop.Run(0.5f);
        // Entering a trigger that is not the marker leaves the music at full volume.
        Assert.Equal(1f, music.volume);
        player.SendMessage("OnTriggerEnter", marker.GetComponent<Collider>());
        PlayerLoop.Run(1.5f);
        // Entering the marker fades the music to about half at 1.5 s and to 0 by 3.1 s. Leaving it
        // restores full volume within 3.1 s.
        Assert.InRange(music.volume, 0.45f, 0.55f);
        PlayerLoop.Run(1.6f);
        Assert.Equal(0f, music.volume);
        player.SendMessage("OnTriggerExit", marker.GetComponent<Collider>());
        PlayerLoop.Run(3.1f);
        Assert.Equal(1f, music.volume);
    }
}
