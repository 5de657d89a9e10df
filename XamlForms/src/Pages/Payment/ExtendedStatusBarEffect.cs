/*
 * Provides a static helper that stores a status bar color on any bindable object through the
 * inherited StatusBarEffect ColorProperty.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace XamlForms.Pages.Payment
{
    public class ExtendedStatusBarEffect : StatusBarEffect
    {
        public static void SetColor (BindableObject bindable, Color color)
        {
            bindable.SetValue (ColorProperty, color);
        }
    }
}
