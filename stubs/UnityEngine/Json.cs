// Stand-in for the Unity engine: JsonUtility over System.Text.Json with Unity's rules (public or [SerializeField]
// fields, no properties, no engine object references, lists, arrays and nested [Serializable] classes).
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = Make();

        static JsonSerializerOptions Make()
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityContract);
            return new JsonSerializerOptions
            {
                TypeInfoResolver = resolver,
                NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip,
                Converters = { new LenientString(), new LenientInt() },
            };
        }

        static void UnityContract(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            var t = ti.Type;
            ti.Properties.Clear();
            if (ti.CreateObject == null && !t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null)
                ti.CreateObject = () => RuntimeHelpers.GetUninitializedObject(t);
            var seen = new System.Collections.Generic.HashSet<string>();
            // No [Serializable] check is made on field types, so a nested class without that
            // attribute is still written and read here, while Unity skips such fields.
            for (var bt = t; bt != null && bt != typeof(object) && bt != typeof(Object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !seen.Add(f.Name)) continue;
                    var ft = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft) || typeof(IDictionary).IsAssignableFrom(ft)) continue;
                    var p = ti.CreateJsonPropertyInfo(ft, f.Name);
                    p.Get = o => f.GetValue(o);
                    p.Set = (o, v) => f.SetValue(o, v);
                    ti.Properties.Add(p);
                }
        }

        // Like the engine's reader: a number or true/false read into a string field gives its text, 2.0 into an int gives 2.
        sealed class LenientString : JsonConverter<string>
        {
            public override string Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) =>
                r.TokenType == JsonTokenType.String ? r.GetString() : r.TokenType == JsonTokenType.Null ? null : System.Text.Encoding.UTF8.GetString(r.ValueSpan);
            public override void Write(Utf8JsonWriter w, string v, JsonSerializerOptions o) => w.WriteStringValue(v);
        }
        sealed class LenientInt : JsonConverter<int>
        {
            public override int Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) =>
                r.TokenType == JsonTokenType.String ? int.Parse(r.GetString()) : r.TryGetInt32(out int i) ? i : (int)r.GetDouble();
            public override void Write(Utf8JsonWriter w, int v, JsonSerializerOptions o) => w.WriteNumberValue(v);
        }

        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // A top-level array or plain value is read here too, while Unity's FromJson only
            // accepts JSON for a class or struct.
            return JsonSerializer.Deserialize(json, type, options);
        }
        // Reads the JSON's fields into the existing object, leaving the others as they are.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            var type = objectToOverwrite.GetType();
            var fresh = JsonSerializer.Deserialize(json, type, options);
            var fields = options.GetTypeInfo(type).Properties;
            using var doc = JsonDocument.Parse(json);
            foreach (var p in doc.RootElement.EnumerateObject())
                foreach (var f in fields)
                    if (f.Name == p.Name) f.Set(objectToOverwrite, f.Get(fresh));
        }
    }
}
