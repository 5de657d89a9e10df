// Stand-in for Xamarin.Google.Android.Material (not served off an Android SDK): a touch on an item of the
// navigation view's menu, which raises NavigationItemSelected as the device does.
using Android.Views;

namespace Google.Android.Material.Navigation
{
    public partial class NavigationView
    {
        /// <summary>What a touch on one of its menu items does; false when no handler is set.</summary>
        public bool PerformItemSelected(IMenuItem item)
        {
            var handler = NavigationItemSelected;
            handler?.Invoke(this, new NavigationItemSelectedEventArgs(true, item));
            return handler != null;
        }
    }
}
