// Stand-in for the game's server: the content host (/version.json, /geo, /bundles/version.txt, the asset bundles, plain Files by path
// such as pictures, and /echo, which answers a request's method, query, body and headers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ServerStandIn
{
    public class BundleAsset
    {
        public string type = "TextAsset";
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)] public string text;
    }

    /// <summary>Bundles in the engine stand-in's JSON format (stubs/UnityEngine/AssetBundle.cs) under /bundles/{BundleVersion}/{Platform}/.</summary>
    public class ContentHost
    {
        public readonly ServerState S;
        public string BundleVersion = "1";
        public string Platform = "Android";
        public Dictionary<string, Dictionary<string, BundleAsset>> Bundles = new Dictionary<string, Dictionary<string, BundleAsset>>();
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>Paths whose requests wait, unanswered, while they are listed (lock it to change it).</summary>
        public HashSet<string> Unanswered = new HashSet<string>();
        /// <summary>Paths answered 404 while listed (lock it to change it).</summary>
        public HashSet<string> Missing = new HashSet<string>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

        public ContentHost(ServerState s)
        {
            S = s;
            var res = new Dictionary<string, BundleAsset>();
            AddPrefabs(res, "Fish.json", "name", "Prefabs/Fish/");
            AddPrefabs(res, "GunInfo.json", "gunprefabname", "Prefabs/Gun/");
            Bundles["gameresources"] = res;
        }

        /// <summary>Placeholder prefabs for the names in the game's config tables, when they sit beside the program.</summary>
        static void AddPrefabs(Dictionary<string, BundleAsset> into, string file, string field, string folder)
        {
            foreach (var row in ServerState.ConfigRows(file))
                into[folder + row.GetProperty(field).GetString()] = new BundleAsset { type = "GameObject" };
        }

        public HttpReply Handle(HttpRequest req)
        {
            string p = req.Path, dir = "/bundles/" + BundleVersion + "/" + Platform + "/";
            Dictionary<string, BundleAsset> assets;
            while (Listed(Unanswered, p)) System.Threading.Thread.Sleep(20);
            if (Listed(Missing, p)) return HttpReply.NotFound();
            if (p == "/version.json") return Json(new { gameVersion = S.Version, appStoreID = S.AppStoreID });
            if (p == "/geo") return Json(new { CountryCode = S.CountryCode, ref_url = S.RefUrl });
            if (p == "/bundles/version.txt") return HttpReply.Text(BundleVersion);
            if (p == "/echo") return Json(new { method = req.Method, query = req.Query, body = req.BodyText, headers = req.Headers });
            if (Files.TryGetValue(p, out var file)) return new HttpReply { ContentType = "application/octet-stream", Body = file };
            if (p == dir + Platform) return Json(new { name = Platform, assets = new { }, manifest = Bundles.Keys.ToDictionary(k => k, k => new { hash = Hash(k), dependencies = new string[0] }) });
            if (p.StartsWith(dir) && Bundles.TryGetValue(p.Substring(dir.Length), out assets)) return Json(new { name = p.Substring(dir.Length), assets });
            return HttpReply.NotFound();
        }

        static bool Listed(HashSet<string> paths, string p) { lock (paths) return paths.Contains(p); }

        string Hash(string bundle)
        {
            return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(Bundles[bundle], json)))).ToLowerInvariant();
        }

        static HttpReply Json(object o) { return HttpReply.Text(JsonSerializer.Serialize(o, json), "application/json"); }
    }
}
