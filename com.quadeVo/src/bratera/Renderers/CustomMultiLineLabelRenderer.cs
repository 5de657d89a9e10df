/*
 * Lets a MultiLineLabel fix its height to a set number of lines; a Lines value of -1 keeps the
 * default label behaviour.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XamlForms;

namespace com.quadevo.bratera.Renderers
{
    public class CustomMultiLineLabelRenderer : LabelRenderer
    {
        public CustomMultiLineLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            var view = (MultiLineLabel)Element;

            if (view != null && view.Lines != -1)
            {
                Control.SetSingleLine(false);
                // SetLines sets both the minimum and the maximum, so the label is exactly this
                // many lines tall.
                Control.SetLines(view.Lines);
            }
        }
    }
}
