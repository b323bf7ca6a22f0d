// Stand-in for Unity's asset types (Texture, Texture2D, AudioClip, Sprite, TextAsset, ScriptableObject,
// Material): blank objects with a name; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private readonly TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        // Nothing is rendered here, so the pixels stay blank.
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Unity's Apply uploads changed pixels to the graphics card; here there are no pixels and
        /// no card, so it does nothing.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            // Unity encodes the texture's own pixels; this gives a black image, and a width or
            // height of 0 is raised to 1 because a PNG needs both to be nonzero.
            return Png.Blank(Math.Max(width, 1), Math.Max(height, 1));
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];

        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }

        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture t;
            return textures.TryGetValue(name, out t) ? t : null;
        }
    }

    // A black RGB picture of the texture's size, a real PNG file.
    internal static class Png
    {
        internal static byte[] Blank(int width, int height)
        {
            var raw = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            byte[] buffer = new byte[12 + data.Length];
            WriteInt(buffer, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buffer, 4);
            Array.Copy(data, 0, buffer, 8, data.Length);
            WriteInt(buffer, 8 + data.Length, (int)Crc(buffer, 4, 4 + data.Length));
            s.Write(buffer, 0, buffer.Length);
        }

        private static uint Crc(byte[] b, int start, int count)
        {
            uint c = 0xFFFFFFFF;
            for (int i = start; i < start + count; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }

        private static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    }
}
