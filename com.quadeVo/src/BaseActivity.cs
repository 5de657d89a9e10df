/*
 * Shared base for the app's activities: it ties the app-wide Current state to the Android
 * lifecycle and runs the camera flow. OnCreate restarts the app when Current is null; otherwise it
 * sets the action bar title, observes theme changes and tracks connectivity. OnStart marks the
 * activity as current, may start network location updates and begins a sync, and OnPause, OnStop
 * and OnDestroy undo these steps. TakePicture shows a shared static progress dialog and starts
 * CameraActivity on the temp file of InvoiceToAttachPictureTo. ProcessActivityResultWithImages
 * then hides that dialog, copies the returned extras onto the invoice, moves the picture and may
 * relaunch the camera for a new invoice.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using com.quadeVo.CustomCamera;
using com.quadeVo.CustomCamera.ImageCropper;
using com.quadeVo.Image;
using com.quadevo.bratera;
using com.quadevo.bratera.PushNotifications;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model;
using System;
using System.Threading.Tasks;
using ThemableViews;
using Xamarin.Essentials;
using static NoteDeFraisPortable.Model.ViewModel;
using File = Java.IO.File;
using Location = Android.Locations.Location;
using Bratera.Service.Common;

namespace com.quadeVo
{
    /// <summary>
    /// Subclasses implement ApplyThemeOnChildrenViews and, after base.OnCreate, return early when
    /// shouldRestartApplication is true, as the Forms activities below do.
    /// </summary>
    public abstract class BaseActivity : Activity, ILocationListener, ICameraResultHandler, IThemableView
    {
        /// <summary>
        /// A localization key resolved in OnCreate through GetLocalizedString, not the displayed
        /// text.
        /// </summary>
        protected readonly string _title;
        private LocationManager locMgr;
        /// <summary>
        /// Static, so all activities share the last network location; it keeps its value after
        /// OnStop removes the updates.
        /// </summary>
        public static Location Location;
        /// <summary>
        /// Static so a dialog opened by TakePicture in one activity can be dismissed from
        /// ProcessActivityResultWithImages or OnStop, and so a second camera launch is blocked
        /// while it shows.
        /// </summary>
        private static ProgressDialog cameraProgress;
        /// <summary>
        /// Created in OnCreate, registered in OnResume and unregistered in OnPause.
        /// </summary>
        private OrderedReceiver receiver;
        protected ProgressBar syncIndicator;

        public BaseActivity(string titleRes)
        {
            // The constructor runs before OnCreate, when Current may still be null, hence the
            // null-conditional access.
            Current?.Device.AppCenterTrackEvent("BaseActivity - " + GetType()?.Name);
            _title = titleRes;
        }

        protected abstract void ApplyThemeOnChildrenViews(CompanyTheme companyTheme);

        public NetworkAccess NetworkAccess { get; set; }

        /// <summary>
        /// Set in OnCreate; when true the app is being restarted and the rest of setup is skipped.
        /// </summary>
        protected bool shouldRestartApplication { get; private set; }

        public virtual Invoice InvoiceToAttachPictureTo { get; set; }

        public File InvoiceTempPicture
        {
            get { return GetInvoiceTempPicture(); }
        }

        public File GetInvoiceTempPicture()
        {
            var invoice = InvoiceToAttachPictureTo;
            // With no invoice or no Id there is no temp path; callers such as TakePicture need a
            // non-null result.
            if (invoice?.Id == null)
                return null;
            // The file name is the invoice Id, so a given invoice always maps to the same path in
            // the temp pictures directory.
            return new File(ImageTools.CreateTempPicturesDirIfNeeded(this), InvoiceToAttachPictureTo.Id.ToString());
        }

        /// <summary>
        /// Returns null for the Elrivio client, a null location, or when building GpsData throws
        /// (the exception is reported, not rethrown).
        /// </summary>
        public static GpsData GetGpsDataFromLocation(Location location)
        {
            GpsData gpsData = null;
            if (!Current.IsElrivioClient() && location != null)
            {
                try
                {
                    gpsData = new GpsData(location.Latitude, location.Longitude, location.Altitude);
                }
                catch (Exception ex)
                {
                    Current.Device.AppCenterReportException(ex);
                }
            }

            return gpsData;
        }

        /// <summary>
        /// If the Keyboard is open, hides it.
        /// </summary>
        public void HideKeyboardIfDisplayed()
        {
            // The window token comes from the focused view, so nothing is hidden without focus.
            if (CurrentFocus != null && IsKeyboardShown())
            {
                if (GetSystemService(InputMethodService) is InputMethodManager imm)
                    imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
            }
        }

        /// <summary>
        /// Tells if the Keyboard is shown.
        /// </summary>
        public bool IsKeyboardShown()
        {
            if (CurrentFocus != null)
            {
                if (GetSystemService(InputMethodService) is InputMethodManager imm)
                    return imm.IsAcceptingText;
            }

            return false;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Every step after this dereferences Current, so with no Current the app is restarted
            // and setup stops.
            shouldRestartApplication = Current == null;
            if (shouldRestartApplication)
            {
                BrateraApplication.RestartApp(this);
                return;
            }

            ActionBar.SetHomeButtonEnabled(true);

            ActionBar.SetDisplayHomeAsUpEnabled(true); //style back arrow button 

            ActionBar.Title = Current.Localization.GetLocalizedString(_title);

            ActionBar.ShowSafe(this);
            Current.CompanyThemeHandler.ObserveThemeChanges(this);
            // Only created here; it is registered in OnResume.
            receiver = new OrderedReceiver();
            // Connectivity.ConnectivityChanged is a static event, so OnDestroy must unsubscribe or
            // the activity stays referenced.
            Connectivity.ConnectivityChanged += ConnectivityChanged;
        }

        protected override void OnStart()
        {
            // Set before base.OnStart so the current activity is already this one during the rest
            // of the start.
            BrateraApplication.SetCurrentActivity(this);
            base.OnStart();

            // Location is used only for non-Elrivio clients whose company settings allow GPS and
            // whose user has it turned on.
            if (!Current.IsElrivioClient() && Bratera.Helpers.SettingsHelpers.CanUseGps(Current.CompanySettings) && Current.User.UseGps)
            {
                // Without permission both coarse and fine location are requested, StartLocation is
                // not called, and locMgr may stay unset, which is why OnStop uses ?..
                if (Util.IsLocationPermissionGranted(this))
                {
                    locMgr = GetSystemService(LocationService) as LocationManager;
                    StartLocation();
                }
                else
                {
                    RequestPermissions(new[] { Android.Manifest.Permission.AccessCoarseLocation, Android.Manifest.Permission.AccessFineLocation,}, Constants.MultiplePermission);
                }
            }

            // The indicator is looked up inside the content view; a layout without it leaves
            // syncIndicator null, and SyncData then does nothing.
            syncIndicator = FindViewById(Android.Resource.Id.Content).FindViewById<ProgressBar>(Resource.Id.syncIndicator);
            // Not awaited: OnStart returns while the sync runs.
            SyncData();
        }

        protected override void OnPause()
        {
            // Paired with RegisterToRemoteNotice in OnResume.
            UnregisterReceiver(receiver);
            // ClearReferences only clears the current activity if it is still this one, so a newer
            // activity that became current is left alone.
            ClearReferences();
            base.OnPause();
        }

        protected override void OnDestroy()
        {
            Current.Device.AppCenterTrackEvent("BaseActivity.OnDestroy " + GetType()?.Name);
            ClearReferences();
            Connectivity.ConnectivityChanged -= ConnectivityChanged;
            Current.CompanyThemeHandler.IgnoreThemeChanges(this);
            base.OnDestroy();
        }

        protected override void OnResume()
        {
            BrateraApplication.SetCurrentActivity(this);
            base.OnResume();

            this.RegisterToRemoteNotice(receiver);
        }

        public void OnLocationChanged(Location location)
        {
            // Updates are ignored for the client that IsElrivioClient() identifies, so Location is
            // not set for it here.
            if (!Current.IsElrivioClient())
                Location = location;
        }

        /// <summary>
        /// If the GPS is enabled, initiate the Location service.
        /// </summary>
        public void StartLocation()
        {
            if (!Current.IsElrivioClient())
            {
                // Requires locMgr, which OnStart assigns first. Only the network provider is used,
                // at most every 10000 ms or 20 m; if it is missing or disabled nothing is
                // requested and Location keeps its old value.
                if (
                    locMgr.AllProviders.Contains(LocationManager.NetworkProvider) &&
                    locMgr.IsProviderEnabled(LocationManager.NetworkProvider))
                {
                    locMgr.RequestLocationUpdates(LocationManager.NetworkProvider, 10000, 20f, this);
                }
            }
        }

        /// <summary>
        /// SyncData.
        /// </summary>
        protected async Task SyncData(bool forceSync = false)
        {
            // With no indicator in the layout the sync is not started at all.
            if (syncIndicator != null)
            {
                syncIndicator.Visibility = ViewStates.Visible;
                await Current.Sync(RunOnUiThread, this, forceSync: forceSync);
                syncIndicator.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Clear notif & Current activity references.
        /// </summary>
        private void ClearReferences()
        {
            var activity = BrateraApplication.GetCurrentActivity();
            if (this == activity)
                BrateraApplication.SetCurrentActivity(null);
        }

        #region Location Listener

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        #endregion

        /// <summary>
        /// Launch the camera.
        /// </summary>
        public static void TakePicture(ICameraResultHandler activity, bool canUseOcrAgain = false, string missionId = null, FastScanType fastScanType = FastScanType.None, string invoiceId = null)
        {
            // A direct cast: act is null only when activity is null, and a handler that is not an
            // Activity throws here.
            var act = (Activity)activity;
            if (act != null)
            {
                // While the dialog shows, a repeated call skips the launch and falls through to
                // the permission checks below.
                if (cameraProgress == null || !cameraProgress.IsShowing)
                {
                    if (Util.IsStoragePermissionGranted(act) && Util.IsCameraPermissionGranted(act))
                    {
                        cameraProgress = new ProgressDialog(activity as Context, 2131886674);
                        cameraProgress.SetCancelable(false);
                        cameraProgress.ShowSafe(activity as Activity);

                        Intent cropIntent = new Intent(activity as Context, typeof(CameraActivity));
                        // Requires InvoiceToAttachPictureTo with an Id to be set beforehand, since
                        // InvoiceTempPicture is null otherwise.
                        cropIntent.PutExtra("ImagePath", activity.InvoiceTempPicture.Path);
                        // Values go as strings; ProcessActivityResultWithImages parses
                        // FastScanType back with Enum.TryParse.
                        cropIntent.PutExtra("CanUseOCRAgain", canUseOcrAgain.ToString());
                        cropIntent.PutExtra("FastScanType", fastScanType.ToString());

                        if (activity is AddInvoiceActivity)
                            cropIntent.PutExtra("CameraWithoutTabView", true);
                        if (missionId != null)
                            cropIntent.PutExtra(Constants.MissionIdKeyName, missionId);
                        if (invoiceId != null)
                            cropIntent.PutExtra(Constants.KeyInvoiceId, invoiceId);

                        // Returning here skips the permission requests below.
                        act.StartActivityForResult(cropIntent, Constants.CameraRequestCode);
                        return;
                    }
                }
            }

            // Reached when act is null, the dialog is showing, or a permission is missing; only
            // the missing permissions are requested, and nothing when both are granted.
            if (!Util.IsStoragePermissionGranted(act) && !Util.IsCameraPermissionGranted(act))
                Util.RequestCameraAndStoragePermission(act);
            else if (!Util.IsStoragePermissionGranted(act) && Util.IsCameraPermissionGranted(act))
                Util.RequestStoragePermission(act);
            else if (Util.IsStoragePermissionGranted(act) && !Util.IsCameraPermissionGranted(act))
                Util.RequestCameraPermission(act);
        }

        /// <summary>
        /// Returns true only for the camera request code with Ok or FirstUser. FirstUser means
        /// "take another": after processing, a fresh invoice becomes the target and the camera
        /// reopens with canUseOcrAgain true, the same missionId and the returned fast scan type.
        /// </summary>
        public static async Task<bool> ProcessActivityResultWithImages(int requestCode, Result resultCode, Intent data, ICameraResultHandler activity, Func<Invoice, Task> processResultingImageOnInvoice, string missionId = null)
        {
            // Hidden first, whatever the request code, so the dialog from TakePicture never
            // outlives the camera.
            TryHideCameraProgress();

            if (activity != null && requestCode == Constants.CameraRequestCode)
            {
                if (resultCode == Result.Ok || resultCode == Result.FirstUser)
                {
                    FastScanType fastScanType = FastScanType.None;

                    //Get Photo Type when taking a picture
                    if (data != null && activity.InvoiceToAttachPictureTo != null)
                    {
                        if (data.HasExtra("InvoicePhotoSource") && Enum.TryParse(data.GetStringExtra("InvoicePhotoSource"), out PhotoSource invoicePhotoSourceOutput))
                            activity.InvoiceToAttachPictureTo.PhotoSource = invoicePhotoSourceOutput;
                        if (data.HasExtra("InvoiceName"))
                            activity.InvoiceToAttachPictureTo.Name = data.GetStringExtra("InvoiceName");
                        if (data.HasExtra("MISSION_ID"))
                            activity.InvoiceToAttachPictureTo.Mission_Id = new Guid(data.GetStringExtra("MISSION_ID"));
                        if (data.HasExtra("FastScanType"))
                            Enum.TryParse(data.GetStringExtra("FastScanType"), out fastScanType);
                    }

                    // The callback hands each invoice that MovePictureToFinalDestination provides
                    // to the caller's processResultingImageOnInvoice.
                    await ImageTools.MovePictureToFinalDestination(activity, async i =>
                    {
                        await processResultingImageOnInvoice(i);
                    });

                    if(resultCode == Result.FirstUser)
                    {
                        var invoice = Current.GetNewInvoice(false, false);
                        activity.InvoiceToAttachPictureTo = invoice;

                        // No invoiceId is passed, so the new capture is not tied to an existing
                        // invoice Id.
                        TakePicture(activity, true, missionId, fastScanType);
                    }

                    return true;
                }
            }

            return false;
        }

        public static void TryHideCameraProgress()
        {
            if (cameraProgress != null)
            {
                // The dialog's context is a ContextWrapper whose BaseContext is the activity it
                // was created with.
                var context = ((ContextWrapper)cameraProgress.Context).BaseContext as Activity;

                if (cameraProgress != null && cameraProgress.IsShowing && context != null && !context.IsFinishing)
                {
                    // Activity.IsDestroyed exists only after JellyBean, so on JellyBean or older
                    // only IsFinishing is checked.
                    if (Build.VERSION.SdkInt <= BuildVersionCodes.JellyBean || (Build.VERSION.SdkInt > BuildVersionCodes.JellyBean && !context.IsDestroyed))
                    {
                        cameraProgress.Dismiss();
                        // After a dismiss the reference is kept; the field is nulled only when the
                        // dialog was not showing or its activity is gone, and TakePicture then
                        // sees no showing dialog.
                        return;
                    }
                }

                cameraProgress = null;
            }
        }

        public static void ProcessActivityResultExportMission(Activity activity, Mission mission, Action makeElementsNull)
        {
            // ResponseUrl is static state from the format selector page. A success without a file
            // URL shows its message as a toast and clears it; any other response opens the export
            // dialog and stays set.
            if (XamlForms.FormatSelectorPage.ResponseUrl != null)
            {
                if (XamlForms.FormatSelectorPage.ResponseUrl.IsSuccess && string.IsNullOrWhiteSpace(XamlForms.FormatSelectorPage.ResponseUrl.ResultFileUrl))
                {
                    Current.Device.QueueToast(XamlForms.FormatSelectorPage.ResponseUrl.UserMessage, "", activity: activity);
                    XamlForms.FormatSelectorPage.ResponseUrl = null;
                    return;
                }

                XamlForms.FormatSelectorPage.ResponseUrl.OpenExportDialog(activity, mission, makeElementsNull);
            }
        }

        public void ChangeActionBarTitle(string keyTitle)
        {
            // Blank keys leave the current title unchanged; the two methods below follow the same
            // rule.
            if (!string.IsNullOrWhiteSpace(keyTitle))
                ActionBar.Title = Current.Localization.GetLocalizedString(keyTitle);
        }

        public void ChangeEditTextHint(EditText editTextToUpdate, string keyHint)
        {
            if (!string.IsNullOrWhiteSpace(keyHint))
                editTextToUpdate.Hint = Current.Localization.GetLocalizedString(keyHint);
        }

        public void ChangeLabelText(TextView textViewToUpdate, string keyLabel)
        {
            if (!string.IsNullOrWhiteSpace(keyLabel))
                textViewToUpdate.Text = Current.Localization.GetLocalizedString(keyLabel);
        }

        protected override void OnStop()
        {
            base.OnStop();
            // locMgr is set only when location was allowed in OnStart.
            locMgr?.RemoveUpdates(this);
            TryHideCameraProgress();
        }

        public virtual void ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Virtual so subclasses can react; the base only records the latest access state.
            NetworkAccess = e.NetworkAccess;
        }

        public void ApplyTheme(CompanyTheme companyTheme)
        {
            // A null theme leaves everything unchanged.
            if (companyTheme == null)
                return;

            ThemeExtensions.SetUserDialogsDefaultTheme();

            this.ApplyThemeOnActivity(companyTheme);

            // syncIndicator is null until OnStart finds it, so it is skipped before then.
            this.syncIndicator?.ApplyThemeOnProgressBar(companyTheme);

            ApplyThemeOnChildrenViews(companyTheme);
        }
    }
}
