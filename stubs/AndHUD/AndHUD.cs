// Stand-in for AndHUD (not served off an Android SDK): a progress overlay; Show raises it on the host's
// screen (Android.App.HostScreen) as loading, with its status text.
using Android.App;
using Android.Content;

namespace AndroidHUD
{
    public partial class AndHUD
    {
        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black)
        {
            HostScreen.Show(new HostScreen.Shown("loading", null, status, null));
        }

        public void Dismiss()
        {
        }
    }

    public enum MaskType
    {
        None = 1,
        Clear = 2,
        Black = 3,
    }
}
