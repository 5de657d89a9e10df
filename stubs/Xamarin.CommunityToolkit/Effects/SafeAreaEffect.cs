// Stand-in for Xamarin.CommunityToolkit (not served here): the safe-area flag, kept on the element
// (the safe area is an iOS notion; Android leaves the layout as it is).
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class SafeAreaEffect
    {
        public static readonly BindableProperty SafeAreaProperty =
            BindableProperty.CreateAttached("SafeArea", typeof(bool), typeof(SafeAreaEffect), false);

        public static bool GetSafeArea(BindableObject element) => (bool)element.GetValue(SafeAreaProperty);

        public static void SetSafeArea(BindableObject element, bool value) => element.SetValue(SafeAreaProperty, value);
    }
}
