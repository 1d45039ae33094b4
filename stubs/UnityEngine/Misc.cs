// Stand-in for the Unity engine: Debug, Application, Screen, device info, Android bridge and the asset types
// that only keep what is set (text assets, textures, sprites, materials, renderers, gizmos).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        // GAME_DATA_DIR if set, else <program folder>/userdata.
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "userdata");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        // URLs the game asked the system to open, oldest first.
        public static List<string> openedURLs { get; } = new List<string>();
        /// <summary>
        /// Opens nothing, unlike Unity, which hands the URL to the system; the URL is only added to
        /// the list.
        /// </summary>
        public static void OpenURL(string url) => openedURLs.Add(url);
        /// <summary>
        /// Only sets a flag for the frame loop, where Unity's Quit ends the player.
        /// </summary>
        public static void Quit() => FrameLoop.QuitRequested = true;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class Screen
    {
        /// <summary>
        /// Fixed and settable here, where Unity's width and height are read-only and follow the
        /// real screen.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class Handheld
    {
        public static int vibrateCount { get; private set; }
        /// <summary>
        /// Only counts the calls: nothing vibrates, and Unity has no such counter.
        /// </summary>
        public static void Vibrate() => vibrateCount++;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed, settable value, where Unity's is read-only and comes from the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] data) { this.data = data; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }
    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Reads the size from a PNG or JPEG header; the pixels are not kept.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P') { width = BE(data, 16); height = BE(data, 20); return true; }
            for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
                if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3) { height = data[i + 5] << 8 | data[i + 6]; width = data[i + 7] << 8 | data[i + 8]; return true; }
            return false;
        }
        static int BE(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }
    public class Sprite : Object { }
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }
    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public Material material { get => mat ??= new Material(); set => mat = value; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Draws nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public delegate void AndroidJavaRunnable();
    // Android bridge: no Java here; calls are recorded ("Class.method") and answer defaults; runOnUiThread runs its runnable at once.
    public class AndroidJavaObject : IDisposable
    {
        public static List<string> calls { get; } = new List<string>();
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; calls.Add("new " + className); }
        public void Call(string methodName, params object[] args) { calls.Add(className + "." + methodName); if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])(); }
        public void CallStatic(string methodName, params object[] args) => calls.Add(className + "." + methodName);
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
