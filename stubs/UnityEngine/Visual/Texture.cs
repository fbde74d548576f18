// Stand-in for the Unity engine (UnityEngine): textures with a real pixel array (row 0 at the bottom), PNG in and out, and sprites.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] px;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap argument is ignored; Unity allocates a mip chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.format = format; Resize(width, height); }

        void Resize(int w, int h) { width = w; height = h; px = new Color[w * h]; }
        Color Fit(Color c) { if (format == TextureFormat.RGB24) c.a = 1f; return c; }

        public Color32[] GetPixels32() { return Array.ConvertAll(px, c => (Color32)c); }
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < px.Length; i++) px[i] = Fit(colors[i]); }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { Color32 c = px[y * width + x]; raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            Be(ihdr, 0, width); Be(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Decodes an 8-bit, non-interlaced PNG (grey, RGB, palette, grey+alpha, RGBA) and takes its size.
        public bool LoadImage(byte[] data)
        {
            // Anything but PNG data gives false here; Unity's LoadImage also decodes JPEG.
            if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
            int w = 0, h = 0, depth = 0, type = 0, interlace = 0, pos = 8;
            byte[] plte = null;
            var idat = new MemoryStream();
            while (pos + 8 <= data.Length)
            {
                int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                string kind = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                int d = pos + 8;
                if (kind == "IHDR")
                {
                    w = (data[d] << 24) | (data[d + 1] << 16) | (data[d + 2] << 8) | data[d + 3];
                    h = (data[d + 4] << 24) | (data[d + 5] << 16) | (data[d + 6] << 8) | data[d + 7];
                    depth = data[d + 8]; type = data[d + 9]; interlace = data[d + 12];
                }
                else if (kind == "PLTE") { plte = new byte[len]; Array.Copy(data, d, plte, 0, len); }
                else if (kind == "IDAT") idat.Write(data, d, len);
                pos = d + len + 4;
            }
            int bpp = type == 0 || type == 3 ? 1 : type == 4 ? 2 : type == 2 ? 3 : 4;
            if (w <= 0 || h <= 0 || depth != 8 || interlace != 0 || (type == 3 && plte == null)) return false;
            var raw = new MemoryStream();
            idat.Position = 0;
            using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
            byte[] b = raw.ToArray();
            int stride = w * bpp;
            if (b.Length < h * (stride + 1)) return false;
            var cur = new byte[stride];
            var prev = new byte[stride];
            Resize(w, h);
            for (int y = 0; y < h; y++)
            {
                int f = b[y * (stride + 1)];
                for (int i = 0; i < stride; i++)
                {
                    int v = b[y * (stride + 1) + 1 + i];
                    int a = i >= bpp ? cur[i - bpp] : 0, up = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    if (f == 1) v += a;
                    else if (f == 2) v += up;
                    else if (f == 3) v += (a + up) / 2;
                    else if (f == 4)
                    {
                        int p = a + up - c, pa = Math.Abs(p - a), pb = Math.Abs(p - up), pc = Math.Abs(p - c);
                        v += pa <= pb && pa <= pc ? a : pb <= pc ? up : c;
                    }
                    cur[i] = (byte)v;
                }
                for (int x = 0; x < w; x++)
                {
                    int o = x * bpp;
                    Color32 col;
                    if (type == 0) col = new Color32(cur[o], cur[o], cur[o], 255);
                    else if (type == 4) col = new Color32(cur[o], cur[o], cur[o], cur[o + 1]);
                    else if (type == 3) col = new Color32(plte[cur[o] * 3], plte[cur[o] * 3 + 1], plte[cur[o] * 3 + 2], 255);
                    else col = new Color32(cur[o], cur[o + 1], cur[o + 2], type == 6 ? cur[o + 3] : (byte)255);
                    px[(h - 1 - y) * w + x] = col;
                }
                var t = prev; prev = cur; cur = t;
            }
            return true;
        }

        static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string kind, byte[] body)
        {
            var head = new byte[8];
            Be(head, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(kind, 0, 4, head, 4);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + body.Length; i++)
            {
                crc ^= i < 8 ? head[i] : body[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            crc = ~crc;
            s.Write(head, 0, 8); s.Write(body, 0, body.Length);
            s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
        }
    }

    public class Sprite : Object
    {
        Sprite() { }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // The texture and pivot are dropped and only rect and pixelsPerUnit are kept, where
            // Unity's sprite keeps its texture and pivot too.
            return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }
}
