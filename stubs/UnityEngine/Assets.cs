// A stand-in for the Unity engine, written for running this project's scripts off Unity: assets as plain data (no pixels, no sound).
using System;
using System.IO;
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

    // No bundles ship with this client: LoadFromFile gives null, as Unity does for a missing file.
    public sealed class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path) { return null; }
        public Object LoadAsset(string name) { return null; }
        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { isDone = true }; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
