// Stand-in for the Unity engine: UnityWebRequest, download/upload handlers, WWWForm and WWW.UnEscapeURL over System.Net.Http;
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
        CancellationTokenSource cancel;
        AsyncOperation operation;

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get; private set; }
        public bool isError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public float downloadProgress => isDone ? 1f : 0f;

        public UnityWebRequest(string url, string method = "GET") { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), uploadHandler = new UploadHandlerRaw(formData.data) };
            foreach (var h in formData.headers) r.SetRequestHeader(h.Key, h.Value);
            return r;
        }
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAssetBundle() };
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) => GetAssetBundle(uri);
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture() };

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        public AsyncOperation Send() => SendWebRequest();
        public AsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its fields cannot be altered");
            operation = new AsyncOperation();
            cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            var msg = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler?.data != null) msg.Content = new ByteArrayContent(uploadHandler.data);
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
            // Completed on the main thread by the frame loop: HTTP errors set error and responseCode,
            // a failed connection (or timeout, abort) sets isError.
            FrameLoop.Await(task, () =>
            {
                if (task.IsCompletedSuccessfully)
                {
                    (responseCode, var reason, var body) = task.Result;
                    if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + reason;
                    downloadHandler?.Complete(body, responseCode < 400);
                }
                else
                {
                    isError = true;
                    var ex = task.Exception?.GetBaseException();
                    error = ex == null || ex is TaskCanceledException ? "Request aborted or timed out" : ex.Message;
                }
                isDone = true;
                operation.Finish();
            });
            return operation;
        }

        public void Dispose() => cancel?.Cancel();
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

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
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
