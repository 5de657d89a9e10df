// Stand-in for Acr.UserDialogs (not served here): the entry point, the dialogs on the host's screen.
namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new HostScreenUserDialogs();

        /// <summary>
        /// Takes the Android activity as object, as the callers pass it.
        /// </summary>
        public static void Init(object activity)
        {
        }
    }
}
