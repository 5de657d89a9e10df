// Stand-in for Refractored.FloatingActionButton (not served off an Android SDK): the floating button
// and the colours the app gives it.
using Android.Content;
using Android.Util;

namespace Refractored.Fab
{
    public partial class FloatingActionButton : Android.Widget.ImageButton
    {
        public FloatingActionButton(Context context)
            : base(context)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int ColorNormal { get; set; }

        public int ColorPressed { get; set; }

        public int ColorRipple { get; set; }
    }
}
