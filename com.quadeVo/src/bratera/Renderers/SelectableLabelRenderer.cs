/*
 * Makes every label it renders selectable, so its text can be long-pressed and copied; Control may
 * be null, hence the conditional call.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace com.quadevo.bratera.Renderers
{
    public class SelectableLabelRenderer : LabelRenderer
    {
        public SelectableLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            Control?.SetTextIsSelectable(true);
        }
    }
}
