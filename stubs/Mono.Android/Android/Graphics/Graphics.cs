// Stand-in for Mono.Android (not on this host): Android.Graphics' colours and geometry.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public partial struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(int r, int g, int b)
            : this(255, r, g, b)
        {
        }

        Color(int a, int r, int g, int b)
        {
            argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff);
        }

        public byte A
        {
            get { return (byte)(argb >> 24); }
        }

        public byte R
        {
            get { return (byte)(argb >> 16); }
        }

        public byte G
        {
            get { return (byte)(argb >> 8); }
        }

        public byte B
        {
            get { return (byte)argb; }
        }

        public int ToArgb()
        {
            return argb;
        }

        public static Color Black
        {
            get { return new Color(unchecked((int)0xff000000)); }
        }

        public static Color White
        {
            get { return new Color(unchecked((int)0xffffffff)); }
        }

        public static Color Transparent
        {
            get { return new Color(0); }
        }

        public static Color Red
        {
            get { return new Color(unchecked((int)0xffff0000)); }
        }

        public static Color Blue
        {
            get { return new Color(unchecked((int)0xff0000ff)); }
        }

        public static Color Gray
        {
            get { return new Color(unchecked((int)0xff808080)); }
        }

        public static Color LightGray
        {
            get { return new Color(unchecked((int)0xffd3d3d3)); }
        }

        public static Color DarkOrange
        {
            get { return new Color(unchecked((int)0xffff8c00)); }
        }

        public static Color SkyBlue
        {
            get { return new Color(unchecked((int)0xff87ceeb)); }
        }

        public static Color ParseColor(string colorString)
        {
            // Only "#RRGGBB" and "#AARRGGBB" are accepted here; Android also takes colour names
            // such as "red" or "gray".
            if (string.IsNullOrEmpty(colorString) || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
                throw new Java.Lang.IllegalArgumentException("Unknown color");
            // Non-hex digits throw FormatException here; on Android they throw a
            // NumberFormatException, which is an IllegalArgumentException.
            var value = long.Parse(colorString.Substring(1), NumberStyles.HexNumber);
            if (colorString.Length == 7)
                value |= 0xff000000;
            return new Color(unchecked((int)value));
        }

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(red, green, blue);
        }

        public static implicit operator int(Color color)
        {
            return color.argb;
        }
    }

    public partial class RectF : Java.Lang.Object
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public RectF()
        {
        }

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public partial class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Set(left, top, right, bottom);
        }

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Width()
        {
            return Right - Left;
        }

        public int Height()
        {
            return Bottom - Top;
        }

        public void Inset(int dx, int dy)
        {
            Left += dx;
            Top += dy;
            Right -= dx;
            Bottom -= dy;
        }
    }

    /// <summary>
    /// Draws no pixels on this host: a canvas keeps the bitmap it was made on, and a bitmap drawn on a blank
    /// one hands it its encoded bytes (so a crop drawn into a new bitmap is written out as the picture it came from).
    /// </summary>
    public partial class Canvas : Java.Lang.Object
    {
        readonly Bitmap target;

        public Canvas(Bitmap bitmap)
        {
            target = bitmap;
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            target?.DrawnFrom(bitmap);
        }

        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
        {
            target?.DrawnFrom(bitmap);
        }

        public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint)
        {
            target?.DrawnFrom(bitmap);
        }

        /// <summary>
        /// Does nothing here; Android fills the whole canvas with the colour.
        /// </summary>
        public void DrawColor(Color color)
        {
        }
    }

    public partial class Paint : Java.Lang.Object
    {
        public Typeface Typeface { get; private set; }

        public Typeface SetTypeface(Typeface typeface)
        {
            Typeface = typeface;
            return typeface;
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        ICallback callback;

        public virtual int Alpha { get; set; } = 255;

        public virtual void SetAlpha(int alpha)
        {
            Alpha = alpha;
        }

        public void SetColorFilter(ColorFilter colorFilter)
        {
        }

        public void ClearColorFilter()
        {
        }

        /// <summary>Nothing is drawn here, so a new state changes nothing.</summary>
        public virtual bool SetState(int[] stateSet)
        {
            return false;
        }

        public virtual Drawable Mutate()
        {
            return this;
        }

        public void SetCallback(ICallback cb)
        {
            callback = cb;
        }

        public void InvalidateSelf()
        {
            callback?.InvalidateDrawable(this);
        }

        public virtual ConstantState GetConstantState()
        {
            // Android's base Drawable gives null here; this stub always gives a new, empty state.
            return new ConstantState();
        }

        public partial class ConstantState : Java.Lang.Object
        {
            internal ConstantState()
            {
            }
        }

        public partial interface ICallback
        {
            void InvalidateDrawable(Drawable who);

            void ScheduleDrawable(Drawable who, Java.Lang.IRunnable what, long when);

            void UnscheduleDrawable(Drawable who, Java.Lang.IRunnable what);
        }
    }

    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; private set; }
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable()
        {
        }

        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}

namespace Android.Graphics
{
    public enum Format
    {
        Unknown = 0,
    }

    public partial class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public partial class Matrix : Java.Lang.Object
    {
        /// <summary>
        /// The matrix keeps no values in this stub, so a rotation or scale set on it is lost.
        /// </summary>
        public void SetRotate(float degrees, float px, float py)
        {
        }

        public void SetScale(float sx, float sy, float px, float py)
        {
        }

        public void SetScale(float sx, float sy)
        {
        }
    }

    public partial class Typeface : Java.Lang.Object
    {
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            // Any path gives a new typeface here and the asset is never read; Android throws a
            // RuntimeException when it finds no such font asset.
            return new Typeface();
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }
}

namespace Android.Graphics.Drawables
{
    public partial class GradientDrawable : Drawable
    {
        public Android.Content.Res.ColorStateList Color { get; private set; }

        /// <summary>Null: no gradient colours are ever set on this host.</summary>
        public int[] GetColors()
        {
            return null;
        }

        public void SetColor(int argb)
        {
            Color = Android.Content.Res.ColorStateList.ValueOf(new Graphics.Color(argb));
        }

        public void SetStroke(int width, Graphics.Color color)
        {
        }

        public void SetCornerRadius(float radius)
        {
        }

        public void SetShape(ShapeType shape)
        {
        }
    }

    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
    }
}



namespace Android.Graphics
{
    public partial class ColorFilter : Java.Lang.Object
    {
    }
}

namespace Android.Graphics
{
    public enum ImageFormatType
    {
        Jpeg = 256,
    }
}

namespace Android.Graphics
{
    public partial class ColorMatrix : Java.Lang.Object
    {
        public void SetSaturation(float sat)
        {
        }
    }

    public partial class ColorMatrixColorFilter : ColorFilter
    {
        public ColorMatrixColorFilter(ColorMatrix matrix)
        {
        }
    }

    public partial class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }

    public partial class PorterDuff : Java.Lang.Object
    {
        public sealed partial class Mode : Java.Lang.Object
        {
            Mode()
            {
            }

            public static readonly Mode SrcIn = new Mode();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public partial class DrawableContainer : Drawable
    {
        public partial class DrawableContainerState : Drawable.ConstantState
        {
            internal DrawableContainerState()
            {
            }

            public Drawable[] GetChildren()
            {
                // Always empty here; Android gives the container's child drawables.
                return new Drawable[0];
            }
        }
    }

    public partial class StateListDrawable : DrawableContainer
    {
        public override ConstantState GetConstantState()
        {
            return new DrawableContainerState();
        }
    }

    public partial class InsetDrawable : Drawable
    {
    }
}
