// Replacement of the game's web back end (account updates, player records) and the avatar model
// host: an HttpListener on a loopback port, keeping everything in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class WebServer
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _files = Path.Combine(AppContext.BaseDirectory, "files");
    private readonly Dictionary<string, DateTime> _accounts = new Dictionary<string, DateTime>();
    private readonly List<Dictionary<string, string>> _records = new List<Dictionary<string, string>>();

    public WebServer(int port)
    {
        Root = $"http://127.0.0.1:{port}";
        _listener.Prefixes.Add(Root + "/");
    }

    /// <summary>A loopback port that nothing listens on now.</summary>
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>What STUBS_WEB_ROOT is set to for requests to reach this server.</summary>
    public string Root { get; }

    /// <summary>Each account's last update.</summary>
    public IReadOnlyDictionary<string, DateTime> Accounts => _accounts;

    public static void Main(string[] args)
    {
        var server = new WebServer(args.Length > 0 ? int.Parse(args[0]) : 5080);
        server.Start();
        Console.WriteLine("Serving on " + server.Root);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        _listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() => _listener.Close();

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            try
            {
                var (status, type, body) = Answer(context.Request);
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
            catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException || e is IOException)
            {
                // The listener already answered it (say 411 for a body without a length), or the client left.
            }
        }
    }

    private (int, string, byte[]) Answer(HttpListenerRequest request)
    {
        var path = request.Url.AbsolutePath;
        if (request.HttpMethod == "GET")
        {
            var file = Path.Combine(_files, Path.GetFileName(path));
            return File.Exists(file) ? (200, "application/octet-stream", File.ReadAllBytes(file)) : Text(404, "Not found: " + path);
        }
        var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
        string id = form["character_id"], rpm = form["rpm"], planet = form["planet"];
        var now = DateTime.UtcNow;
        if (path.EndsWith("account_update.php"))
        {
            var name = form["username"];
            if (name == null)
            {
                return Text(400, "No username");
            }
            var known = _accounts.ContainsKey(name);
            _accounts[name] = now;
            return Text(200, (known ? "Updated account " : "Created account ") + name);
        }
        if (form.Count == 0)
        {
            return Json(_records);
        }
        var found = _records.Where(r => r["character_id"] == id).ToList();
        if (id != null && rpm != null && planet != null)
        {
            if (found.Count == 0)
            {
                found.Add(new Dictionary<string, string> { ["created"] = Stamp(now), ["character_id"] = id });
                _records.Add(found[0]);
            }
            found[0]["rpm"] = rpm;
            found[0]["planet"] = planet;
            found[0]["updated"] = Stamp(now);
            return Json(found);
        }
        return id != null && form.Count == 1 ? Json(found) : Text(400, "Send no fields, character_id, or character_id with rpm and planet");
    }

    private static string Stamp(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss");

    private static (int, string, byte[]) Text(int status, string text) => (status, "text/plain", Encoding.UTF8.GetBytes(text));

    private static (int, string, byte[]) Json(object value) => (200, "application/json", JsonSerializer.SerializeToUtf8Bytes(value));
}
