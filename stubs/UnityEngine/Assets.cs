// A stand-in for the Unity engine, written for running this project's scripts off Unity: assets as plain data (no pixels, no sound).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
        public static Texture2D CreateExternalTexture(int width, int height, TextureFormat format, bool mipmap, bool linear, IntPtr nativeTex)
        {
            return new Texture2D(width, height);
        }
        public void LoadRawTextureData(IntPtr data, int size) { }
        public void Apply(bool updateMipmaps) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object { }

    public sealed class AudioClip : Object { }

    public sealed class TextAsset : Object
    {
        public byte[] bytes { get; private set; }
        public string text { get { return new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd(); } }
        internal TextAsset(byte[] data) { bytes = data; }
    }

    // A bundle file here is a plain container, not Unity's format: a line "AssetBundle", then for each asset a line
    // "<asset path><TAB><byte count>", that many bytes and a line break. LoadAsset finds an asset by its path, file name or
    // file name without extension (ignoring case). A ".prefab" asset holds its script types (comma-separated, as in
    // prefabs.txt) and gives a placeholder prefab; an image, material or sound gives a blank one; any other asset a
    // TextAsset of its bytes. A missing or foreign file gives null, as Unity does.
    public sealed class AssetBundle : Object
    {
        const string Header = "AssetBundle\n";
        readonly Dictionary<string, byte[]> mAssets = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> mLoaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? Read(File.ReadAllBytes(path), Path.GetFileName(path)) : null; }

        internal static AssetBundle Read(byte[] data, string name)
        {
            int at = Header.Length;
            if (data.Length < at || Encoding.UTF8.GetString(data, 0, at) != Header) return null;
            AssetBundle bundle = new AssetBundle { name = name };
            while (at < data.Length)
            {
                int eol = Array.IndexOf(data, (byte)'\n', at);
                string[] head = Encoding.UTF8.GetString(data, at, eol - at).Split('\t');
                int count = int.Parse(head[1]);
                byte[] bytes = new byte[count];
                Array.Copy(data, eol + 1, bytes, 0, count);
                bundle.mAssets[head[0]] = bytes;
                at = eol + 1 + count + 1;
            }
            return bundle;
        }

        public Object LoadAsset(string name)
        {
            Object o;
            if (mLoaded.TryGetValue(name, out o) && o) return o;
            string path = mAssets.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileName(k), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase));
            if (path == null) return null;
            string asset = Path.GetFileNameWithoutExtension(path);
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".prefab":
                    o = Placeholders.Prefab(asset, Encoding.UTF8.GetString(mAssets[path]).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray());
                    break;
                case ".png": case ".jpg": case ".tga": o = Resources.Blank(typeof(Texture2D), asset); break;
                case ".mat": o = Resources.Blank(typeof(Material), asset); break;
                case ".wav": case ".mp3": case ".ogg": o = Resources.Blank(typeof(AudioClip), asset); break;
                default: o = new TextAsset(mAssets[path]) { name = asset }; break;
            }
            return mLoaded[name] = o;
        }

        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { isDone = true, asset = LoadAsset(name) }; }
        public void Unload(bool unloadAllLoadedObjects) { mLoaded.Clear(); }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
