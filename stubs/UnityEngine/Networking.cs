// Stand-in for Unity's web requests (UnityEngine.UnityWebRequestModule), handing on to HttpClient.
// When STUBS_WEB_ROOT is set (say http://127.0.0.1:5080), every request goes to that root with the
// URL's own path and query, which points the fixed hosts in the code at this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => _fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] _data = Array.Empty<byte>();

        public byte[] data => _data;
        public string text => System.Text.Encoding.UTF8.GetString(_data);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>A texture whose size is read from the PNG header.</summary>
        public static Texture2D GetContent(UnityWebRequest www)
        {
            var d = www.downloadHandler.data;
            // Only PNG is read here, and only its size, taken from the big-endian width and height
            // words of the IHDR chunk at bytes 16 and 20. No pixels are decoded, whereas Unity
            // decodes PNG or JPG data into the texture.
            int Read(int at) => d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];
            return new Texture2D(Read(16), Read(20));
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone => webRequest._task.IsCompleted;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, null) { downloadHandler = new DownloadHandlerTexture() };
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private static readonly HttpClient _client = new HttpClient();
        private readonly string _url;
        private readonly WWWForm _form;
        internal Task _task;

        internal UnityWebRequest(string url, WWWForm form)
        {
            var root = Environment.GetEnvironmentVariable("STUBS_WEB_ROOT");
            _url = string.IsNullOrEmpty(root) ? url : root.TrimEnd('/') + new Uri(url).PathAndQuery;
            _form = form;
        }

        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public Result result { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, null);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, formData);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            _task = Task.Run(async () =>
            {
                HttpResponseMessage response;
                try
                {
                    response = _form == null ? await _client.GetAsync(_url) : await _client.PostAsync(_url, new FormUrlEncodedContent(_form._fields));
                }
                catch (HttpRequestException e)
                {
                    error = "Cannot connect to destination host: " + e.Message;
                    result = Result.ConnectionError;
                    return;
                }
                downloadHandler._data = await response.Content.ReadAsByteArrayAsync();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = response.IsSuccessStatusCode ? null : $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
            });
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        /// <summary>
        /// Nothing is released here, whereas Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}
