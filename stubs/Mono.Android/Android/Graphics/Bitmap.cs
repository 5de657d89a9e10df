// Stand-in for Mono.Android (not on this host): Android.Graphics' bitmaps. Nothing decodes pixels on
// this host: a bitmap keeps its size and, when it was read from an encoded image, those bytes, which
// Compress writes back out as they are; the size of a PNG or JPEG is read from its header.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public sealed partial class Bitmap : Java.Lang.Object
    {
        byte[] encoded;

        Bitmap(int width, int height, byte[] encoded)
        {
            Width = width;
            Height = height;
            this.encoded = encoded;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int ByteCount
        {
            // Always four bytes a pixel, whatever the config; Android counts two for Rgb565.
            get { return Width * Height * 4; }
        }

        public bool IsRecycled { get; private set; }

        public void Recycle()
        {
            IsRecycled = true;
        }

        /// <summary>
        /// Does nothing here; Android fills every pixel with the colour.
        /// </summary>
        public void EraseColor(int color)
        {
        }

        /// <summary>A canvas on this bitmap drew source on it: a blank bitmap takes the source's encoded bytes.</summary>
        internal void DrawnFrom(Bitmap source)
        {
            if (encoded == null && source != null)
                encoded = source.encoded;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored: the bitmap's original encoded bytes are written
            // unchanged, and a blank bitmap gives false; Android encodes the pixels in the
            // requested format.
            if (encoded == null)
                return false;
            stream.Write(encoded, 0, encoded.Length);
            return true;
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height, null);
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            // The new bitmap keeps the source's whole encoded picture, so Compress writes the
            // uncropped image; Android copies only the given region.
            return new Bitmap(width, height, source.encoded);
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // The matrix is ignored and the size is taken as given; Android sizes the result by
            // the matrix's rotation and scale.
            return new Bitmap(width, height, source.encoded);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(dstWidth, dstHeight, src.encoded);
        }

        // The width and height an encoded PNG or JPEG declares; null for anything else.
        internal static Bitmap Decode(byte[] data, BitmapFactory.Options options)
        {
            int width, height;
            if (!ReadSize(data, out width, out height))
                return null;
            // Any sample size is used as it is; Android rounds it down to a power of two.
            int sample = Math.Max(1, options?.InSampleSize ?? 1);
            if (options != null)
            {
                // The bounds are divided by the sample size even when InJustDecodeBounds is set;
                // Android then reports the unscaled size.
                options.OutWidth = width / sample;
                options.OutHeight = height / sample;
                if (options.InJustDecodeBounds)
                    return null;
            }
            return new Bitmap(width / sample, height / sample, data);
        }

        static bool ReadSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return true;
            }
            if (d.Length > 4 && d[0] == 0xff && d[1] == 0xd8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xff)
                {
                    int marker = d[i + 1];
                    int length = d[i + 2] << 8 | d[i + 3];
                    if (marker >= 0xc0 && marker <= 0xcf && marker != 0xc4 && marker != 0xc8 && marker != 0xcc)
                    {
                        height = d[i + 5] << 8 | d[i + 6];
                        width = d[i + 7] << 8 | d[i + 8];
                        return true;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }

        public sealed partial class CompressFormat : Java.Lang.Object
        {
            readonly string name;

            CompressFormat(string name)
            {
                this.name = name;
            }

            public static readonly CompressFormat Jpeg = new CompressFormat("JPEG");
            public static readonly CompressFormat Png = new CompressFormat("PNG");

            public static CompressFormat ValueOf(string name)
            {
                switch (name)
                {
                    case "JPEG":
                        return Jpeg;
                    case "PNG":
                        return Png;
                    default:
                        throw new Java.Lang.IllegalArgumentException("No enum constant " + name);
                }
            }

            public override string ToString()
            {
                return name;
            }
        }

        public sealed partial class Config : Java.Lang.Object
        {
            Config()
            {
            }

            public static readonly Config Argb8888 = new Config();
            public static readonly Config Rgb565 = new Config();
        }
    }

    public static partial class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            return File.Exists(pathName) ? Bitmap.Decode(File.ReadAllBytes(pathName), opts) : null;
        }

        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            if (stream == null)
                return null;
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return Bitmap.Decode(buffer.ToArray(), opts);
            }
        }

        public static Task<Bitmap> DecodeStreamAsync(Stream stream)
        {
            return Task.FromResult(DecodeStream(stream, null, null));
        }

        public static Task<Bitmap> DecodeByteArrayAsync(byte[] data, int offset, int length, Options opts)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return Task.FromResult(Bitmap.Decode(bytes, opts));
        }

        /// <summary>The app's drawables are blank placeholders here: a resource decodes to no bitmap.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            return null;
        }

        public partial class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public bool InMutable { get; set; }

            public int InSampleSize { get; set; }

            public byte[] InTempStorage { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }
    }
}
