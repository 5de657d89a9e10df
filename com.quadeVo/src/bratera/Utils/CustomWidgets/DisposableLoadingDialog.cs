/*
 * Wraps an AndHUD progress overlay so that a using block shows it while work runs and dismisses it
 * on disposal. The constructor shows it at once when given an Activity. Given anything else, it
 * reports an ArgumentNullException through the device's exception reporting and creates no
 * overlay. Dispose and HideLoadingDialog both dismiss the overlay and clear it, so calling either
 * more than once does nothing further.
 */
using System;
using AndroidHUD;
using Android.App;
using ContentLoadingProgressBar = AndroidX.Core.Widget.ContentLoadingProgressBar;
using LinearLayoutCompat = AndroidX.AppCompat.Widget.LinearLayoutCompat;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model;

namespace com.quadevo.bratera.Utils.CustomWidgets
{
    public class DisposableLoadingDialog : IDisposableLoadingDialog
    {
        /// <summary>
        /// Stays null until ShowLoadingDialog creates it, and goes back to null after hide or
        /// dispose. HideLoadingDialog uses that null to skip dismissing twice.
        /// </summary>
        AndHUD loadingDialog;

        /// <summary>
        /// Constructor
        /// </summary>
        public DisposableLoadingDialog(string loadingMessage, object activity = null)
        {
            // A non-null object that is not an Activity is also reported, even though the
            // exception names a null argument.
            if (activity == null || !(activity is Activity))
            {
                ViewModel.Current.Device.AppCenterReportException(new ArgumentNullException("Activity", "Calling Activity should not be null or other than type Activity"));
                return;
            }
            ShowLoadingDialog(loadingMessage, activity);
        }

        /// <summary>
        /// Implement IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                HideLoadingDialog();
                loadingDialog = null;
            }
        }

        /// <summary>
        /// Hide the loading dialog
        /// </summary>
        public void HideLoadingDialog()
        {
            if (loadingDialog != null)
            {
                loadingDialog.Dismiss();
                loadingDialog = null;
            }
        }

        /// <summary>
        /// Show the loading dialog
        /// </summary>
        /// <param name="loadingMessage"></param>
        public void ShowLoadingDialog(string loadingMessage, object activity = null)
        {
            if (loadingDialog == null)
            {
                loadingDialog = new AndHUD();
            }
            // A finishing or destroyed Activity gets no overlay, but the AndHUD instance above is
            // still created.
            if (activity is Activity && !((Activity)activity).IsFinishing && !((Activity)activity).IsDestroyed)
            {
                loadingDialog.Show((Activity)activity, loadingMessage, -1, MaskType.Clear);
            }
        }
    }
}
