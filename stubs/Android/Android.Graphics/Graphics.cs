// Stand-in for Android.Graphics: colours compute for real; bitmaps keep their size (image files are measured, not decoded); nothing is ever drawn (Canvas and Paint only keep settings).
using System;
using System.Globalization;
using System.IO;
using Android.Runtime;

namespace Android.Graphics
{
    public struct Color
    {
        int argb;

        public Color(int argb) { this.argb = argb; }
        public Color(byte r, byte g, byte b, byte a) { argb = (a << 24) | (r << 16) | (g << 8) | b; }
        public Color(int r, int g, int b, int a) { argb = ((a & 255) << 24) | ((r & 255) << 16) | ((g & 255) << 8) | (b & 255); }

        public byte A { get { return (byte)(argb >> 24); } set { argb = (argb & 0x00FFFFFF) | (value << 24); } }
        public byte R { get { return (byte)(argb >> 16); } set { argb = (int)((argb & 0xFF00FFFF) | (uint)(value << 16)); } }
        public byte G { get { return (byte)(argb >> 8); } set { argb = (int)((argb & 0xFFFF00FF) | (uint)(value << 8)); } }
        public byte B { get { return (byte)argb; } set { argb = (int)((argb & 0xFFFFFF00) | value); } }
        public int ToArgb() { return argb; }

        public static implicit operator int(Color c) { return c.argb; }
        public static bool operator ==(Color a, Color b) { return a.argb == b.argb; }
        public static bool operator !=(Color a, Color b) { return a.argb != b.argb; }
        public override bool Equals(object obj) { return obj is Color && ((Color)obj).argb == argb; }
        public override int GetHashCode() { return argb; }
        public override string ToString() { return "#" + argb.ToString("X8"); }

        public static Color Black { get { return new Color(unchecked((int)0xFF000000)); } }
        public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }
        public static Color Transparent { get { return new Color(0); } }
        public static Color LightGray { get { return new Color(unchecked((int)0xFFD3D3D3)); } }
        public static Color Gray { get { return new Color(unchecked((int)0xFF808080)); } }
        public static Color LightSkyBlue { get { return new Color(unchecked((int)0xFF87CEFA)); } }
        public static Color Red { get { return new Color(unchecked((int)0xFFFF0000)); } }
        public static Color Green { get { return new Color(unchecked((int)0xFF008000)); } }
        public static Color Blue { get { return new Color(unchecked((int)0xFF0000FF)); } }
        public static Color Yellow { get { return new Color(unchecked((int)0xFFFFFF00)); } }

        public static Color Argb(int alpha, int red, int green, int blue) { return new Color(red, green, blue, alpha); }
        public static Color Rgb(int red, int green, int blue) { return Argb(255, red, green, blue); }

        // "#RGB", "#ARGB", "#RRGGBB" and "#AARRGGBB", as in resources; Android's colour names too.
        public static Color ParseColor(string colorString)
        {
            var s = (colorString ?? "").Trim();
            if (s.StartsWith("#"))
            {
                var hex = s.Substring(1);
                // Android's Color.parseColor accepts only #RRGGBB and #AARRGGBB and throws for the
                // short forms this stub expands. Here "#F80" becomes FF8800 and then #FFFF8800.
                if (hex.Length == 3 || hex.Length == 4)
                {
                    var expanded = "";
                    foreach (var ch in hex) expanded += new string(ch, 2);
                    hex = expanded;
                }
                uint v;
                if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
                    return new Color(unchecked((int)(hex.Length == 6 ? v | 0xFF000000 : v)));
            }
            // Android also knows names such as cyan, magenta, darkgray, aqua and navy, which throw
            // in this stub.
            switch (s.ToLowerInvariant())
            {
                case "black": return Black;
                case "white": return White;
                case "transparent": return Transparent;
                case "gray": case "grey": return Gray;
                case "lightgray": case "lightgrey": return LightGray;
                case "red": return Red;
                case "green": return Green;
                case "blue": return Blue;
                case "yellow": return Yellow;
            }
            throw new Java.Lang.IllegalArgumentException("Unknown color: " + colorString);
        }

        public static void ColorToHSV(Color color, float[] hsv)
        {
            float r = color.R / 255f, g = color.G / 255f, b = color.B / 255f;
            float max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b)), d = max - min;
            float h = 0;
            if (d > 0)
            {
                if (max == r) h = 60 * (((g - b) / d) % 6);
                else if (max == g) h = 60 * ((b - r) / d + 2);
                else h = 60 * ((r - g) / d + 4);
            }
            if (h < 0) h += 360;
            hsv[0] = h;
            hsv[1] = max == 0 ? 0 : d / max;
            hsv[2] = max;
        }

        public static Color HSVToColor(float[] hsv) { return HSVToColor(255, hsv); }

        public static Color HSVToColor(int alpha, float[] hsv)
        {
            float h = hsv[0], s = hsv[1], v = hsv[2];
            float c = v * s, x = c * (1 - Math.Abs((h / 60) % 2 - 1)), m = v - c;
            float r, g, b;
            if (h < 60) { r = c; g = x; b = 0; }
            else if (h < 120) { r = x; g = c; b = 0; }
            else if (h < 180) { r = 0; g = c; b = x; }
            else if (h < 240) { r = 0; g = x; b = c; }
            else if (h < 300) { r = x; g = 0; b = c; }
            else { r = c; g = 0; b = x; }
            return new Color((int)Math.Round((r + m) * 255), (int)Math.Round((g + m) * 255), (int)Math.Round((b + m) * 255), alpha);
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        // The drawable it was decoded from, for the screen's text.
        internal string ResourceName { get; set; }

        public sealed class Config : Java.Lang.Object
        {
            readonly string name;
            readonly int bytesPerPixel;
            Config(string name, int bytesPerPixel) { this.name = name; this.bytesPerPixel = bytesPerPixel; }
            public static readonly Config Alpha8 = new Config("ALPHA_8", 1);
            public static readonly Config Argb4444 = new Config("ARGB_4444", 2);
            public static readonly Config Argb8888 = new Config("ARGB_8888", 4);
            public static readonly Config Rgb565 = new Config("RGB_565", 2);
            internal int BytesPerPixel { get { return bytesPerPixel; } }
            public override string ToString() { return name; }
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            readonly string name;
            CompressFormat(string name) { this.name = name; }
            public static readonly CompressFormat Jpeg = new CompressFormat("JPEG");
            public static readonly CompressFormat Png = new CompressFormat("PNG");
            public override string ToString() { return name; }
        }

        readonly Config config;
        internal byte[] Source;

        internal Bitmap(int width, int height, Config config, bool mutable)
        {
            // Android throws when a bitmap is made with a width or height of 0 or less. Here such
            // a size becomes 1, so CreateScaledBitmap(src, 0, 0, true) gives a 1x1 bitmap.
            Width = Math.Max(1, width);
            Height = Math.Max(1, height);
            this.config = config ?? Config.Argb8888;
            IsMutable = mutable;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsMutable { get; private set; }
        public bool IsRecycled { get; private set; }
        public int ByteCount { get { return Width * Height * config.BytesPerPixel; } }
        public int AllocationByteCount { get { return ByteCount; } }
        public Config GetConfig() { return config; }
        /// <summary>
        /// Android frees the pixels on Recycle. Here only the flag changes, and every size reads as
        /// before.
        /// </summary>
        public void Recycle() { IsRecycled = true; }

        // Writes the source file's bytes when the bitmap came from one; a drawn-on bitmap has nothing to write.
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored here, while Android re-encodes. A PNG compressed as
            // Jpeg still writes the PNG bytes, and a scaled bitmap writes its unscaled source.
            if (Source != null) stream.Write(Source, 0, Source.Length);
            return true;
        }
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) { return new Bitmap(dstWidth, dstHeight, src.config, false) { Source = src.Source }; }
    }

    // Measures PNG, GIF and JPEG files from their headers; other data gives a 1x1 bitmap. InSampleSize divides, InJustDecodeBounds returns null.
    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public Bitmap InBitmap;
            public bool InJustDecodeBounds;
            public bool InMutable;
            public int InSampleSize;
            public Bitmap.Config InPreferredConfig;
            public int OutWidth;
            public int OutHeight;
        }

        static bool Measure(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length > 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            {
                w = d[6] | (d[7] << 8);
                h = d[8] | (d[9] << 8);
                return true;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    int marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        static Bitmap Decode(byte[] data, Options opts)
        {
            if (data == null) return null;
            int w, h;
            // Android returns null for data it cannot decode, where this stub goes on with a 1x1
            // size.
            if (!Measure(data, out w, out h)) { w = h = 1; }
            // Android rounds InSampleSize down to a power of two, but here it divides as given. A
            // 300-pixel width with InSampleSize 3 gives 100 here and 150 on Android.
            var sample = opts != null && opts.InSampleSize > 1 ? opts.InSampleSize : 1;
            w = Math.Max(1, w / sample);
            h = Math.Max(1, h / sample);
            if (opts != null)
            {
                opts.OutWidth = w;
                opts.OutHeight = h;
                if (opts.InJustDecodeBounds) return null;
            }
            return new Bitmap(w, h, opts == null ? null : opts.InPreferredConfig, opts != null && opts.InMutable) { Source = data };
        }

        public static Bitmap DecodeFile(string pathName) { return DecodeFile(pathName, null); }
        public static Bitmap DecodeFile(string pathName, Options opts) { return File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), opts) : null; }
        public static Bitmap DecodeStream(Stream stream) { return DecodeStream(stream, null, null); }
        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            if (stream == null) return null;
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            return Decode(ms.ToArray(), opts);
        }
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) { return DecodeResource(res, id, null); }
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options opts)
        {
            try
            {
                Bitmap bitmap;
                using (var s = res.OpenRawResource(id)) bitmap = DecodeStream(s, null, opts);
                if (bitmap != null) bitmap.ResourceName = res.GetResourceEntryName(id);
                return bitmap;
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                // Android's DecodeResource returns null for a missing resource. Here it gives a
                // 1x1 bitmap, or null only with InJustDecodeBounds set.
                return Decode(new byte[0], opts);
            }
        }
    }

    public class Canvas : Java.Lang.Object
    {
        /// <summary>
        /// Android's Save returns the save count, which grows with each nested Save. This stub
        /// returns 1 every time.
        /// </summary>
        public int Save() { return 1; }
        public void Restore() { }
        public void Translate(float dx, float dy) { }
        public void Rotate(float degrees) { }
        public void DrawColor(Color color) { }
        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
    }

    public enum TypefaceStyle { Normal = 0 }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string source) { Source = source; }
        internal string Source { get; private set; }

        // The font file must exist among the assets, as on Android ("native typeface cannot be made" otherwise).
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            using (mgr.Open(path)) { }
            return new Typeface(path);
        }
        public static Typeface Create(Typeface family, TypefaceStyle style) { return new Typeface(family == null ? "sans-serif" : family.Source); }
    }

    public class Paint : Java.Lang.Object
    {

        public Paint() { }

        Typeface typeface;
        public Color Color { get; set; }
        public float TextSize { get; set; } = 12;
        public float StrokeWidth { get; set; }
        public Typeface Typeface { get { return typeface; } set { typeface = value; } }
        public Typeface SetTypeface(Typeface value) { typeface = value; return value; }

        // Text metrics of a plain font: every character is about half the text size wide.
        public float MeasureText(string text) { return (text ?? "").Length * TextSize * 0.5f; }
        public void GetTextBounds(string text, int start, int end, Rect bounds) { bounds.Set(0, (int)-TextSize, (int)MeasureText(text.Substring(start, end - start)), 0); }
        public float FontSpacing { get { return TextSize * 1.2f; } }
    }


    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            Mode() { }
            public static readonly Mode SrcIn = new Mode();
        }
    }

    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;
        public Point() { }
    }

    public class PointF : Java.Lang.Object
    {
    }

    public sealed class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
        public int Width() { return Right - Left; }
        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public override bool Equals(object obj) { var r = obj as Rect; return r != null && r.Left == Left && r.Top == Top && r.Right == Right && r.Bottom == Bottom; }
        public override int GetHashCode() { return Left ^ (Top << 8) ^ (Right << 16) ^ (Bottom << 24); }
        public override string ToString() { return "Rect(" + Left + ", " + Top + " - " + Right + ", " + Bottom + ")"; }
    }

    public sealed class RectF : Java.Lang.Object
    {
    }

    // A matrix nothing reads back: the image views never draw.
    public class Matrix : Java.Lang.Object
    {
        public void SetScale(float sx, float sy) { }
        public bool PostTranslate(float dx, float dy) { return true; }
    }
}
