/*
 * Runs a local web server, points the STUBS_WEB_ROOT environment variable at it and redirects
 * standard error, then tests the avatar, database and image components against it. Each test
 * creates components and then advances frames with PlayerLoop.Frame until a callback, server state
 * or logged error shows up. Results come back asynchronously, so `Until` and `Ask` poll instead of
 * blocking. The constructor and Dispose set up and restore the shared process state around every
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Atavism;
using Newtonsoft.Json;
using ReadyPlayerMe.Core;
using Tangle.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WebTests : IDisposable
{
    /// <summary>
    /// Holds the variable's prior value so Dispose can restore it after the constructor overwrites
    /// it.
    /// </summary>
    private readonly string _root = Environment.GetEnvironmentVariable("STUBS_WEB_ROOT");
    private readonly TextWriter _stderr = Console.Error;
    /// <summary>
    /// Collects everything written to standard error; tests treat a non-empty buffer as the sign
    /// that a failure was logged.
    /// </summary>
    private readonly StringWriter _errors = new StringWriter();
    private readonly WebServer _server = new WebServer(WebServer.FreePort());

    public WebTests()
    {
        // The frame loop is reset and the server started before the root is published, so
        // `_server.Root` is available when the variable is set.
        PlayerLoop.Reset();
        _server.Start();
        Environment.SetEnvironmentVariable("STUBS_WEB_ROOT", _server.Root);
        Console.SetError(_errors);
    }

    public void Dispose()
    {
        _server.Stop();
        Environment.SetEnvironmentVariable("STUBS_WEB_ROOT", _root);
        Console.SetError(_stderr);
    }

    /// <summary>Runs frames while the requests travel, until done or about three seconds.</summary>
    private static void Until(Func<bool> done, int frames = 300)
    {
        // A timeout is not an error: the loop just ends and the caller's assertions report what
        // was missing. With 10 ms per frame, 50 frames is about half a second.
        for (; frames > 0 && !done(); frames--)
        {
            PlayerLoop.Frame();
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Turns a callback request into a return value, or null if no answer arrives within the frame
    /// budget.
    /// </summary>
    private static string Ask(DbConnector db, Action<DbConnector, Action<string>> request)
    {
        string answer = null;
        request(db, r => answer = r);
        Until(() => answer != null);
        return answer;
    }

    /// <summary>
    /// Sorted by name so assertions do not depend on the order in which children were added.
    /// </summary>
    private static string[] Children(GameObject g) => g.transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n).ToArray();

    [Fact]
    public void DbConnectorCreatesUpdatesFindsAndListsRecords()
    {
        var db = new GameObject("db").AddComponent<DbConnector>();
        // The first update for id "7" creates the record, which comes back as a JSON list holding
        // one item.
        var created = JsonConvert.DeserializeObject<List<Record>>(Ask(db, (d, c) => d.UpdateRequest("7", "blank-avatar-a", "Mars", c))).Single();
        Assert.Equal(("7", "blank-avatar-a", "Mars"), (created.character_id, created.rpm, created.planet));
        Assert.True(DateTime.TryParse(created.created, out _) && DateTime.TryParse(created.updated, out _));
        var updated = Ask(db, (d, c) => d.UpdateRequest("7", "blank-avatar-b", "Moon", c));
        var record = JsonConvert.DeserializeObject<List<Record>>(updated).Single();
        // The second update replaces rpm and planet, but the created timestamp must stay the same.
        Assert.Equal(("7", "blank-avatar-b", "Moon", created.created), (record.character_id, record.rpm, record.planet, record.created));
        // The lookup and the full listing must return exactly the update's JSON, because only one
        // record exists.
        Assert.Equal(updated, Ask(db, (d, c) => d.GetSpecificRecordRequest("7", c)));
        Assert.Equal(updated, Ask(db, (d, c) => d.RequestRecords(c)));
        // An id that was never written yields an empty JSON array rather than null.
        Assert.Equal("[]", Ask(db, (d, c) => d.GetSpecificRecordRequest("8", c)));
    }

    [Fact]
    public void DbConnectorSkipsCallbackWhenNothingListens()
    {
        // Nothing listens on a freshly chosen free port, so the request fails. Dispose restores
        // the variable afterwards.
        Environment.SetEnvironmentVariable("STUBS_WEB_ROOT", "http://127.0.0.1:" + WebServer.FreePort());
        var called = false;
        new GameObject("db").AddComponent<DbConnector>().RequestRecords(_ => called = true);
        Until(() => called, 50);
        Assert.False(called);
    }

    [Fact]
    public void AtavismDbConnectorPostsTheLoggedInAccount()
    {
        // The test expects the component to post this stored username to the server's accounts.
        PlayerPrefs.SetString("USERNAME", "guest42");
        new GameObject("accounts").AddComponent<AtavismDbConnector>();
        Until(() => _server.Accounts.ContainsKey("guest42"));
        Assert.Equal(new[] { "guest42" }, _server.Accounts.Keys);
    }

    private static GameObject Player(long oid, params string[] avatarIds)
    {
        var player = new GameObject("player");
        player.AddComponent<AtavismNode>().Oid = OID.fromLong(oid);
        player.AddComponent<DbConnector>();
        Host.Set(player.AddComponent<CustomAvatarLoader>(), "_avatarIds", avatarIds.ToList());
        // Returns only after the loader has attached at least one child.
        Until(() => player.transform.childCount > 0);
        return player;
    }

    [Fact]
    public void CustomAvatarLoaderChoosesStoresAndLoadsAnAvatar()
    {
        var player = Player(11, "blank-avatar-a", "blank-avatar-b");
        var record = JsonConvert.DeserializeObject<List<Record>>(Ask(player.GetComponent<DbConnector>(), (d, c) => d.GetSpecificRecordRequest("11", c))).Single();
        Assert.Contains(record.rpm, new[] { "blank-avatar-a", "blank-avatar-b" });
        // The expected parts depend on the chosen avatar: "blank-avatar-a" gives Body and Hair,
        // and "blank-avatar-b" gives Body and Helmet.
        Assert.Equal(new[] { "Body", record.rpm == "blank-avatar-a" ? "Hair" : "Helmet" }, Children(player));
    }

    [Fact]
    public void CustomAvatarLoaderLoadsTheRecordedAvatarAndWritesNothing()
    {
        var db = new GameObject("db").AddComponent<DbConnector>();
        var before = Ask(db, (d, c) => d.UpdateRequest("12", "blank-avatar-b", "Moon", c));
        var player = Player(12, "blank-avatar-a");
        Assert.Equal(new[] { "Body", "Helmet" }, Children(player));
        // An unchanged listing shows that loading an existing record wrote nothing back.
        Assert.Equal(before, Ask(db, (d, c) => d.RequestRecords(c)));
    }

    /// <summary>
    /// Captures the loaded avatar through the completion override so the test can inspect it.
    /// </summary>
    private class NpcLoader : TR1NPCLoader
    {
        public GameObject Avatar;

        protected override void OnLoadCompleted(object sender, CompletionEventArgs args) => Avatar = args.Avatar;
    }

    [Fact]
    public void TR1NPCLoaderLoadsAServedCodeAndLogsAnUnknownOne()
    {
        var npc = new GameObject("npc").AddComponent<NpcLoader>();
        Host.Set(npc, "RPM_code", "blank-avatar-a");
        var unknown = new GameObject("unknown").AddComponent<TR1NPCLoader>();
        Host.Set(unknown, "RPM_code", "nobody");
        // Waits for both outcomes: the served code loading and the unknown code logging an error.
        Until(() => npc.Avatar != null && _errors.ToString() != "");
        Assert.Equal("blank-avatar-a", npc.Avatar.name);
        Assert.Equal(new[] { "Armature", "Body", "Hair" }, Children(npc.Avatar));
        // Armature has no Renderer, so only the mesh parts remain, in transform order.
        Assert.Equal(new[] { "Body", "Hair" }, npc.Avatar.transform.Cast<Transform>().Where(t => t.GetComponent<Renderer>() != null).Select(t => t.name));
        Assert.Contains("Failed to load avatar:", _errors.ToString());
        Assert.Contains("nobody.glb", _errors.ToString());
    }

    private static RawImage Display(string url, Texture texture)
    {
        var go = new GameObject("image");
        // Stays inactive until the url and starting texture are set, then is activated.
        go.SetActive(false);
        var display = go.AddComponent<ImageDisplay>();
        Host.Set(display, "_url", url);
        go.GetComponent<RawImage>().texture = texture;
        go.SetActive(true);
        return go.GetComponent<RawImage>();
    }

    [Fact]
    public void ImageDisplayShowsAServedPngAndKeepsTheTextureOnFailure()
    {
        var old = new Texture2D(1, 1);
        var shown = Display("https://images.example/blank.png", old);
        var missing = Display("https://images.example/missing.png", old);
        Until(() => shown.texture != old && _errors.ToString() != "");
        // The served blank.png is 4 by 2 pixels.
        Assert.Equal((4, 2), (shown.texture.width, shown.texture.height));
        // The failed download must leave the original texture in place.
        Assert.Same(old, missing.texture);
        Assert.Contains("Failed to download image", _errors.ToString());
    }
}
