// Stand-in for the socket.io 0.9 client library (SocketIOClient.Client): handshake GET {url}/1/ answering
// "sid:heartbeat:close:transports", then a WebSocket to {url}/1/websocket/{sid} carrying text frames; heartbeats
// are answered; received messages are raised on the main thread by a hidden runner object in the frame loop.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SocketIOClient.Messages;
using UnityEngine;

namespace SocketIOClient
{
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(IMessage message) { Message = message; }
        public IMessage Message { get; private set; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string message, Exception exception = null) { Message = message; Exception = exception; }
        public string Message { get; private set; }
        public Exception Exception { get; private set; }
    }

    public class Client
    {
        /// <summary>
        /// This stub offers only the Message, SocketConnectionClosed and Error events plus Send;
        /// the library's Client also has an Opened event and On and Emit for named socket.io
        /// events.
        /// </summary>
        public event EventHandler<MessageEventArgs> Message;
        public event EventHandler SocketConnectionClosed;
        public event EventHandler<ErrorEventArgs> Error;

        readonly string url;
        readonly ConcurrentQueue<Action> inbox = new ConcurrentQueue<Action>();
        readonly TaskCompletionSource<bool> open = new TaskCompletionSource<bool>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly object sendLock = new object();
        Task sending;
        ClientWebSocket socket;
        GameObject runner;

        public Client(string url)
        {
            this.url = url.TrimEnd('/');
            sending = open.Task;
        }

        public bool IsConnected { get { return socket != null && socket.State == WebSocketState.Open; } }

        public void Connect()
        {
            runner = new GameObject("[socket.io]");
            UnityEngine.Object.DontDestroyOnLoad(runner);
            runner.AddComponent<SocketIORunner>().client = this;
            Task.Run(Run);
        }

        async Task Run()
        {
            try
            {
                string http = url.StartsWith("ws") ? "http" + url.Substring(2) : url;
                string sid;
                using (var web = new HttpClient())
                    sid = (await web.GetStringAsync(http + "/1/", cancel.Token)).Split(':')[0];
                socket = new ClientWebSocket();
                await socket.ConnectAsync(new Uri("ws" + http.Substring(4) + "/1/websocket/" + sid), cancel.Token);
                open.TrySetResult(true);
                var buffer = new byte[16384];
                while (socket.State == WebSocketState.Open)
                {
                    var frame = new MemoryStream();
                    WebSocketReceiveResult r;
                    do
                    {
                        r = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), cancel.Token);
                        frame.Write(buffer, 0, r.Count);
                    } while (!r.EndOfMessage);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    var msg = Messages.Message.Deserialize(Encoding.UTF8.GetString(frame.ToArray()));
                    if (msg.MessageType == SocketIOMessageTypes.Heartbeat) SendRaw("2::");
                    else inbox.Enqueue(() => Dispatch(msg));
                }
            }
            catch (Exception e)
            {
                open.TrySetResult(false);
                if (!cancel.IsCancellationRequested) inbox.Enqueue(() => { if (Error != null) Error(this, new ErrorEventArgs(e.Message, e)); });
            }
            inbox.Enqueue(() =>
            {
                if (SocketConnectionClosed != null) SocketConnectionClosed(this, EventArgs.Empty);
                UnityEngine.Object.Destroy(runner);
            });
        }

        void Dispatch(IMessage msg)
        {
            if (Message != null) Message(this, new MessageEventArgs(msg));
            if (msg.MessageType == SocketIOMessageTypes.Disconnect) Close();
        }

        internal void Pump()
        {
            Action a;
            while (inbox.TryDequeue(out a)) a();
        }

        public void Send(IMessage msg) { SendRaw(msg.Encoded); }

        // Frames go out one at a time, in order, once the socket is open.
        void SendRaw(string text)
        {
            lock (sendLock)
                sending = sending.ContinueWith(t =>
                {
                    if (IsConnected) socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                });
        }

        public void Close()
        {
            if (cancel.IsCancellationRequested) return;
            if (!open.Task.IsCompleted) { cancel.Cancel(); return; }
            SendRaw("0::");
            lock (sendLock)
                sending = sending.ContinueWith(t =>
                {
                    if (IsConnected) socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait(1000);
                    cancel.Cancel();
                });
        }
    }

    class SocketIORunner : MonoBehaviour
    {
        internal Client client;
        void Update() { client.Pump(); }
    }
}
