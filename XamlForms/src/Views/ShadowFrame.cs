/*
 * Declares a frame with one bindable shadow colour property, defaulting to black, whose value is
 * kept by the bindable property system rather than a field.
 */
using Xamarin.Forms;

namespace XamlForms.Views
{
    /// <summary>
    /// Frame whose shadow colour the platform renderer applies.
    /// </summary>
    public class ShadowFrame : Frame
    {
        public static readonly BindableProperty ShadowColorProperty =
            BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(ShadowFrame), Color.Black);

        public Color ShadowColor
        {
            // Reading and writing through GetValue and SetValue means bindings and styles see the
            // same value as code that uses the property.
            get { return (Color)GetValue(ShadowColorProperty); }
            set { SetValue(ShadowColorProperty, value); }
        }
    }
}
