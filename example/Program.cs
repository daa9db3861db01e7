// The start. It does the host's part that Unity's scenes, inspector and project settings do for the
// game's scripts, and no more: it serves the web back end replacement on this machine, fills each
// scene with the real classes when it loads, clicks the login button and runs frames. Login,
// registration, character creation, Play and the world load then happen by themselves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Atavism;
using SpaceGraphicsToolkit;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The web back end replacement, on a free loopback port.
var server = new WebServer(WebServer.FreePort());
// The server runs before any scene loads, so it is already listening when the first request goes
// out.
server.Start();
Environment.SetEnvironmentVariable("STUBS_WEB_ROOT", server.Root);

// What the project settings and the inspector hold.
ClientAPI.Instance.characterSceneName = PluckConstants.CHARACTERSELECTIONSCENE;
const int TerrainLayer = 8;
// Layer 8 is used for the terrain object, for the footstep audio's mask (1 << 8 = 256) and, by
// this name, in the footstep group's layerNames.
LayerMask.SetLayerName(TerrainLayer, "Terrain");

// The sceneLoaded handler sets these; each stays null until its scene has loaded.
Button loginButton = null;
GameObject player = null;
TMP_Text latitude = null, longitude = null;

// A scene's objects get their serialized values before they wake, as when Unity loads a scene.
GameObject Inactive(string name, params Type[] components)
{
    var go = new GameObject(name);
    // Deactivating before adding components holds back Awake and OnEnable, so fields can be set
    // first; the caller activates the object once they are.
    go.SetActive(false);
    foreach (var type in components)
    {
        go.AddComponent(type);
    }
    return go;
}

// Frames come at Unity's pace, 50 a second, so web requests have their real time to travel.
void Run(float seconds)
{
    // The end time is fixed once, so at 50 frames a second Run(0.04f) gives about two frames.
    for (float end = Time.time + seconds; Time.time < end;)
    {
        PlayerLoop.Frame();
        Thread.Sleep(20);
    }
}

// This reaches private serialized fields as the inspector would; a wrong field name makes GetField
// return null and SetValue throw.
void Set(object target, string field, object value) =>
    target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

// The handler is added before the first LoadScene, so every scene is filled as it loads.
SceneManager.sceneLoaded += (scene, mode) =>
{
    if (scene.name == "Login")
    {
        var login = new GameObject("Login", typeof(LoginController), typeof(AnonymousLogin)).GetComponent<AnonymousLogin>();
        loginButton = new GameObject("Anonymous Login Button", typeof(Button)).GetComponent<Button>();
        // This wiring stands in for the button's onClick set in the inspector.
        loginButton.onClick.AddListener(login.AnonymousAuthentication);
    }
    else if (scene.name == PluckConstants.CHARACTERSELECTIONSCENE)
    {
        new GameObject("Character Selection", typeof(CharacterSelectionCreationManager));
        new GameObject("Character Slot", typeof(UGUICharacterSelectSlot), typeof(UGUICharacterRaceSlot), typeof(AutomaticCharacterSelection));
    }
    else if (scene.name == GameServer.WorldSceneName)
    {
        var planet = new GameObject("Planet").AddComponent<SgtTerrainPlanet>();
        // The tag and layer match controller.terrainColliderTag and the audio mask below.
        var terrain = new GameObject("Terrain", typeof(SgtTerrainObject), typeof(BoxCollider)) { tag = "Terrain", layer = TerrainLayer };
        terrain.transform.SetParent(planet.transform);
        terrain.transform.position = new Vector3(0, 99.5f, 0);
        // A 1-high box centred at 99.5 has its top face at y 100, where the player stands.
        terrain.GetComponent<BoxCollider>().size = new Vector3(60, 1, 60);

        var orbit = Inactive("Orbit Inversion", typeof(PlanetOrbitInversion));
        // The planet is listed while the object is inactive, so it is already there when the
        // component wakes.
        orbit.GetComponent<PlanetOrbitInversion>().Planets.Add(planet.gameObject);
        orbit.SetActive(true);

        // Camera.main finds the camera by this tag.
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 102, -6);

        var canvas = Inactive("Compass Canvas", typeof(RawImage), typeof(PlanetaryCoordinates));
        latitude = new GameObject("Latitude").AddComponent<TextMeshProUGUI>();
        longitude = new GameObject("Longitude").AddComponent<TextMeshProUGUI>();
        var compass = canvas.GetComponent<PlanetaryCoordinates>();
        compass.playerCamera = camera.transform;
        Set(compass, "compassImage", canvas.GetComponent<RawImage>());
        Set(compass, "latitude", latitude);
        Set(compass, "longitude", longitude);
        canvas.SetActive(true);

        var solarSystem = Inactive("Solar System", typeof(LoadSolarSystem));
        Set(solarSystem.GetComponent<LoadSolarSystem>(), "solarSystemScene", "SolarSystem");
        solarSystem.SetActive(true);

        new GameObject("Account Update", typeof(AtavismDbConnector));

        player = Inactive("Player", typeof(AtavismNode), typeof(Rigidbody), typeof(CustomAtavismMobController),
            typeof(CustomCharacterController), typeof(ApplyPlanetaryGravity), typeof(DbConnector), typeof(CustomAvatarLoader),
            typeof(SFB_AudioManager), typeof(PlayerAudioManager));
        // The ground ray starts 0.5 above the feet and reaches 0.05 below them, down to 100.15, so
        // an upright player at 100.2 first falls 0.2 and then lands.
        player.transform.position = new Vector3(0, 100.2f, 0);
        // Play stored this oid; the setter registers the node, so GetObjectNode finds the player
        // and IsPlayer is true.
        player.GetComponent<AtavismNode>().Oid = OID.fromLong(ClientAPI.GetPlayerOid());
        var controller = player.GetComponent<CustomCharacterController>();
        controller.planet = planet;
        controller.terrainObject = terrain.GetComponent<SgtTerrainObject>();
        controller.terrainColliderTag = "Terrain";
        player.GetComponent<ApplyPlanetaryGravity>()._customCharacterController = controller;
        Set(player.GetComponent<CustomAvatarLoader>(), "_avatarIds", new List<string> { "blank-avatar-a", "blank-avatar-b" });
        player.GetComponent<SFB_AudioManager>().audioClips.Add(new SFB_AudioManager.AudioClipCategory { name = "Footsteps", audioClips = new AudioClip[0] });
        var audio = player.GetComponent<PlayerAudioManager>();
        audio.groundMask = 1 << TerrainLayer;
        audio.audioClipGroup.Add(new PlayerAudioManager.AudioClipGroup
        {
            name = "Footsteps",
            layerNames = new List<string> { "Terrain" },
            audioClips = new List<AudioClip> { new AudioClip { name = "Blank Terrain Step" } },
        });
        // Activated last, after every reference above is set.
        player.SetActive(true);
    }
};

SceneManager.LoadScene("Login");
// The login scene needs a few frames to wake before its button exists to be clicked.
Run(0.04f);
loginButton.onClick.Invoke();
// The limit is on game time since start, not on this loop.
while (player == null && Time.time < 30)
{
    Run(0.02f);
}
// One more second of frames before the walk starts.
Run(1);

Console.WriteLine($"Player {ClientAPI.GetPlayerOid()} in the world at {player.transform.position}; walking forward for 3 s");
Input.SetAxis("Vertical", 1);
Run(3);
// After the axis returns to 0, half a second lets the movement settle before positions are read.
Input.SetAxis("Vertical", 0);
Run(0.5f);

// Index 0 is the Footsteps category added at setup, which starts with no clips.
var clips = player.GetComponent<SFB_AudioManager>().audioClips[0].audioClips.Select(c => c.name);
Console.WriteLine($"Position: {player.transform.position}");
Console.WriteLine($"Latitude: {latitude.text}, longitude: {longitude.text}");
// Enumerating a Transform gives its direct children only.
Console.WriteLine($"Avatar children: {string.Join(", ", player.transform.Cast<Transform>().Select(t => t.name))}");
Console.WriteLine($"Footstep clips: {string.Join(", ", clips)}");
server.Stop();
