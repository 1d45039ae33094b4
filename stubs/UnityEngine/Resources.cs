// Stand-in for the Unity engine: Resources (text assets from <output>/Resources, placeholders for art).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };
        static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            foreach (var ext in textExtensions)
            {
                var file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) } as T;
            }
            return typeof(T) == typeof(TextAsset) ? null : (T)Placeholder(path, typeof(T));
        }
        // A blank stand-in for missing art (prefab, texture, sprite, clip...), the same object for the same path.
        internal static Object Placeholder(string path, Type type)
        {
            if (type.IsAbstract || type.IsInterface || !typeof(Object).IsAssignableFrom(type)) return null;
            lock (placeholders)
            {
                if (placeholders.TryGetValue((path, type), out var o) && o) return o;
                string name = Path.GetFileName(path);
                if (type == typeof(GameObject)) o = new GameObject(name, true);
                else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name, true).AddComponent(type);
                else { o = (Object)Activator.CreateInstance(type, true); o.name = name; }
                return placeholders[(path, type)] = o;
            }
        }
    }
}
