// Stands in for the game's server side over HTTP: the asset server (resource_path) and the log server (log_server).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PritaTra;

namespace GameServer
{
    /// <summary>
    /// GET /path (or /android/path, as the game asks on Android) serves Bundles/path: a file as it is,
    /// a folder zipped, and path.bytes for a folder the zip XXTEA-encrypted under the asset key.
    /// POST /api/error/log and /api/event/log log one line.
    /// </summary>
    class AssetServer
    {
        readonly string root;
        readonly string key;
        readonly Action<string> log;
        HttpListener listener;

        public AssetServer(string bundlesDir, string key, Action<string> log)
        {
            root = Path.GetFullPath(bundlesDir).TrimEnd(Path.DirectorySeparatorChar);
            this.key = key;
            this.log = log;
        }

        public int Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "GameServer http" }.Start();
            return port;
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
            }
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            byte[] body = null;
            int status = 404;
            try
            {
                if (request.HttpMethod == "POST" && (path == "/api/error/log" || path == "/api/event/log"))
                {
                    string text = new StreamReader(request.InputStream, request.ContentEncoding).ReadToEnd();
                    text = text.Replace('\r', ' ').Replace('\n', ' ');
                    log(string.Format("client log {0}: {1}", path, text.Length > 300 ? text.Substring(0, 300) + "..." : text));
                    body = new byte[0];
                }
                else if (request.HttpMethod == "GET")
                {
                    body = Asset(path.TrimStart('/'));
                }
                status = body == null ? 404 : 200;
            }
            catch (Exception e)
            {
                log("HTTP " + path + " failed: " + e.Message);
                status = 500;
                body = null;
            }
            try
            {
                context.Response.StatusCode = status;
                if (body != null)
                {
                    context.Response.ContentType = "application/octet-stream";
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
                log("HTTP " + path + ": " + e.Message);
            }
            if (request.HttpMethod != "POST" || status != 200)
            {
                log(string.Format("HTTP {0} {1} {2}", request.HttpMethod, path, status));
            }
        }

        /// <summary>The bytes for a path under the bundles folder, or null.</summary>
        byte[] Asset(string relative)
        {
            if (relative.StartsWith("android/"))
            {
                relative = relative.Substring("android/".Length);
            }
            string full = Path.GetFullPath(Path.Combine(root, relative)).TrimEnd(Path.DirectorySeparatorChar);
            if (full != root && !full.StartsWith(root + Path.DirectorySeparatorChar))
            {
                return null;
            }
            if (File.Exists(full))
            {
                return File.ReadAllBytes(full);
            }
            if (Directory.Exists(full))
            {
                return Zip(full);
            }
            if (full.EndsWith(".bytes") && Directory.Exists(full.Substring(0, full.Length - 6)))
            {
                return XXTEAEncrypt.Encrypt(Zip(full.Substring(0, full.Length - 6)), key);
            }
            return null;
        }

        /// <summary>The folder as a zip, entries relative to it with forward slashes.</summary>
        static byte[] Zip(string folder)
        {
            var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (string file in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string name = Path.GetRelativePath(folder, file).Replace('\\', '/');
                    using (Stream entry = zip.CreateEntry(name).Open())
                    using (Stream source = File.OpenRead(file))
                    {
                        source.CopyTo(entry);
                    }
                }
            }
            return stream.ToArray();
        }
    }
}
