// Stand-in for Mono.Android (not on this host): Android.Util, display metrics of a plain phone
// screen and the small helpers the app uses.
namespace Android.Util
{
    public partial class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// A new DisplayMetrics here starts with these phone values, where Android's starts with
        /// every field zero.
        /// </summary>
        public float Density { get; set; } = 3f;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 2400;
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    public partial class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            // Any unit but Px is multiplied by Density, so Sp ignores ScaledDensity, unlike
            // Android.
            return unit == ComplexUnitType.Px ? value : value * metrics.Density;
        }
    }

    public sealed partial class Size : Java.Lang.Object
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
}

namespace Android.Util
{
    public partial class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException(string name)
            : base(name)
        {
        }
    }
}

namespace Android.Util
{
    /// <summary>The Android log, written to this host's standard error.</summary>
    public static partial class Log
    {
        static int Write(string level, string tag, string msg)
        {
            System.Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            // Returns 0, where Android's Log returns the count of bytes written.
            return 0;
        }

        public static int Debug(string tag, string msg)
        {
            return Write("D", tag, msg);
        }

        public static int Info(string tag, string msg)
        {
            return Write("I", tag, msg);
        }

        public static int Error(string tag, string msg)
        {
            return Write("E", tag, msg);
        }
    }
}
