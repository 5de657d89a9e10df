// Stand-in for Mono.Android (not on this host): Android.Views.InputMethods, the soft keyboard, which
// this host never shows.
namespace Android.Views.InputMethods
{
    public partial class InputMethodManager : Java.Lang.Object
    {
        public bool IsAcceptingText
        {
            get { return false; }
        }

        /// <summary>
        /// This stub shows no keyboard and always returns false, whereas Android returns true when
        /// it accepts the request.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            return false;
        }

        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            return false;
        }

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }
    }
}

namespace Android.Views.InputMethods
{
    [System.Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }

    [System.Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    [System.Flags]
    public enum ImeAction
    {
        Done = 6,
    }
}
