/*
 * Android renderer for XamlForms.MyBaseEntry, registered through ExportRenderer. When a native
 * control exists, its background is replaced with a transparent GradientDrawable, which removes
 * the default entry underline.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using com.quadevo.bratera.Utils;
using NoteDeFraisPortable.Model;

[assembly: ExportRenderer(typeof(XamlForms.MyBaseEntry), typeof(com.quadeVo.MyBaseEntry))]
namespace com.quadeVo
{
    class MyBaseEntry : EntryRenderer
    {
        public MyBaseEntry(Context context) : base(context)
        {
        }
        /// <summary>
        /// This will set default values to base entry with no background.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // Control can be null during element changes, so the background is replaced only once
            // the native view exists.
            if (Control != null)
            {
                var gradientDrawable = new Android.Graphics.Drawables.GradientDrawable();
                gradientDrawable.SetColor((int)Android.Graphics.Color.Transparent);
                Xamarin.Forms.Platform.Android.ViewExtensions.SetBackground(Control, gradientDrawable); // to hide the underline in entry in android
            }
        }
    }
}
