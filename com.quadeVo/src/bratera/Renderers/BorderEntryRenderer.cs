/*
 * Draws a rounded, coloured border around an Entry's native control. The border is rebuilt when
 * the entry is created and whenever its border colour or radius changes.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using XamlForms;

namespace com.quadevo.bratera.Renderers
{
    public class BorderEntryRenderer : EntryRenderer
    {
        public BorderEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            if (Control == null || e.NewElement == null)
            {
                return;
            }

            UpdateBorder();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control == null)
            {
                return;
            }

            if (e.PropertyName == BorderedEntry.BorderColorProperty.PropertyName ||
                e.PropertyName == BorderedEntry.BorderRadiusProperty.PropertyName)
            {
                UpdateBorder();
            }
        }

        private void UpdateBorder()
        {
            // A new drawable replaces the control's whole background, so the platform's default
            // underline disappears and the border is redrawn from scratch each time.
            var gradientDrawable = new GradientDrawable();
            gradientDrawable.SetShape(ShapeType.Rectangle);

            var entry = (BorderedEntry)Element;
            // Both radius and stroke width are raw pixels: a BorderRadius of 10 gives 10 px
            // corners on every screen density, and the stroke is 3 px wide.
            gradientDrawable.SetCornerRadius((float)entry.BorderRadius);
            gradientDrawable.SetStroke(3, entry.BorderColor.ToAndroid());

            Control.SetBackground(gradientDrawable);
        }
    }
}
