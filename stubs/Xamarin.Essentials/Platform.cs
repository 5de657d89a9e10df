// Stand-in for Xamarin.Essentials (not served usable here): the Android hooks, taking the Android
// objects as object so this assembly needs no Android; nothing to set up.
namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(object application)
        {
        }

        public static void Init(object activity, object bundle)
        {
        }

        public static void OnResume(object activity)
        {
        }
    }
}
