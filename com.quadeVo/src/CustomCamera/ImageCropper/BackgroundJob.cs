using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;

namespace com.quadeVo.CustomCamera.ImageCropper
{
    /// <summary>
    /// Runs a job off the UI thread behind a progress dialog; the dialog is dismissed through the
    /// handler when the job ends, or at once when the activity is destroyed first.
    /// </summary>
    public static class BackgroundJob
    {
        public static void StartBackgroundJob(MonitoredActivity activity, string title, string message, Action job, Handler handler)
        {
            ProgressDialog dialog = new ProgressDialog(activity);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.SetCancelable(false);
            dialog.Show();

            EventHandler onDestroyed = null;
            onDestroyed = (sender, e) =>
            {
                activity.Destroyed -= onDestroyed;
                dialog.Dismiss();
            };
            activity.Destroyed += onDestroyed;

            Task.Run(() =>
            {
                try
                {
                    job();
                }
                finally
                {
                    handler.Post(() =>
                    {
                        activity.Destroyed -= onDestroyed;
                        if (dialog.IsShowing)
                        {
                            dialog.Dismiss();
                        }
                    });
                }
            });
        }
    }
}
