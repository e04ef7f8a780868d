// Stands in for the game's server: TCP framing, the command dispatch, the asset server and the hooks for tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using PritaTra;

namespace GameServer
{
    /// <summary>
    /// Frames are a 4-byte big-endian length and that many ASCII bytes. Requests are base64 of
    /// XXTEA-encrypted JSON under the client key; replies are plain JSON, which the client reads
    /// when decrypting fails. Every request is handled under one lock, so the state is thread-safe.
    /// </summary>
    public partial class Server
    {
        const int MaxFrame = 16 * 1024 * 1024;

        readonly object sync = new object();
        readonly JsonObject data;
        readonly string clientKey;
        readonly AssetServer assets;
        readonly string bundlesDir;
        readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        readonly Dictionary<string, int> faults = new Dictionary<string, int>();
        readonly HashSet<string> drops = new HashSet<string>();
        readonly Dictionary<string, int> received = new Dictionary<string, int>();
        readonly List<Connection> connections = new List<Connection>();
        readonly long startedAt = Now();
        TcpListener listener;
        volatile bool running;

        /// <summary>Where each log line goes; the console unless a test sets it.</summary>
        public Action<string> Log = line => Console.WriteLine("[GameServer] " + line);

        /// <summary>data.json as copied next to this assembly.</summary>
        public static string DefaultDataFile
        {
            get { return Path.Combine(AppContext.BaseDirectory, "data.json"); }
        }

        public Server(string dataFile, string bundlesDir)
        {
            data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
            clientKey = (string)data["client_key"];
            if (string.IsNullOrEmpty(clientKey) || string.IsNullOrEmpty((string)data["asset_key"]))
            {
                throw new InvalidDataException(dataFile + ": client_key and asset_key are required");
            }
            this.bundlesDir = bundlesDir;
            assets = new AssetServer(bundlesDir, (string)data["asset_key"], line => Log(line));
            handlers = Handlers();
            CheckPromotions();
        }

        public int TcpPort { get; private set; }
        public int HttpPort { get; private set; }

        /// <summary>Port 0 takes any free port; TcpPort and HttpPort then tell which.</summary>
        public void Start(int tcpPort, int httpPort)
        {
            listener = new TcpListener(IPAddress.Loopback, tcpPort);
            listener.Start();
            TcpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            HttpPort = assets.Start(httpPort);
            running = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
        }

        public void Stop()
        {
            running = false;
            if (listener != null)
            {
                listener.Stop();
            }
            assets.Stop();
            lock (connections)
            {
                foreach (Connection c in connections)
                {
                    c.Client.Close();
                }
                connections.Clear();
            }
        }

        // ---- for tests ----

        /// <summary>The devices that have a player, in the order they were created.</summary>
        public string[] DeviceIds()
        {
            lock (sync) { return players.Values.OrderBy(p => p.UserId).Select(p => p.DeviceId).ToArray(); }
        }

        /// <summary>The player's user_id, or 0 when the device has none yet.</summary>
        public int GetUserId(string deviceId)
        {
            lock (sync) { Player p; return players.TryGetValue(deviceId, out p) ? p.UserId : 0; }
        }

        public long GetCoins(string deviceId)
        {
            lock (sync) { return players[deviceId].Coins; }
        }

        /// <summary>Creates the player when the device has none yet, so a test can set coins before the client registers.</summary>
        public void SetCoins(string deviceId, long coins)
        {
            lock (sync) { PlayerOf(deviceId).Coins = coins; }
        }

        /// <summary>The next request of this cmd is answered with this code, an error msg and {} data, without being handled.</summary>
        public void FailNext(string cmd, int code)
        {
            lock (sync) { faults[cmd] = code; }
        }

        /// <summary>The next request of this cmd is neither handled nor answered.</summary>
        public void DropNext(string cmd)
        {
            lock (sync) { drops.Add(cmd); }
        }

        /// <summary>How many requests of this cmd have arrived.</summary>
        public int Received(string cmd)
        {
            lock (sync) { int n; return received.TryGetValue(cmd, out n) ? n : 0; }
        }

        // ---- TCP ----

        class Connection
        {
            public System.Net.Sockets.TcpClient Client;
            public NetworkStream Stream;
            public Player Player;
            public readonly object WriteLock = new object();
            /// <summary>Messages a handler queues to follow its reply, e.g. a broadcast push.</summary>
            public readonly List<JsonObject> Pushes = new List<JsonObject>();
        }

        void AcceptLoop()
        {
            while (running)
            {
                System.Net.Sockets.TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception) when (!running)
                {
                    return;
                }
                catch (SocketException e)
                {
                    Log("accept failed: " + e.Message);
                    continue;
                }
                var c = new Connection { Client = client, Stream = client.GetStream() };
                lock (connections) { connections.Add(c); }
                new Thread(() => ReadLoop(c)) { IsBackground = true, Name = "GameServer connection" }.Start();
            }
        }

        /// <summary>Collects bytes until whole frames are there; a read may hold several frames or part of one.</summary>
        void ReadLoop(Connection c)
        {
            string peer = c.Client.Client.RemoteEndPoint.ToString();
            Log("connection from " + peer);
            var buffer = new MemoryStream();
            var chunk = new byte[32 * 1024];
            try
            {
                int n;
                while ((n = c.Stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    buffer.Write(chunk, 0, n);
                    byte[] bytes = buffer.GetBuffer();
                    int used = 0, length = (int)buffer.Length;
                    while (length - used >= 4)
                    {
                        int size = (bytes[used] << 24) | (bytes[used + 1] << 16) | (bytes[used + 2] << 8) | bytes[used + 3];
                        if (size <= 0 || size > MaxFrame)
                        {
                            throw new InvalidDataException("bad frame length " + size);
                        }
                        if (length - used - 4 < size)
                        {
                            break;
                        }
                        HandleFrame(c, Encoding.ASCII.GetString(bytes, used + 4, size));
                        used += 4 + size;
                    }
                    var rest = new MemoryStream();
                    rest.Write(bytes, used, length - used);
                    buffer = rest;
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidDataException)
            {
                if (running)
                {
                    Log("connection " + peer + ": " + e.Message);
                }
            }
            finally
            {
                c.Client.Close();
                lock (connections) { connections.Remove(c); }
                Log("connection from " + peer + " closed");
            }
        }

        void HandleFrame(Connection c, string payload)
        {
            JsonObject request;
            try
            {
                request = JsonNode.Parse(XXTEADecrypt.DecryptBase64StringToString(payload, clientKey)).AsObject();
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is JsonException || e is InvalidOperationException)
            {
                Log("a frame that is not XXTEA+base64 JSON under the client key, ignored");
                return;
            }
            string cmd = Text(request, "cmd");
            string identifier = Text(request, "identifier");
            JsonObject args = request["data"] as JsonObject ?? new JsonObject();

            Reply reply;
            try
            {
                reply = Dispatch(c, cmd, args);
            }
            catch (Exception e)
            {
                Log(string.Format("{0} failed: {1}", cmd, e));
                reply = Reply.Error(CodeServerError, "server error");
            }
            if (reply == null)
            {
                Log(string.Format("-> {0} dropped (test)", cmd));
                return;
            }
            var message = new JsonObject
            {
                ["cmd"] = cmd,
                ["code"] = reply.Code,
                ["msg"] = reply.Msg,
                ["identifier"] = identifier,
                ["data"] = reply.Data ?? new JsonObject(),
            };
            Send(c, message);
            Log(string.Format("-> {0} code {1}", cmd, reply.Code));
            List<JsonObject> pushes;
            lock (sync)
            {
                pushes = new List<JsonObject>(c.Pushes);
                c.Pushes.Clear();
            }
            foreach (JsonObject push in pushes)
            {
                Send(c, push);
                Log(string.Format("-> {0} ({1})", Text(push, "cmd"), Text(push, "identifier")));
            }
        }

        void Send(Connection c, JsonObject message)
        {
            // The default encoder writes every non-ASCII character as \uXXXX.
            byte[] body = Encoding.ASCII.GetBytes(message.ToJsonString());
            byte[] frame = new byte[4 + body.Length];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            Array.Copy(body, 0, frame, 4, body.Length);
            lock (c.WriteLock)
            {
                c.Stream.Write(frame, 0, frame.Length);
            }
        }

        Reply Dispatch(Connection c, string cmd, JsonObject args)
        {
            lock (sync)
            {
                Log(string.Format("<- {0} (user {1})", cmd, c.Player == null ? "-" : c.Player.UserId.ToString()));
                int count;
                received.TryGetValue(cmd, out count);
                received[cmd] = count + 1;

                int code;
                if (drops.Remove(cmd))
                {
                    return null;
                }
                if (faults.TryGetValue(cmd, out code))
                {
                    faults.Remove(cmd);
                    return Reply.Error(code, "test error");
                }
                Func<Connection, JsonObject, Reply> handler;
                if (!handlers.TryGetValue(cmd, out handler))
                {
                    Log("unknown command: " + cmd);
                    return Reply.Error(CodeUnknown, "unknown command");
                }
                if (c.Player == null && cmd != "register" && cmd != "echo")
                {
                    return Reply.Error(CodeNotRegistered, "register first");
                }
                return handler(c, args);
            }
        }

        class Reply
        {
            public int Code;
            public string Msg = "";
            public JsonObject Data;

            public static Reply Ok(JsonObject data)
            {
                return new Reply { Data = data };
            }

            public static Reply Error(int code, string msg)
            {
                return new Reply { Code = code, Msg = msg };
            }
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
