// Stand-in for Xamarin.CommunityToolkit (not served here): the status bar colour effect; with no
// platform effect registered here the colour is only kept on the element.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public class StatusBarEffect : RoutingEffect
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(StatusBarEffect), Color.Default);

        public StatusBarEffect()
            : base("Xamarin.CommunityToolkit.StatusBarEffect")
        {
        }
    }
}
