/*
 * Android renderer for Forms buttons that keeps button text in the case it was written in, instead
 * of the platform's default all-caps, and applies the font from ViewExtensions.GetFont with normal
 * style.
 */
using Android.Content;
using Bratera.Foundations.Globalization;
using NoteDeFraisPortable.Model;
using Xamarin.Forms.Platform.Android;

namespace com.quadevo.bratera
{
    class LowerButtonRenderer: ButtonRenderer
    {
        public LowerButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            // Styling is skipped whenever no native button exists.
            if (Control != null)
            {
                var button = (Android.Widget.Button)Control;
                button.SetAllCaps(false);
                button.SetTypeface(com.quadeVo.ViewExtensions.GetFont(Context), Android.Graphics.TypefaceStyle.Normal);
            }
        }
    }
}
