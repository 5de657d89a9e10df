/*
 * Entry with two bindable properties, border colour and corner radius, for a platform renderer to
 * read; this class draws nothing itself.
 */
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Entry drawn inside a rounded border by the platform renderer.
    /// </summary>
    public class BorderedEntry : Entry
    {
        /// <summary>
        /// Defaults to Color.Default, so no border colour is chosen until one is set.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(BorderedEntry), Color.Default);

        /// <summary>
        /// The default is written 0d so its type matches the double property;
        /// BindableProperty.Create rejects a default of another type.
        /// </summary>
        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(nameof(BorderRadius), typeof(double), typeof(BorderedEntry), 0d);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public double BorderRadius
        {
            get { return (double)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }
    }
}
