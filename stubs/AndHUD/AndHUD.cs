// Stand-in for AndHUD (not served off an Android SDK): a progress overlay; nothing is shown on this
// host.
using Android.Content;

namespace AndroidHUD
{
    public partial class AndHUD
    {
        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black)
        {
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
