// Stands in for the Unity engine's downloads: WWW, WWWForm and UnityWebRequest, doing real HTTP
// with HttpClient (and reading file:// paths).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal static class Http
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        public sealed class Result
        {
            public byte[] bytes = new byte[0];
            public string error;
            public long code;
        }

        public static Task<Result> Fetch(string url, string method, byte[] body, IDictionary<string, string> headers)
        {
            return Task.Run(async () =>
            {
                var r = new Result();
                try
                {
                    var uri = new Uri(url);
                    if (uri.IsFile)
                    {
                        if (File.Exists(uri.LocalPath)) { r.bytes = File.ReadAllBytes(uri.LocalPath); r.code = 200; }
                        else r.error = "Couldn't open file " + uri.LocalPath;
                        return r;
                    }
                    var req = new HttpRequestMessage(new HttpMethod(method), uri);
                    if (body != null) req.Content = new ByteArrayContent(body);
                    if (headers != null)
                        foreach (var h in headers)
                            if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (var resp = await client.SendAsync(req))
                    {
                        r.code = (long)resp.StatusCode;
                        r.bytes = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) r.error = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    r.error = e.Message;
                }
                return r;
            });
        }

        public static string Url(string url)
        {
            // A plain path is read as a file, as the engine does on desktop.
            return url.Contains("://") ? url : "file://" + Path.GetFullPath(url);
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data
        {
            get
            {
                var parts = new List<string>();
                foreach (var f in fields) parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""));
                return Encoding.UTF8.GetBytes(string.Join("&", parts));
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<Http.Result> task;

        public WWW(string url) : this(url, null, null, "GET") { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, "POST") { }
        public WWW(string url, byte[] postData) : this(url, postData, null, "POST") { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, postData == null ? "GET" : "POST") { }

        WWW(string url, byte[] body, IDictionary<string, string> headers, string method)
        {
            this.url = url;
            task = Http.Fetch(Http.Url(url), method, body, headers);
        }

        /// <summary>
        /// The version is ignored and nothing is cached, so each call starts a fresh download,
        /// unlike Unity.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        /// <summary>
        /// Progress jumps from 0 to 1 on completion, with none of the partial values Unity reports
        /// during a download.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? task.Result.error : null; } }
        public byte[] bytes { get { return isDone ? task.Result.bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D { name = url }; } }
        public AssetBundle assetBundle { get { return AssetBundle.LoadFromMemory(bytes); } }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes = new byte[0];
        public byte[] data { get { return bytes; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler : IDisposable
    {
        internal byte[] bytes;
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { bytes = data; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task<Http.Result> task;

        public UnityWebRequest() { }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }

        public static UnityWebRequest Post(string uri, string postData)
        {
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData)));
        }

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data));
            r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return r;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        /// <summary>
        /// The timeout is stored but never passed to Http.Fetch, so every request gets the shared
        /// client's 60-second limit. In Unity, a nonzero value aborts the request after that many
        /// seconds and zero means no limit.
        /// </summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get { return Sync(); } }
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public long responseCode { get { return isDone ? task.Result.code : 0; } }
        public string error { get { return isDone ? task.Result.error : null; } }
        public bool isNetworkError { get { return isDone && task.Result.error != null && task.Result.code == 0; } }
        public bool isHttpError { get { return isDone && task.Result.code >= 400; } }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Http.Fetch(Http.Url(url), method, uploadHandler == null ? null : uploadHandler.bytes, headers);
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.doneWhen = Sync;
            return op;
        }

        bool Sync()
        {
            if (task == null || !task.IsCompleted) return false;
            if (downloadHandler != null && !downloadHandler.isDone)
            {
                downloadHandler.bytes = task.Result.bytes;
                downloadHandler.isDone = true;
            }
            return true;
        }

        /// <summary>
        /// Abort does nothing here, so a running request still finishes, unlike Unity, where Abort
        /// stops it.
        /// </summary>
        public void Abort() { }
        public void Dispose() { }
    }
}
