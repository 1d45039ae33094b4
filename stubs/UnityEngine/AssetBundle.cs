// Stand-in for the Unity engine: AssetBundle, AssetBundleManifest, Hash128, Caching.
// Stand-in bundle format (what the server serves): UTF-8 JSON
//   {"name":"<bundle>",
//    "assets":{"<assetName>":{"type":"TextAsset","text":"..."} | {"type":"TextAsset","base64":"..."} | {"type":"<Texture2D|Sprite|AudioClip|GameObject|...>"}, ...},
//    "manifest":{"<bundle>":{"hash":"<32 hex>","dependencies":["<bundle>", ...]}, ...}}
// "manifest" is present only in the platform's manifest bundle; its asset "AssetBundleManifest" is that manifest.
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
                        p => (p.Value.TryGetProperty("hash", out var h) ? Hash128.Parse(h.GetString()) : new Hash128(),
                              p.Value.TryGetProperty("dependencies", out var d) ? d.EnumerateArray().Select(x => x.GetString()).ToArray() : new string[0])));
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
            var r = new AssetBundleRequest { asset = LoadAsset(name, type) };
            FrameLoop.nextFrame.Add(r.Finish);
            return r;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (destroyed) return;
            loaded.Remove(name);
            if (unloadAllLoadedObjects) foreach (var o in cache.Values) DestroyImmediate(o);
            destroyed = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundleManifest : Object
    {
        readonly Dictionary<string, (Hash128 hash, string[] deps)> bundles;
        internal AssetBundleManifest(Dictionary<string, (Hash128, string[])> bundles) { this.bundles = bundles; name = "AssetBundleManifest"; }
        public string[] GetAllAssetBundles() => bundles.Keys.ToArray();
        public string[] GetAllAssetBundlesWithVariant() => bundles.Keys.Where(k => k.Contains('.')).ToArray();
        public Hash128 GetAssetBundleHash(string assetBundleName) => bundles.TryGetValue(assetBundleName, out var b) ? b.hash : new Hash128();
        public string[] GetAllDependencies(string assetBundleName)
        {
            var all = new List<string>();
            void Add(string n) { if (bundles.TryGetValue(n, out var b)) foreach (var d in b.deps) if (!all.Contains(d)) { all.Add(d); Add(d); } }
            Add(assetBundleName);
            return all.ToArray();
        }
    }

    [Serializable]
    public struct Hash128 : IEquatable<Hash128>
    {
        readonly uint u0, u1, u2, u3;
        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { u0 = u32_0; u1 = u32_1; u2 = u32_2; u3 = u32_3; }
        public static Hash128 Parse(string hashString)
        {
            var s = (hashString ?? "").PadRight(32, '0');
            uint P(int i) { uint v = 0; for (int k = 0; k < 8; k++) v |= (uint)Convert.ToInt32(s.Substring(i * 8 + k, 1), 16) << (4 * (k ^ 1)); return v; }
            return new Hash128(P(0), P(1), P(2), P(3));
        }
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var u in new[] { u0, u1, u2, u3 }) for (int k = 0; k < 8; k++) sb.Append("0123456789abcdef"[(int)(u >> (4 * (k ^ 1))) & 15]);
            return sb.ToString();
        }
        public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
        public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
        public bool Equals(Hash128 o) => u0 == o.u0 && u1 == o.u1 && u2 == o.u2 && u3 == o.u3;
        public override bool Equals(object o) => o is Hash128 h && Equals(h);
        public override int GetHashCode() => HashCode.Combine(u0, u1, u2, u3);
    }

    public static class Caching
    {
        public static bool ready => true;
    }
}
