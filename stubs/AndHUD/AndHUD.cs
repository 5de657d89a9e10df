// Stand-in for AndHUD (not served off an Android SDK): a progress overlay; nothing is shown on this
// host, the overlay only counts as shown until dismissed.
using Android.Content;

namespace AndroidHUD
{
    public partial class AndHUD
    {
        public bool IsShowing { get; private set; }

        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black)
        {
            IsShowing = true;
        }

        public void Dismiss()
        {
            IsShowing = false;
        }
    }

    public enum MaskType
    {
        None = 1,
        Clear = 2,
        Black = 3,
    }
}
