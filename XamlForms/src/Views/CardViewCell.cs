/*
 * Declares a list cell that carries two bindable colours, one for its normal background and one
 * for while it is pressed, which XAML and bindings can set by name.
 */
using Xamarin.Forms;

namespace XamlForms.Views
{
    /// <summary>
    /// List cell with a background colour and a colour shown while it is pressed.
    /// </summary>
    public class CardViewCell : ViewCell
    {
        /// <summary>
        /// Defaults to White; it is registered under the CLR property's name, so a binding to
        /// BackgroundColor reaches this store.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(CardViewCell), Color.White);

        /// <summary>
        /// Defaults to LightGray when the pressed colour is never set.
        /// </summary>
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(CardViewCell), Color.LightGray);

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}
