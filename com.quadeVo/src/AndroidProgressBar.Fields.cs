using Android.Widget;

namespace com.quadevo
{
    /// <summary>
    /// The native progress bar.
    /// </summary>
    partial class AndroidProgressBar
    {
        ProgressBar nativeProgressBar;
    }
}
