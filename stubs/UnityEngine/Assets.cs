// Stand-in for the Unity engine: the asset types (textures, sprites, fonts, text). Art is missing, so these are blank
// placeholders that hold their size; a texture encodes as a blank image of that size.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Nothing is drawn here: the pixels stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>The texture as a blank (black) image of its size. There is no JPEG encoder here: the image is PNG-encoded.</summary>
        public byte[] EncodeToJPG() => BlankPng(Math.Max(1, width), Math.Max(1, height));

        private static byte[] BlankPng(int w, int h)
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            WriteInt(header, 0, w);
            WriteInt(header, 4, h);
            header[8] = 8; // bit depth
            header[9] = 2; // colour type RGB
            Chunk(png, "IHDR", header);
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + w * 3]; // filter byte 0, then black pixels
                for (int y = 0; y < h; y++) z.Write(row);
            }
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[4];
            WriteInt(buf, 0, data.Length);
            s.Write(buf);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes);
            s.Write(data);
            uint crc = Crc(Crc(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
            WriteInt(buf, 0, (int)crc);
            s.Write(buf);
        }

        private static uint Crc(uint crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }

        private static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        /// <summary>A blank texture of the size an encoded PNG or JPEG image states (8x8 when the bytes are no image).</summary>
        internal static Texture2D FromImage(byte[] data)
        {
            int w = 8, h = 8;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50)
            {
                w = ReadInt(data, 16);
                h = ReadInt(data, 20);
            }
            else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                // Walk the JPEG segments to the frame header (SOF0..SOF3), which holds height then width.
                for (int i = 2; i + 9 < data.Length && data[i] == 0xFF;)
                {
                    byte marker = data[i + 1];
                    int length = data[i + 2] << 8 | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        h = data[i + 5] << 8 | data[i + 6];
                        w = data[i + 7] << 8 | data[i + 8];
                        break;
                    }
                    i += 2 + length;
                }
            }
            return new Texture2D(w, h);
        }

        private static int ReadInt(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    /// <summary>A text file from the Resources folder.</summary>
    public class TextAsset : Object
    {
        public string text { get; internal set; } = string.Empty;
        public byte[] bytes { get; internal set; } = Array.Empty<byte>();

        public override string ToString() => text;
    }
}
