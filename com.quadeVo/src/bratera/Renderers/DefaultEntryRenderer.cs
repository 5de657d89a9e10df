/*
 * Styles the native text field behind a DefaultEntry with black text, a light gray hint, a
 * transparent background tint and a SofiaPro typeface loaded from the app assets.
 */
using System.Drawing;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using com.quadevo.bratera.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XamlForms;
using AColor = Android.Graphics.Color;
using APoint = Android.Graphics.Point;
using Typeface = Android.Graphics.Typeface;

[assembly: ExportRenderer(typeof(DefaultEntry), typeof(DefaultEntryRenderer))]
namespace com.quadevo.bratera.Renderers
{
    public class DefaultEntryRenderer : EntryRenderer
    {
        public DefaultEntryRenderer(Context context) : base(context) { }

        /// <summary>
        /// Null when the renderer is attached to an Entry that is not a DefaultEntry.
        /// </summary>
        public DefaultEntry BaseEntry => Element as DefaultEntry;

        protected override FormsEditText CreateNativeControl()
        {
            var control = base.CreateNativeControl();

            control.SetTextColor(AColor.Black);
            control.SetHintTextColor(AColor.LightGray);

            // Tinting the background transparent hides the default underline while keeping the
            // background drawable.
            control.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(AColor.Transparent);

            control.Typeface = Typeface.CreateFromAsset(Context.Assets,
                                     "Font_SofiaPro_Regular.ttf");

            return control;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control is still null before the native view exists; the typeface is applied again
            // on each element change, after the base has set up the control.
            if (Control == null)
                return;

            Control.Typeface = Typeface.CreateFromAsset(Context.Assets,
                                       "Font_SofiaPro_Regular.ttf");
        }
    }
}
