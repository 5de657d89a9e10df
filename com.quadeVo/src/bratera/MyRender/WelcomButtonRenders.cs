/*
 * Defines a ButtonRenderer with a helper that styles a native button.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using com.quadeVo;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;

namespace com.quadevo.bratera.MyRender
{
    internal class WelcomButtonRenders : ButtonRenderer
    {
        public WelcomButtonRenders(Context context) : base(context)
        {
        }

        public void SetButtonStyle(Android.Widget.Button myButton, Android.Graphics.Color color)
        {
            myButton.SetAllCaps(false);
            // The dimension in pixels is divided by density and applied as sp; for example, 48 px
            // at density 3 gives 16 sp.
            myButton.SetTextSize(ComplexUnitType.Sp, Resources.GetDimension(Resource.Dimension.txt_form_big_normal_size) / Resources.DisplayMetrics.Density);
            myButton.SetTypeface(com.quadeVo.ViewExtensions.GetFont(Context), TypefaceStyle.Normal);

            // A solid color replaces the button's background drawable.
            myButton.SetBackgroundColor(color);
        }
    }
}
