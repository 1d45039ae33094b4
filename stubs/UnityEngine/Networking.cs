// Stand-in for the Unity engine: UnityWebRequest, download handlers, WWWForm and WWW.UnEscapeURL over System.Net.Http;
// the request runs in the background and is completed by the frame loop on the main thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly string url, method;
        byte[] body;
        AsyncOperation operation;

        public DownloadHandler downloadHandler { get; }
        public bool isDone { get; private set; }
        public bool isError { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Only 0 before completion and 1 after, where Unity reports the fraction received.
        /// </summary>
        public float downloadProgress => isDone ? 1f : 0f;

        UnityWebRequest(string url, string method, DownloadHandler downloadHandler) { this.url = url; this.method = method; this.downloadHandler = downloadHandler; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer());
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer()) { body = formData.data };
            foreach (var h in formData.headers) r.SetRequestHeader(h.Key, h.Value);
            return r;
        }
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerAssetBundle());
        /// <summary>
        /// The hash and crc are ignored, so there is no caching and no CRC check, which Unity would
        /// do with them.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) => GetAssetBundle(uri);
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerTexture());

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        public AsyncOperation Send()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its fields cannot be altered");
            operation = new AsyncOperation();
            var msg = new HttpRequestMessage(new HttpMethod(method), url);
            if (body != null) msg.Content = new ByteArrayContent(body);
            foreach (var h in requestHeaders)
                if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value))
                {
                    msg.Content ??= new ByteArrayContent(new byte[0]);
                    msg.Content.Headers.Remove(h.Key);
                    msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            var token = cancel.Token;
            var task = Task.Run(async () =>
            {
                using var resp = await client.SendAsync(msg, token).ConfigureAwait(false);
                return ((long)resp.StatusCode, resp.ReasonPhrase, await resp.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false));
            });
            // Completed on the main thread by the frame loop: an HTTP error sets error,
            // a failed connection (or abort) sets isError.
            FrameLoop.Await(task, () =>
            {
                if (task.IsCompletedSuccessfully)
                {
                    var (status, reason, data) = task.Result;
                    if (status >= 400) error = "HTTP/1.1 " + status + " " + reason;
                    downloadHandler.Complete(data, status < 400);
                }
                else
                {
                    isError = true;
                    var ex = task.Exception?.GetBaseException();
                    error = ex == null || ex is TaskCanceledException ? "Request aborted" : ex.Message;
                }
                isDone = true;
                operation.Finish();
            });
            return operation;
        }

        public void Dispose() => cancel.Cancel();
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        internal virtual void Complete(byte[] body, bool ok) => data = body;
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D texture;
        internal override void Complete(byte[] body, bool ok)
        {
            base.Complete(body, ok);
            if (!ok) return;
            // The texture keeps only the width and height that LoadImage reads from a PNG or JPEG
            // header, and stays 2 by 2 if it reads none, where Unity decodes the pixels.
            texture = new Texture2D(2, 2);
            texture.LoadImage(body);
        }
        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        AssetBundle assetBundle;
        internal override void Complete(byte[] body, bool ok)
        {
            base.Complete(body, ok);
            if (ok) assetBundle = AssetBundle.LoadFromMemory(body);
        }
        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
    }
}

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        // As in the engine, a new dictionary on each read holding only the content type.
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }

    public static class WWW
    {
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
