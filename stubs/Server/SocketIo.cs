// Stand-in for the game's server: socket.io 0.9 sessions over a WebSocket ("type:id:endpoint:data" text frames).
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net.WebSockets;

namespace ServerStandIn
{
    public class SocketSession
    {
        public string Sid;
        public WebSocket Socket;
        readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
        public string Uid = "";

        public void SendFrame(string frame)
        {
            var ws = Socket;
            if (ws == null || ws.State != WebSocketState.Open) return;
            byte[] b = Encoding.UTF8.GetBytes(frame);
            sendLock.Wait();
            try { ws.SendAsync(new ArraySegment<byte>(b), WebSocketMessageType.Text, true, CancellationToken.None).Wait(); }
            catch (Exception) { }
            finally { sendLock.Release(); }
        }

        public void SendText(string text) { SendFrame("3:::" + text); }
    }

    public abstract class SocketIoServer
    {
        public ConcurrentDictionary<string, SocketSession> Sessions = new ConcurrentDictionary<string, SocketSession>();
        public int HeartbeatSeconds = 60;

        public HttpReply Handshake()
        {
            var s = new SocketSession { Sid = Guid.NewGuid().ToString("N") };
            Sessions[s.Sid] = s;
            return HttpReply.Text(s.Sid + ":" + HeartbeatSeconds + ":" + HeartbeatSeconds + ":websocket");
        }

        public async Task RunSocket(string path, WebSocket ws)
        {
            string sid = path.Substring(path.LastIndexOf('/') + 1);
            SocketSession s;
            if (!Sessions.TryGetValue(sid, out s)) { s = new SocketSession { Sid = sid }; Sessions[sid] = s; }
            s.Socket = ws;
            s.SendFrame("1::");
            var buf = new byte[65536];
            var msg = new System.IO.MemoryStream();
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    var r = await ws.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    msg.Write(buf, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    string frame = Encoding.UTF8.GetString(msg.ToArray());
                    msg.SetLength(0);
                    OnFrame(s, frame);
                }
            }
            catch (Exception) { }
            Sessions.TryRemove(sid, out _);
            OnClosed(s);
        }

        void OnFrame(SocketSession s, string frame)
        {
            string[] p = frame.Split(new[] { ':' }, 4);
            // Only disconnect, message and JSON frames are acted on; event (5), heartbeat and ack
            // frames from the client are dropped, and no heartbeat is ever sent, unlike a
            // socket.io 0.9 server, which raises events and sends a heartbeat each interval.
            switch (p[0])
            {
                case "0": s.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); break;
                case "3":
                case "4":
                    if (p.Length == 4) OnText(s, p[3]);
                    if (p.Length == 4 && p[1].Length > 0) s.SendFrame("6:::" + p[1].TrimEnd('+'));
                    break;
            }
        }

        public void CloseAll()
        {
            foreach (var s in Sessions.Values)
                try { s.Socket?.Abort(); } catch (Exception) { }
            Sessions.Clear();
        }

        protected abstract void OnText(SocketSession s, string text);
        protected abstract void OnClosed(SocketSession s);
    }
}
