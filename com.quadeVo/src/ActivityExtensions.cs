using System;
using Android.App;

namespace com.quadeVo
{
    /// <summary>
    /// Runs UI work only while the activity is alive, as the ShowSafe helpers do for dialogs.
    /// </summary>
    public static class ActivityExtensions
    {
        public static void SafeRunOnUi(this Activity activity, Action action)
        {
            if (activity != null && !activity.IsFinishing && !activity.IsDestroyed)
            {
                activity.RunOnUiThread(action);
            }
        }
    }
}
