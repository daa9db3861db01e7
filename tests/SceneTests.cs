/*
 * Checks the additive scene helpers. LoadSolarSystem loads its serialized scene additively once
 * when enabled and only logs when asked to load it again. SceneUnloader unloads its named scene,
 * together with objects created during that scene's load, and leaves other objects alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests
{
    public SceneTests() => PlayerLoop.Reset();

    [Fact]
    public void LoadSolarSystemLoadsItsSceneAdditivelyOnce()
    {
        var loads = new List<(string, LoadSceneMode)>();
        UnityAction<Scene, LoadSceneMode> record = (s, m) => loads.Add((s.name, m));
        SceneManager.sceneLoaded += record;
        var go = new GameObject("loader");
        // The object starts inactive so the serialized scene name is set before the component's
        // startup runs.
        go.SetActive(false);
        var loader = go.AddComponent<LoadSolarSystem>();
        Host.Set(loader, "solarSystemScene", "Solar");
        go.SetActive(true);
        PlayerLoop.Run(0.1f);
        Assert.Equal(new[] { ("Solar", LoadSceneMode.Additive) }, loads);
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.True(SceneManager.GetSceneAt(1).isLoaded);
        // An additive load leaves the initial, empty-named scene active.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        // A second request only logs and adds neither a load event nor a scene.
        Assert.Contains("Scene has already been loaded.", Host.Log(() => loader.LoadSceneAsync("Solar")));
        PlayerLoop.Run(0.1f);
        SceneManager.sceneLoaded -= record;
        Assert.Single(loads);
        Assert.Equal(2, SceneManager.sceneCount);
    }

    [Fact]
    public void SceneUnloaderUnloadsItsSceneWithItsObjects()
    {
        GameObject ship = null, part = null;
        // Objects created inside the sceneLoaded callback are expected to belong to "Ship", while
        // keep, created afterwards, must survive the unload.
        UnityAction<Scene, LoadSceneMode> fill = (s, m) =>
        {
            ship = new GameObject("ship");
            part = new GameObject("part");
            part.transform.SetParent(ship.transform);
        };
        SceneManager.sceneLoaded += fill;
        SceneManager.LoadSceneAsync("Ship", LoadSceneMode.Additive);
        PlayerLoop.Frame();
        SceneManager.sceneLoaded -= fill;
        var keep = new GameObject("keep");
        var unloader = new GameObject("unloader").AddComponent<SceneUnloader>();
        Host.Set(unloader, "sceneToUnload", "Ship");
        PlayerLoop.Run(0.1f);
        Assert.True(ship == null && part == null);
        Assert.True(keep != null && unloader != null);
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Equal("", SceneManager.GetSceneAt(0).name);
    }
}
