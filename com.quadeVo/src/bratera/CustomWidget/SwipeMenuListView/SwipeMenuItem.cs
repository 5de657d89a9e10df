/*
 * Describes one swipe-menu button: an optional title and icon, plus a background, title color and
 * size, and a width.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using com.quadeVo;

namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView
{
    public class SwipeMenuItem
    {
        private Context context;

        public int Id { get; set; }

        public string Title { get; set; }

        public Drawable Icon { get; set; }

        public Drawable Background { get; set; }

        public Color TitleColor { get; set; }

        public int TitleSize { get; set; }

        public int Width { get; set; }

        /// <summary>
        /// Leaves every property at its default, including a Width of 0, for the caller to fill in.
        /// </summary>
        public SwipeMenuItem(Context context)
        {
            this.context = context;
        }

        public SwipeMenuItem(
            Context context,
            string title,
            Color titleColor,
            Drawable background,
            int titleSize = 16,
            int widthPx = 90
        )
        {
            this.context = context;
            Title = title;
            TitleColor = titleColor;
            TitleSize = titleSize;
            Background = background;
            // Width is widthPx passed through ViewExtensions.Dp2Px with this context, and the
            // default of 90 is converted the same way.
            Width = ViewExtensions.Dp2Px(context, widthPx);
        }

        /// <summary>
        /// In this icon-only form, Title stays null and TitleColor and TitleSize keep their
        /// defaults.
        /// </summary>
        public SwipeMenuItem(
            Context context,
            Drawable icon,
            Drawable background,
            int widthPx = 90
        )
        {
            this.context = context;
            Icon = icon;
            Background = background;
            Width = ViewExtensions.Dp2Px(context, widthPx);
        }

        public SwipeMenuItem(
            Context context,
            string title,
            int iconRes,
            Drawable background,
            string titleColorHex = "#FFFFFF",
            int titleSize = 16,
            int widthPx = 90
        )
        {
            this.context = context;
            Title = title;
            // Color.ParseColor throws for a malformed string; the default is opaque white.
            TitleColor = Color.ParseColor(titleColorHex);
            TitleSize = titleSize;
            // The icon is loaded from the resource id through the context's Resources.
            Icon = context.Resources.GetDrawable(iconRes);
            Background = background;
            Width = ViewExtensions.Dp2Px(context, widthPx);
        }
    }
}
