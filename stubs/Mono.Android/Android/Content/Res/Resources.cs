// Stand-in for Mono.Android (not on this host): Android.Content.Res, the app's resources as the host
// has them, a plain phone-sized display, and the asset folder.
using System;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        static readonly Resources system = new Resources();

        public static Resources System
        {
            get { return system; }
        }

        public virtual DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public virtual AssetManager Assets { get; } = new AssetManager();

        public Theme NewTheme()
        {
            return new Theme();
        }

        public virtual string GetString(int id)
        {
            return ResourceTable.GetString(id);
        }

        public virtual int GetInteger(int id)
        {
            return ResourceTable.GetInteger(id);
        }

        public virtual int[] GetIntArray(int id)
        {
            return ResourceTable.GetIntArray(id);
        }

        public virtual int GetColor(int id, Theme theme)
        {
            return ResourceTable.GetColor(id);
        }

        public virtual float GetDimension(int id)
        {
            return ResourceTable.GetDimension(id, DisplayMetrics);
        }

        /// <summary>The app's drawables are blank placeholders on this host.</summary>
        public virtual Drawable GetDrawable(int id)
        {
            return new Android.Graphics.Drawables.ColorDrawable();
        }

        public virtual int GetIdentifier(string name, string defType, string defPackage)
        {
            return ResourceTable.GetIdentifier(name, defType, defPackage);
        }

        public partial class NotFoundException : Android.Util.AndroidRuntimeException
        {
            public NotFoundException(string name)
                : base(name)
            {
            }
        }

        public partial class Theme : Java.Lang.Object
        {
        }
    }

    public partial class AssetManager : Java.Lang.Object
    {
    }

    public partial class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            // DefaultColor is the last colour here; Android takes the colour paired with the first
            // empty state set, or the first colour when there is none.
            DefaultColor = colors.Length > 0 ? colors[colors.Length - 1] : 0;
        }

        public int DefaultColor { get; private set; }

        public static ColorStateList ValueOf(Android.Graphics.Color color)
        {
            return new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>A view's styled attributes; this host inflates no XML attributes, so each read gives its default.</summary>
    public partial class TypedArray : Java.Lang.Object
    {
        internal TypedArray(Android.Util.IAttributeSet set)
        {
        }

        public bool GetBoolean(int index, bool defValue)
        {
            return defValue;
        }

        public int GetInt(int index, int defValue)
        {
            return defValue;
        }

        public float GetFloat(int index, float defValue)
        {
            return defValue;
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int index)
        {
            return null;
        }

        public void Recycle()
        {
        }
    }
}
