using System;
using Android.App;

namespace com.quadeVo.CustomCamera.ImageCropper
{
    /// <summary>
    /// An activity that tells when it is destroyed, so work started for it (BackgroundJob) can drop
    /// what it shows on it.
    /// </summary>
    public class MonitoredActivity : Activity
    {
        public event EventHandler Destroyed;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Destroyed?.Invoke(this, EventArgs.Empty);
        }
    }
}
