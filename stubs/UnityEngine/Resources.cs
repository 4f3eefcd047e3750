// A stand-in for the Unity engine, written for running this project's scripts off Unity: Resources, read from a data folder
// that the host sets (Resources.root). Text assets are files (path, path.txt, path.bytes or path.json); prefabs come from the
// prefab map (see Placeholders.cs); textures, sprites, materials and sounds are blank.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        public static string root = Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? "Resources";

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object o;
            if (!sCache.TryGetValue(key, out o) || !o)
                sCache[key] = o = Make(path, type);
            return o;
        }

        static Object Make(string path, Type type)
        {
            if (type == typeof(GameObject)) return Placeholders.Prefab(path);
            if (type == typeof(TextAsset)) return Text(path);
            if (type == typeof(Object)) return (Object)Placeholders.Prefab(path) ?? Text(path);
            return type.IsAbstract ? null : Blank(type, path);
        }

        // A blank texture, sprite, material or sound.
        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D { name = name }, new Rect(0, 0, 2, 2), Vector2.zero);
            Object o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type);
            o.name = name;
            return o;
        }

        static TextAsset Text(string path)
        {
            foreach (string ext in new[] { "", ".txt", ".bytes", ".json" })
            {
                string file = Path.Combine(root, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(path) };
            }
            return null;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest { asset = Load(path), isDone = true };
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
