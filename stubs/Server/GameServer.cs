// Stand-in for the game's server: one loopback listener for the HTTP API, the content host and the room server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace ServerStandIn
{
    public class HttpRequest
    {
        public string Method, Path, Query;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
        public string BodyText { get { return Encoding.UTF8.GetString(Body); } }
    }

    public class HttpReply
    {
        public int Status = 200;
        public string ContentType = "application/json";
        public byte[] Body = new byte[0];
        public static HttpReply Text(string s, string type = "text/plain", int status = 200) { return new HttpReply { Status = status, ContentType = type, Body = Encoding.UTF8.GetBytes(s) }; }
        public static HttpReply NotFound() { return Text("not found", status: 404); }
    }

    public class GameServer
    {
        public ServerState State = new ServerState();
        public Api Api;
        public ContentHost Content;
        public RoomServer Rooms;
        TcpListener listener;

        public int Port { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }
        public string RoomUrl { get { return "ws://127.0.0.1:" + Port + "/socket.io"; } }

        public GameServer()
        {
            Api = new Api(State);
            Content = new ContentHost(State);
            Rooms = new RoomServer(State);
        }

        public void Start(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            listener?.Stop();
            Rooms.CloseAll();
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        async Task Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    while (true)
                    {
                        var req = await ReadRequest(stream);
                        if (req == null) return;
                        string upgrade;
                        if (req.Headers.TryGetValue("Upgrade", out upgrade) && upgrade.Equals("websocket", StringComparison.OrdinalIgnoreCase))
                        {
                            string key = req.Headers["Sec-WebSocket-Key"];
                            string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
                            await stream.WriteAsync(head, 0, head.Length);
                            var ws = WebSocket.CreateFromStream(stream, true, null, TimeSpan.FromSeconds(30));
                            await Rooms.RunSocket(req.Path, ws);
                            return;
                        }
                        HttpReply reply;
                        try { reply = Handle(req); }
                        catch (Exception e) { reply = HttpReply.Text(e.ToString(), status: 500); }
                        // Any status other than 200 goes out with the reason phrase Error, whereas
                        // an HTTP server normally sends the phrase that belongs to the code, such
                        // as Not Found for 404.
                        string headers = "HTTP/1.1 " + reply.Status + " " + (reply.Status == 200 ? "OK" : "Error") + "\r\nContent-Type: " + reply.ContentType
                            + "\r\nContent-Length: " + reply.Body.Length + "\r\nAccess-Control-Allow-Origin: *\r\n\r\n";
                        byte[] h = Encoding.ASCII.GetBytes(headers);
                        await stream.WriteAsync(h, 0, h.Length);
                        await stream.WriteAsync(reply.Body, 0, reply.Body.Length);
                    }
                }
                catch (Exception) { }
            }
        }

        HttpReply Handle(HttpRequest req)
        {
            if (req.Path.StartsWith("/api/")) return Api.Handle(req.Path.Substring(5).Trim('/'), req.BodyText);
            if (req.Path.Contains("/socket.io/1")) return Rooms.Handshake();
            return Content.Handle(req);
        }

        static async Task<HttpRequest> ReadRequest(Stream s)
        {
            var head = new MemoryStream();
            var one = new byte[1];
            while (true)
            {
                if (await s.ReadAsync(one, 0, 1) == 0) return null;
                head.WriteByte(one[0]);
                long n = head.Length;
                var b = head.GetBuffer();
                if (n >= 4 && b[n - 4] == '\r' && b[n - 3] == '\n' && b[n - 2] == '\r' && b[n - 1] == '\n') break;
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
            string[] first = lines[0].Split(' ');
            var req = new HttpRequest { Method = first[0] };
            string target = first[1];
            int q = target.IndexOf('?');
            req.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
            req.Query = q < 0 ? "" : target.Substring(q + 1);
            for (int i = 1; i < lines.Length; i++)
            {
                int c = lines[i].IndexOf(':');
                if (c > 0) req.Headers[lines[i].Substring(0, c).Trim()] = lines[i].Substring(c + 1).Trim();
            }
            string len;
            // Only a body announced by Content-Length is read. A body sent with Transfer-Encoding:
            // chunked, which an HTTP/1.1 server must decode, stays unread here, and its bytes are
            // taken as the start of the next request on the connection.
            if (req.Headers.TryGetValue("Content-Length", out len) && int.Parse(len) > 0)
            {
                req.Body = new byte[int.Parse(len)];
                int got = 0;
                while (got < req.Body.Length)
                {
                    int r = await s.ReadAsync(req.Body, got, req.Body.Length - got);
                    if (r == 0) return null;
                    got += r;
                }
            }
            return req;
        }
    }
}
