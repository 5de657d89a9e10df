// Stand-in for Acr.UserDialogs (not served here): the entry point, with no screen behind it.
namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new NoScreenUserDialogs();

        /// <summary>
        /// Takes the Android activity as object, so this assembly needs no Android.
        /// </summary>
        public static void Init(object activity)
        {
        }
    }
}
