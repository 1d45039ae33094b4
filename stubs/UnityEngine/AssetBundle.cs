// Stand-in for the Unity engine: AssetBundle, AssetBundleManifest, Hash128, Caching.
// Stand-in bundle format (what the server serves): UTF-8 JSON
//   {"name":"<bundle>",
//    "assets":{"<assetName>":{"type":"TextAsset","text":"..."} | {"type":"TextAsset","base64":"..."} | {"type":"<Texture2D|Sprite|AudioClip|GameObject|...>"}, ...},
//    "manifest":{"<bundle>":{"hash":"<32 hex>","dependencies":["<bundle>", ...]}, ...}}
// "manifest" is present only in the platform's manifest bundle; its asset "AssetBundleManifest" is that manifest.
// Bundles are not cached, so a manifest's "hash" is not read (GetAssetBundleHash gives an empty Hash128).
// Assets load by full name or by file name without folder and extension, ignoring case.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal static readonly HashSet<string> loaded = new HashSet<string>();
        JsonElement assets;
        AssetBundleManifest manifest;
        readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle b;
            try
            {
                var root = JsonDocument.Parse(binary).RootElement;
                b = new AssetBundle { name = root.GetProperty("name").GetString() };
                b.assets = root.TryGetProperty("assets", out var a) ? a.Clone() : default;
                if (root.TryGetProperty("manifest", out var m))
                    b.manifest = new AssetBundleManifest(m.EnumerateObject().ToDictionary(p => p.Name,
                        p => p.Value.TryGetProperty("dependencies", out var d) ? d.EnumerateArray().Select(x => x.GetString()).ToArray() : new string[0]));
            }
            catch (Exception) { Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'."); return null; }
            if (!loaded.Add(b.name)) { Debug.LogError("The AssetBundle 'Memory' can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
            return b;
        }

        string Key(string assetName)
        {
            if (assets.ValueKind != JsonValueKind.Object) return null;
            var names = assets.EnumerateObject().Select(p => p.Name).ToList();
            return names.FirstOrDefault(n => n == assetName)
                ?? names.FirstOrDefault(n => string.Equals(n, assetName, StringComparison.OrdinalIgnoreCase))
                ?? names.FirstOrDefault(n => string.Equals(Path.GetFileNameWithoutExtension(n), assetName, StringComparison.OrdinalIgnoreCase));
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            if (destroyed) return null;
            if (manifest != null && name == "AssetBundleManifest" && type.IsAssignableFrom(typeof(AssetBundleManifest))) return manifest;
            var key = Key(name);
            if (key == null) return null;
            if (cache.TryGetValue(key + "|" + type, out var o)) return o;
            var a = assets.GetProperty(key);
            string kind = a.TryGetProperty("type", out var t) ? t.GetString() : "TextAsset";
            if (kind == "TextAsset")
            {
                if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
                var bytes = a.TryGetProperty("base64", out var b64) ? Convert.FromBase64String(b64.GetString())
                    : Encoding.UTF8.GetBytes(a.TryGetProperty("text", out var tx) ? tx.GetString() : "");
                o = new TextAsset(bytes) { name = Path.GetFileNameWithoutExtension(key) };
            }
            else
            {
                var stored = typeof(Object).Assembly.GetType("UnityEngine." + kind) ?? typeof(GameObject);
                var want = type.IsAssignableFrom(stored) ? stored : type;
                if (want != stored && !(stored == typeof(GameObject) && typeof(Component).IsAssignableFrom(want))) return null;
                o = Resources.Placeholder(name + "@" + this.name, want);
            }
            return cache[key + "|" + type] = o;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            // The asset is looked up at once, inside this call, and the request only completes on
            // the next FrameLoop.Step; Unity loads the asset in the background instead.
            var r = new AssetBundleRequest { asset = LoadAsset(name, type) };
            FrameLoop.nextFrame.Add(r.Finish);
            return r;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> bundles;
        internal AssetBundleManifest(Dictionary<string, string[]> bundles) { this.bundles = bundles; name = "AssetBundleManifest"; }
        public string[] GetAllAssetBundles() => bundles.Keys.ToArray();
        public string[] GetAllAssetBundlesWithVariant() => bundles.Keys.Where(k => k.Contains('.')).ToArray();
        public Hash128 GetAssetBundleHash(string assetBundleName) => new Hash128();
        public string[] GetAllDependencies(string assetBundleName)
        {
            var all = new List<string>();
            void Add(string n) { if (bundles.TryGetValue(n, out var deps)) foreach (var d in deps) if (!all.Contains(d)) { all.Add(d); Add(d); } }
            Add(assetBundleName);
            return all.ToArray();
        }
    }

    /// <summary>
    /// Hash128 has no members in this stub, so all hashes are alike, while Unity's Hash128 holds a
    /// 128-bit value that can be compared and printed.
    /// </summary>
    public struct Hash128 { }

    public static class Caching
    {
        // Ready unless a test holds it back, as the engine does while its cache starts up.
        public static bool ready { get; set; } = true;
    }
}
