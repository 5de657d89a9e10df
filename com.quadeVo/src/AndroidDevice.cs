/*
 * Implements the IDevice contract on Android, giving shared code access to settings, dialogs,
 * toasts, notifications, files, connectivity checks and error reporting. Settings live in one
 * private SharedPreferences store and are written synchronously. File paths resolve against the
 * files or cache directory captured in the constructor. UI methods take an untyped activity object
 * and cast it to an Android Activity; many skip their work when it is not an Activity or is
 * finishing, and several fall back to the application's current activity. Errors and events fan
 * out to the Logger, App Center and Sentry, while the notification methods read their Context from
 * the ApplicationContext property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Gms.Extensions;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidHUD;
using MaskType = AndroidHUD.MaskType;
using com.quadeVo.Image;
using com.quadeVo.CustomCamera;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Mobile;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Mobile.Utils.Device;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using Sentry;
using ThemableViews;
using com.quadevo.bratera;
using com.quadevo.bratera.PushNotifications;
using Firebase.Messaging;
using AndroidX.Core.App;
using Environment = System.Environment;
using ProgressDialog = Android.App.ProgressDialog;
using ImageCropper = com.quadeVo.CustomCamera.ImageCropper;

namespace com.quadeVo
{
    /// <summary>
    /// Holds per-instance UI state, the last plain toast and the loading HUD, so replacing a toast
    /// or hiding the HUD only reaches what this same instance created.
    /// </summary>
    public class AndroidDevice : IDevice
    {
        /// <summary>
        /// Untyped backing field for ApplicationContext; the setter also derives brateraApplication
        /// from it.
        /// </summary>
        object applicationContext;
        /// <summary>
        /// Captured once in the constructor; GetFilesDirectoryPath chooses between this directory
        /// and the cache directory below.
        /// </summary>
        readonly Java.IO.File persistentFilesDirectory;
        readonly Java.IO.File cachedFilesDirectory;
        /// <summary>
        /// Opened when the instance is created, from the global application context rather than the
        /// constructor argument, so every instance reads and writes the same private preferences
        /// file.
        /// </summary>
        readonly ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("Bratera", FileCreationMode.Private);
        /// <summary>
        /// Last plain toast shown by ShowToast; it is cancelled before the next one is made, so
        /// plain toasts replace each other instead of stacking.
        /// </summary>
        Toast defaultToast;
        private com.quadevo.bratera.BrateraApplication brateraApplication;
        public ISentryHandler SentryHandler { get; set; }

        /// <summary>
        /// One HUD reused across ShowLoadingDialog calls and cleared by HideLoadingDialog.
        /// </summary>
        public AndroidHUD.AndHUD LoadingDialogInstance { get; set; }
        /// <summary>
        /// Throws for a null context. Only the two directories are taken from it;
        /// ApplicationContext is a separate property and is not set here.
        /// </summary>
        public AndroidDevice(Context activity, ISentryHandler sentryHanlder)
        {
            if (activity == null)
            {
                throw new ArgumentNullException(nameof(activity), "Activity is null while initializing AndroidDevice.");
            }

            persistentFilesDirectory = activity.FilesDir;
            cachedFilesDirectory = activity.CacheDir;
            SentryHandler = sentryHanlder;
        }

        #region IDevice

        public DevicePlatform Platform => DevicePlatform.Android;

        /// <summary>
        /// Returns null when the key was never stored or has been removed; ShowUserExperiencePopUp
        /// relies on that null to mean "not yet shown".
        /// </summary>
        public string GetSetting(string settingName)
        {
            return sharedPreferences.GetString(settingName, null);
        }

        public void SetMobileInstallId()
        {
            ViewModelHelpers.SetMobileInstallId();
        }

        /// <summary>
        /// Commit writes synchronously, so the value is on disk before the method returns and a
        /// following GetSetting sees it.
        /// </summary>
        public void SetSetting(string settingName, string settingValue)
        {
            var editor = sharedPreferences.Edit();
            editor.PutString(settingName, settingValue);
            editor.Commit();
        }

        /// <summary>
        /// Removes the key with a synchronous Commit; afterwards GetSetting returns null for it.
        /// </summary>
        public void RemoveSetting(string settingName)
        {
            var editor = sharedPreferences.Edit();
            editor.Remove(settingName);
            editor.Commit();
        }

        #region Cie

        /// <summary>
        /// Builds a non-cancellable dialog but does not show it; it is wrapped in a
        /// ProgressIndicator and shown later through SetProgressBarActive.
        /// </summary>
        public ProgressIndicator GetProgressIndicator(string caption, object activity = null)
        {
            var progressBar = new ProgressDialog(activity as Context);
            progressBar.SetMessage(caption);
            progressBar.SetCancelable(false);

            return new ProgressIndicator(this, caption, progressBar);
        }

        /// <summary>
        /// The old indicator is hidden before the new one is shown, so the two dialogs are not on
        /// screen together while captions change.
        /// </summary>
        public void SetProgressBarActive(ProgressIndicator oldIndicator, ProgressIndicator newIndicator)
        {
            SetProgressBarInactive(oldIndicator);

            SetProgressBarStatus(newIndicator, true);
        }

        public void SetProgressBarInactive(ProgressIndicator oldIndicator)
        {
            SetProgressBarStatus(oldIndicator, false);
        }

        /// <summary>
        /// Does nothing when the indicator carries no ProgressDialog or the dialog is already in
        /// the wanted state, which makes repeated show or hide calls harmless.
        /// </summary>
        private void SetProgressBarStatus(ProgressIndicator indicator, bool setActiveStatus)
        {
            var ad = indicator?.PlatformSpecificIndicator as ProgressDialog;
            if ((ad != null) && (ad.IsShowing != setActiveStatus))
            {
                // When the dialog's context wraps an activity, its BaseContext is that activity;
                // otherwise parentActivity is null and nothing happens. A finishing or destroyed
                // activity is skipped as well.
                var parentActivity = (ad.Context as ContextWrapper)?.BaseContext as Activity;
                if (parentActivity != null && !parentActivity.IsFinishing && !parentActivity.IsDestroyed)
                {
                    try
                    {
                        if (setActiveStatus)
                        {
                            ad.ShowSafe(parentActivity);
                        }
                        else
                        {
                            ad.Dismiss();
                        }
                    }
                    catch (Exception e) when (e is Java.Lang.IllegalArgumentException || e is Java.Lang.RuntimeException)
                    {
                        // Illegal-argument and runtime failures from showing or dismissing are
                        // reported along with the activity's description instead of reaching the
                        // caller.
                        AppCenterReportException(e, new Dictionary<string, string> { { "parentActivity", $"{parentActivity}" } });
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether the active network is connected. Any exception, including a context that
        /// is not an Android Context, yields true, so a failed check is treated as online.
        /// </summary>
        public bool GetIsNetworkConnectionAvailable(object context)
        {
            try
            {
                var connectivityManager = (ConnectivityManager)((Context)context).GetSystemService("connectivity");

                var activeConnection = connectivityManager.ActiveNetworkInfo;
                return activeConnection != null && activeConnection.IsConnected;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Roaming is read as the absence of the NotRoaming capability on the active network:
        /// capabilities lacking it return true. A missing connectivity manager, missing
        /// capabilities or any exception all return false.
        /// </summary>
        public bool GetIsRoaming(object context)
        {
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)((Context)context).GetSystemService("connectivity");
                if (connectivityManager != null)
                {
                    var network = connectivityManager.ActiveNetwork;
                    var capabilities = connectivityManager.GetNetworkCapabilities(network);

                    if (capabilities != null)
                    {
                        Boolean isNotRoaming = capabilities.HasCapability(NetCapability.NotRoaming);

                        return !isNotRoaming;
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Shows a yes/no prompt whose positive button opens the system Wi-Fi settings. The
        /// returned task is an empty task started right away, so it completes without waiting for
        /// the user's answer.
        /// </summary>
        public Task OpenOSConnectionWindow(object context)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder((Context)context);
            builder.SetMessage("Ouvrir la connection wifi");
            builder.SetPositiveButton("Oui", (s, e) => { ((Context)context).StartActivity(new Intent("android.settings.WIFI_SETTINGS")); });
            builder.SetNegativeButton("Non", (s, e) => { });

            AlertDialog dialog = builder.Create();
            dialog.ShowSafe(context as Activity);

            return Task.Factory.StartNew(() => { });
        }

        /// <summary>
        /// The notification methods cast this value to an Android Context, so it must hold one
        /// before they run.
        /// </summary>
        public object ApplicationContext
        {
            get => applicationContext;
            set
            {
                applicationContext = value;
                // brateraApplication becomes null when the value is not a BrateraApplication.
                brateraApplication = (applicationContext as com.quadevo.bratera.BrateraApplication);
            }
        }

        #region Background Transfer not supported on android in Bratera r4.5.1

        /// <summary>
        /// Callers can test this before using the upload queue methods below, which throw
        /// NotImplementedException.
        /// </summary>
        public bool SupportsBackgroundTransfer => false;

        public Task<bool> QueueImageForBackgroundUpload(Guid imageGuid, bool doOcr, GpsData gpsData)
        {
            throw new NotImplementedException();
        }

        public Task<BackgroundTransfertStatus> ProcessImageBackgroundUploadStatus(Guid imageGuid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Location is not provided on this platform: both overloads complete at once with null.
        /// </summary>
        public Task<GpsData> GetGpsPosition(object context)
        {
            return Task.FromResult<GpsData>(null);
        }

        public Task<GpsData> GetGpsPosition()
        {
            return Task.FromResult<GpsData>(null);
        }

        /// <summary>
        /// Download queueing reports false and its status method returns the enum's default value,
        /// rather than throwing like the upload methods.
        /// </summary>
        public Task<bool> QueueImageForBackgroundDownload(Guid imageGuid)
        {
            return Task.FromResult(false);
        }

        public Task<BackgroundTransfertStatus> ProcessImageBackgroundDownloadStatus(Guid imageGuid)
        {
            return Task.FromResult(default(BackgroundTransfertStatus));
        }

        public void DeleteBackgroundTransferRequests(Guid imageId)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Alert

        /// <summary>
        /// Shows an OK-only alert; nothing happens when activity is not an Activity or is
        /// finishing. A blocking alert ignores back presses and outside touches, so only OK closes
        /// it. The after-dismiss action runs through a dismiss listener, so it fires whenever the
        /// alert closes, not only on OK.
        /// </summary>
        public void ShowMessage(string title, string message, object activity = null, Action actionAfterDissmiss = null, bool isBlockingAlert = false)
        {
            if (activity is Activity alertActivity && !alertActivity.IsFinishing)
            {
                var alert = alertActivity.CreateAlertDialog()
                    .SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("choice.ok"), (sender, args) => { })
                    .SetMessage(message)
                    .SetTitle(title)
                    .Create();
                if (isBlockingAlert)
                {
                    alert.SetCanceledOnTouchOutside(false);
                    alert.SetCancelable(false);
                }
                if (actionAfterDissmiss != null )
                {
                    alert.SetOnDismissListener(new DialogDissmissListener(actionAfterDissmiss));
                }
            
                alert.ShowSafe(alertActivity);
            }
        }

        /// <summary>
        /// Delegates to the shared view model, passing the same store key that OpenStoreView looks
        /// up.
        /// </summary>
        public void ForceUpdateAppIfNeeded(object uiContext, SyncResult syncResult)
        {
            ViewModel.Current.DisplayAlertForceUpdate(uiContext, syncResult, "Bratera.GooglePlay");
        }

        /// <summary>
        /// Delegates to the shared view model, passing the store page address of the app to install
        /// as a literal.
        /// </summary>
        public void UpdateToNewAppIfNecessary(object uiContext, bool cannotUseApp)
        {
            ViewModel.Current.DisplayCanUseAppAlert(uiContext, cannotUseApp, "https://play.google.com/store/apps/details?id=com.bratera.revamped");
        }

        public void ShowDeficientInvoicesErrorMessage(object uiContext, SyncResult syncResult)
        {
            ViewModel.Current.DisplayAlertShowDeficientInvoicesErrorMessage(uiContext, syncResult);
        }

        /// <summary>
        /// Regular toasts inflate a custom layout with icon, title and message; any other type
        /// falls back to a plain system toast. Returns silently when activity is not an Activity.
        /// </summary>
        public void ShowToast(ToastMessage toast, object activity = null, bool shouldTranslateToast = false, bool onReadyStateToast = false, ToastType toastType = ToastType.Regular)
        {
            var parentActivity = activity as Activity;
            if (parentActivity == null)
            {
                return;
            }

            try
            {
                if (toastType == ToastType.Regular)
                {
                    var layout = parentActivity.LayoutInflater.Inflate(Resource.Layout.custom_regular_toast_layout, null);
                    var image = layout.FindViewById<ImageView>(Resource.Id.toastImage);
                    var title = layout.FindViewById<TextView>(Resource.Id.toastTitleTextView);
                    var text = layout.FindViewById<TextView>(Resource.Id.toastTextView);
                    var containeur = layout.FindViewById<LinearLayout>(Resource.Id.toastOKErrorContainer);

                    containeur.SetFontAndApplyTheme(parentActivity);

                    // A null or empty title hides the title view, so the message alone fills the
                    // toast.
                    title.Visibility = string.IsNullOrEmpty(toast.Title) ? ViewStates.Gone : ViewStates.Visible;
                    // Icon by state: Error gets the warning icon, OK the success icon, and every
                    // other state, such as Info, the icon without a circle; the background comes
                    // from GetBackgroundToastFromStateType.
                    image.SetImageResource(toast.State == ToastState.Error ? Resource.Drawable.warning_plain_icon : (toast.State == ToastState.OK ? Resource.Drawable.ok_successed_toast_icon : Resource.Drawable.no_circle_background_successed_toast));
                    containeur.SetBackgroundResource(GetBackgroundToastFromStateType(toast.State));
                    title.Text = toast.Title;
                    text.Text = toast.Message;

                    Toast userToast = new Toast(parentActivity);
                    userToast.View = layout;
                    userToast.Duration = ToastLength.Long;

                    // Raises the toast 150 pixels above the bottom edge when requested; otherwise
                    // the vertical offset is 0.
                    var translate = shouldTranslateToast ? 150 : 0;

                    userToast.SetGravity(GravityFlags.Bottom | GravityFlags.FillHorizontal, 0, translate);

                    // Tapping the toast runs its optional click action, then cancels the toast so
                    // it disappears at once instead of waiting out ToastLength.Long.
                    containeur.Click += (a, b) =>
                    {
                        if (toast.ClickAction != null)
                            toast.ClickAction();
                        userToast.Cancel();
                    };
                    userToast.ShowSafe(parentActivity);
                }
                else
                {
                    // Cancelling the previous plain toast first keeps only the newest one on
                    // screen.
                    defaultToast?.Cancel();
                    defaultToast = Toast.MakeText(parentActivity, toast.Message, ToastLength.Long);
                    defaultToast?.ShowSafe(parentActivity);
                }
            }
            catch (NullReferenceException e)
            {
                // A null reference while building the toast, as when the activity has already been
                // torn down, is recorded as an event and not rethrown.
                ViewModel.AppCenterReportExceptionAsEvent(e, new Dictionary<string, string>
                {
                    { nameof(ShowToast), "because the activity could have already died" }
                });
            }
            catch (WindowManagerBadTokenException e)
            {
                // A bad window token while showing is likewise recorded as an event and swallowed.
                ViewModel.AppCenterReportExceptionAsEvent(e, new Dictionary<string, string>
                {
                    { nameof(ShowToast), "Because android sdk < 26 has bug when showing toast" }
                });
            }
        }

        /// <summary>
        /// Shows immediately rather than holding the toast back, so ShowQueuedToastIfAny has
        /// nothing left to show.
        /// </summary>
        public void QueueToast(ToastMessage toast, object activity = null, bool shouldTranslateToast = false, bool onReadyStateToast = false)
        {
            ShowToast(toast, activity, shouldTranslateToast, toastType: ToastType.Regular);// force Regular when using app center which doesnt support onReadyStateToast
        }

        /// <summary>
        /// Empty because QueueToast never keeps toasts for later.
        /// </summary>
        public void ShowQueuedToastIfAny()
        {
        }

        /// <summary>
        /// Maps Info to the plain toast shape, Error to the negative background, and OK plus any
        /// unlisted state to the information background.
        /// </summary>
        public int GetBackgroundToastFromStateType(ToastState toastState)
        {
            switch (toastState)
            {
                case ToastState.Info:
                    return Resource.Drawable.shape_toast_backgroud;
                case ToastState.Error:
                    return Resource.Drawable.circle_negative_background;
                case ToastState.OK:
                default:
                    return Resource.Drawable.shape_toast_information_background;

            }
        }

        /// <summary>
        /// Shows an informational dialog with a "do not remind me" option, keyed by messageKey. Its
        /// texts and setting key come from ViewModelHelpers; a null property set, or a missing
        /// settingkey or dialogTextBody entry, ends the call silently.
        /// </summary>
        public void ShowDoNotAskMeAgainDialog(string messageKey, object activity = null)
        {
            var doNotAskMeProperties = ViewModelHelpers.GetDoNotAskMeAgainDialogProperties(messageKey);
            if (doNotAskMeProperties == null || !doNotAskMeProperties.ContainsKey("settingkey") || !doNotAskMeProperties.ContainsKey("dialogTextBody"))
            {
                return;
            }

            var valueWithSettingKey = GetSetting(doNotAskMeProperties["settingkey"]);
            // Stops when activity is null or when the stored setting equals "True" in any letter
            // case; a missing, blank or other stored value lets the dialog appear.
            if (activity == null || (!string.IsNullOrWhiteSpace(valueWithSettingKey) && (string.IsNullOrWhiteSpace(valueWithSettingKey) || valueWithSettingKey.Equals(bool.TrueString, StringComparison.InvariantCultureIgnoreCase))))
            {
                return;
            }

            if (activity is Activity alertActivity && !alertActivity.IsFinishing)
            {
                var builder = alertActivity.CreateAlertDialog();
                var dialogView = alertActivity.LayoutInflater.Inflate(Resource.Layout.do_not_ask_me_dialog, null);
                var containeur = dialogView.FindViewById<LinearLayout>(Resource.Id.toastOKErrorContainer);
                var labelOfAlert = dialogView.FindViewById<TextView>(Resource.Id.simpleMessageTextView);
                var textTitleOfAlert = dialogView.FindViewById<TextView>(Resource.Id.toastTitleTextView);
                if (doNotAskMeProperties.ContainsKey("dialogTextTitle"))
                {
                    textTitleOfAlert.Text = doNotAskMeProperties["dialogTextTitle"];
                }
                labelOfAlert.Text = doNotAskMeProperties["dialogTextBody"];
                // Theme and text localization run on the container before the dialog is built
                // around it.
                containeur.SetFontAndApplyTheme(alertActivity);
                containeur.LocalizeTextViews();
                containeur.TextAlignment = TextAlignment.Center;
                var doNotRemindCheck = dialogView.FindViewById<CheckBox>(Resource.Id.doNotRemindAgainCheck);
                // The auto-crop tip is shown only once a FirstCrop setting exists, for example as
                // written by ShowUserExperiencePopUp for that key; it hides the checkbox, shows a
                // close icon, and its button always stores True. When messageKey is the auto-crop
                // key but FirstCrop is absent, neither branch runs and nothing is shown.
                if (messageKey == "FirstAutoCropCustomAlertSeen" && GetSetting("FirstCrop") != null)
                {
                    ViewModel.AppCenterTrackEvent("FirstExperience.PopUp.AutoCrop");
                    labelOfAlert.TextAlignment = TextAlignment.Center;
                    doNotRemindCheck.Visibility = ViewStates.Gone;
                    dialogView.FindViewById<ImageView>(Resource.Id.close_do_not_ask_me).Visibility = ViewStates.Visible;
                    builder.SetView(dialogView);
                    builder.SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("crop.auto.firstUX.cancel"), (s, e) =>
                    {
                        SetSetting(doNotAskMeProperties["settingkey"], bool.TrueString);
                    });
                    builder.ShowSafe(alertActivity);
                }
                else if(messageKey != "FirstAutoCropCustomAlertSeen")
                {
                    builder.SetView(dialogView);
                    // For other keys the setting is stored only when the box is checked at the
                    // moment the user presses the button, so closing with it unchecked lets the
                    // dialog show again next time.
                    builder.SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("alerteSeen.cancel"), (s, e) =>
                    {
                        if (doNotRemindCheck.Checked)
                        {
                            SetSetting(doNotAskMeProperties["settingkey"], bool.TrueString);
                        }
                    });
                    builder.ShowSafe(alertActivity);
                }
            }
        }

        /// <summary>
        /// Parses a hex colour string such as "#FF0000" through Xamarin.Forms and returns the
        /// Android colour boxed as an object.
        /// </summary>
        public object ToDeviceColorBrush(string rgb)
        {
            return Xamarin.Forms.Platform.Android.ColorExtensions.ToAndroid(Xamarin.Forms.Color.FromHex(rgb));
        }

        /// <summary>
        /// Forwards to ReportAppCenterException, which sends the same exception to the log, App
        /// Center and Sentry.
        /// </summary>
        public void AppCenterReportException(Exception exception, Dictionary<string, string> extraData = null, bool fromHandler = false)
        {
            ReportAppCenterException(exception, extraData);
        }

        /// <summary>
        /// Each event goes to three places: the local Logger trace, a Sentry breadcrumb kept with
        /// later Sentry reports, and App Center Analytics with the details first passed through
        /// SetEventDetails.
        /// </summary>
        public void AppCenterTrackEvent(string eventName, Dictionary<string, string> eventDetails = null)
        {
            Logger.Trace(eventName, eventDetails, true, nameof(AppCenterTrackEvent));
            SentrySdk.AddBreadcrumb(message: eventName, data:eventDetails);
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, ViewModel.Current.SetEventDetails(eventDetails));
        }

        /// <summary>
        /// Companies created from this app sign up from the mobile app.
        /// </summary>
        public SignupSource GetSignupSource()
        {
            return SignupSource.Mobile;
        }

        /// <summary>
        /// The mail first passes through ViewModel.GetUserMailFromLocalSettingsIfNeeded. The
        /// reported id is the tag placed directly before it with no separator, e.g. tag "T" and
        /// mail "M" give "TM"; App Center and Sentry receive the same value.
        /// </summary>
        public void AppCenterSetUserId(string currentUserMail, string tag = null)
        {
            string userMail = ViewModel.GetUserMailFromLocalSettingsIfNeeded(this, currentUserMail);
            string reprotedEmail = !string.IsNullOrEmpty(tag) ? tag + userMail : userMail;
            Microsoft.AppCenter.AppCenter.SetUserId(reprotedEmail);
            SentrySdk.ConfigureScope(scope =>
            {
                scope.User = new SentryUser { Email = reprotedEmail };
            });
        }

        /// <summary>
        /// Throws when context is null. Starts the screen for experienceKey only while no value is
        /// stored for that key, and stores "showed" before starting it, so it runs once until the
        /// setting is removed. FirstCrop uses a separate request code so the result handling can
        /// tell it apart.
        /// </summary>
        public void ShowUserExperiencePopUp(string experienceKey, Action beforePopupShow = null, Action onPopupDone = null, object context = null)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }
            
            if (GetSetting(experienceKey) != null || (context as Activity).IsFinishing)
            {
                return;
            }
            var activity = context as Activity;
            Intent intent = new Intent(activity, typeof(UserExperienceActivity));
            intent.PutExtra("UserExperience", experienceKey);
            SetSetting(experienceKey, "showed");
            activity.StartActivityForResult(intent, experienceKey == "FirstCrop" ? Constants.UserExperienceWithoutRequestCode : Constants.UserExperienceRequestCode);
        }

        /// <summary>
        /// Builds a three-button dialog and returns the shown AlertDialog, or null when no usable
        /// activity is found. Throws on a null activity; a value that is not an Activity falls back
        /// to the application's current activity.
        /// </summary>
        public object ShowChoiceMessage(string title, string message,
            string positiveText, string negativeText, string neutralText = null, object activity = null,
            Action positiveAction = null, Action negativeAction = null, Action neutralAction = null, bool isCancellable = false, bool shouldDisplayEntry = false, object entryToAdd = null)
        {
            if (activity == null)
            {
                throw new ArgumentNullException(nameof(activity));
            }

            var parentActivity = (activity as Activity);
            if (parentActivity == null)
            {
                parentActivity = BrateraApplication.GetCurrentActivity();
            }
            if (parentActivity != null && !parentActivity.IsFinishing)
            {
                var dialog = parentActivity.CreateAlertDialog();

                if (!string.IsNullOrEmpty(title))
                {
                    dialog.SetTitle(title);
                }

                dialog.SetMessage(message);
                // Each button runs its optional action and then disposes the builder; the standard
                // dialog buttons close the dialog themselves after the click.
                dialog.SetNegativeButton(negativeText, (s, e) =>
                {
                    if (negativeAction != null)
                    {
                        negativeAction();
                    }
                    dialog.Dispose();
                });
                dialog.SetPositiveButton(positiveText, (s, e) =>
                {
                    if (positiveAction != null)
                    {
                        positiveAction();
                    }
                    dialog.Dispose();
                });
                dialog.SetNeutralButton(neutralText, (s, e) =>
                {
                    if (neutralAction != null)
                    {
                        neutralAction();
                    }
                    dialog.Dispose();
                });
                dialog.SetCancelable(isCancellable);
                // An entry view is added only when requested and entryToAdd is a View; it is
                // switched to plain text input before being placed in the dialog.
                if (shouldDisplayEntry)
                {
                    if (entryToAdd is Android.Views.View)
                    {
                        var entry = (entryToAdd as EditText);
                        entry.SetRawInputType(Android.Text.InputTypes.ClassText);
                        dialog.SetView(entry);
                    }
                }
                var returnedDialog = dialog.Create();
                returnedDialog?.ShowSafe(parentActivity);
                return returnedDialog;
            }

            return null;
        }

        /// <summary>
        /// Requests the Firebase token and registers it on a worker thread, using
        /// ApplicationContext as the Context. Any failure is swallowed, so the returned task always
        /// completes successfully.
        /// </summary>
        public async Task RegisterForNotifications()
        {
            try
            {
                ViewModel.AppCenterTrackEvent("Permission.Notification.Popup");
                var token = (await FirebaseMessaging.Instance.GetToken())?.ToString();
                await Task.Run(() => FirebaseNotificationService.RegisterForRemoteNotifications(ApplicationContext as Context, token));

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reports false when there is no context or the app's notifications are off, and from
        /// Android 8 also when any channel's importance is None; below Android 8 the answer comes
        /// from NotificationManagerCompat.
        /// </summary>
        public Task<bool> CheckNotificationPermissionState()
        {
            var context = (Context)ApplicationContext;
            if (context == null)
                return Task.FromResult(false);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                if (notificationManager == null || !notificationManager.AreNotificationsEnabled())
                    return Task.FromResult(false);
                foreach (var channel in notificationManager.NotificationChannels)
                {
                    // if any channel has importance = None, theoretically, we should treat this system-wide notification setting as disabled
                    if (channel.Importance == NotificationImportance.None)
                        return Task.FromResult(false);
                }
                return Task.FromResult(true);
            }
            return Task.FromResult(NotificationManagerCompat.From(context).AreNotificationsEnabled());
        }

        /// <summary>
        /// async void, so callers cannot await the unregistration, which runs on a worker thread.
        /// </summary>
        public async void UnRegisterForNotifications()
        {
            await Task.Run(async () =>
                    {
                        await FirebaseNotificationService
                            .UnregisterFromRemoteNotifications();
                    });
        }

        /// <summary>
        /// Opens the system chooser for an e-mail message; the message/rfc822 type limits the list
        /// to apps that handle e-mail. Only non-null parts are added, cc becomes a one-element
        /// array, and attachedFile must be an Android Uri because it is cast directly. Throws when
        /// context is null.
        /// </summary>
        public void SendEmail(string[] destinations = null, string cc = null, string subject = null, string body = null, object attachedFile = null, object context = null)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            Intent gmail = new Intent(Intent.ActionSend);
            gmail.SetType("message/rfc822");

            if (destinations != null)
                gmail.PutExtra(Intent.ExtraEmail, destinations);
            if (subject != null)
                gmail.PutExtra(Intent.ExtraSubject, subject);
            if (body != null)
                gmail.PutExtra(Intent.ExtraText, body);
            if (attachedFile != null)
                gmail.PutExtra(Intent.ExtraStream, (Android.Net.Uri)attachedFile);

            if (cc != null)
                gmail.PutExtra(Intent.ExtraCc, new String[] { cc });

            try
            {
                // A context that is not an Activity falls back to the application's current
                // activity.
                var parentActivity = (context as Activity);
                if (parentActivity == null)
                {
                    parentActivity = BrateraApplication.GetCurrentActivity();
                }
                parentActivity.StartActivity(Intent.CreateChooser(gmail,
                    ViewModel.Current.Localization.GetLocalizedString("signup.sendEmail.title")));
            }
            catch (ActivityNotFoundException)
            {
                // When no installed app can send the message, a localized toast says so instead of
                // the exception reaching the caller.
                ViewModel.Current.Device.ShowToast(
                    new ToastMessage(
                        ViewModel.Current.Localization.GetLocalizedString(
                            "signup.sendEmail.noDefaultApplication")), context as Context);
            }
        }

        /// <summary>
        /// Shows a single neutral OK button that disposes the builder; skipped when activity is not
        /// an Activity or is finishing.
        /// </summary>
        public void ShowInvalidInputMessage(string message, object activity = null) // Custom alert
        {
            var parentActivity = (activity as Activity);
            if (parentActivity != null && !parentActivity.IsFinishing)
            {
                var alert = parentActivity.CreateAlertDialog().SetMessage(message);

                alert.SetNeutralButton(ViewModel.Current.Localization.GetLocalizedString("choice.ok"),
                    (a, b) => alert.Dispose());
                alert.ShowSafe(parentActivity);
            }
        }

        /// <summary>
        /// A newly created PDF that is not an attachment is opened straight from its path; anything
        /// else goes through GetTempUriFromFileName with the attached-file stream and may ask for
        /// storage permission. A null URI, as when permission is missing, opens nothing. async
        /// void, so callers cannot await it.
        /// </summary>
        public async void OpenFileWithChooser(bool isFromShare, string fileName, object activity = null, bool isAttached = false, bool isNewPdf = false)
        {
            Android.Net.Uri uri;

            if (isNewPdf && !isAttached)
            {
                var file = new Java.IO.File(fileName);
                uri = ImageTools.GetUri(activity, file);
            }
            else
            {
                uri = await GetTempUriFromFileName(fileName, "BrateraDownloads", activity, () => ViewModel.Current.GetAttachedFile(fileName), shouldDisplayStoragePermission: true);
            }

            if (uri != null)
            {
                OpenChooserIntent(fileName, activity, uri);
            }
        }

        // get file and temp URI if permission is granted
        public static async Task<Android.Net.Uri> GetTempUriFromFileName(string fileName, string dir, object activity, Func<Task<Stream>> getFile, bool shouldDisplayStoragePermission = true)
        {
            Android.Net.Uri tempUri;

            // With permission, getFile is awaited and its stream is disposed when the using block
            // ends; the returned URI points at the path built from the files directory, dir and
            // fileName. Without permission the method returns null, after requesting the
            // permission when shouldDisplayStoragePermission is true.
            if (ImageCropper.Util.IsStoragePermissionGranted(activity as Activity))
            {
                using (Stream fileStream = await getFile())
                {
                    string filePath;
                    try
                    {
                        var fileStreamFile = fileStream as FileStream;
                        // The path has the form files directory / dir / fileName, for example
                        // …/files/BrateraDownloads/receipt.pdf.
                        filePath = System.IO.Path.Combine(System.IO.Path.Combine(ViewModel.Current.Device.GetFilesDirectoryPath(), dir), fileName);

                    }
                    catch (Exception e)
                    {
                        // A failure while building the path is reported with the file name and
                        // directory, and the method returns null.
                        ViewModel.AppCenterReportException(e,
                            new Dictionary<string, string>
                            {
                                {
                                    "FileName : ", fileName
                                },
                                {
                                    "Directory : ", dir
                                }
                            });
                        return null;
                    }

                    // An empty path also yields null rather than a URI.
                    if (!filePath.IsNullOrEmpty())
                    {
                        Java.IO.File file = new Java.IO.File(filePath);
                        tempUri = ImageTools.GetUri(activity, file);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                if (shouldDisplayStoragePermission)
                {
                    ImageCropper.Util.RequestStoragePermission(activity as Activity);
                }
                return null;
            }

            return tempUri;
        }


        private static void OpenChooserIntent(string fileName, object activity, Android.Net.Uri uri)
        {
            // The extension is the text after the last dot, e.g. "receipt.pdf" gives "pdf", and a
            // name without a dot gives the whole name; its MIME type decides which viewer app
            // opens the file.
            var ext = fileName.Split('.').Last(); // extension of the file

            try
            {
                var mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(ext);
                var intent = new Intent();
                intent.SetAction(Intent.ActionView);
                intent.SetDataAndType(uri, mimeType);
                // Grants the viewer read access to the URI so it can open a file this app owns.
                intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                ((Activity)activity).StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                // When no installed app handles the type, the user is offered a store search for
                // the extension; OK starts it and Cancel just closes the dialog.
                if (activity is Activity alertActivity && !alertActivity.IsFinishing)
                {
                    var alert = alertActivity.CreateAlertDialog().SetMessage(ViewModel.Current.Localization.GetLocalizedString("attachedfile.cannotOpen.messageDialog"));
                    alert.SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("choice.ok"), (a, b) =>
                    {
                        uri = Android.Net.Uri.Parse("https://play.google.com/store/search?q=" + ext);
                        Intent intent = new Intent(Intent.ActionView, uri);
                        ((Activity)activity).StartActivity(intent);
                        alert.Dispose();
                    });
                    alert.SetNegativeButton(ViewModel.Current.Localization.GetLocalizedString("choice.cancel"),
                        (a, b) => alert.Dispose());
                    alert.ShowSafe(alertActivity);
                }
            }
        }

        /// <summary>
        /// No bar button exists on this platform; the action is ignored.
        /// </summary>
        public void AddCoworkerBarButton(Action action)
        {
        }

        /// <summary>
        /// Has no effect on this platform.
        /// </summary>
        public void EnableOrDisablePopGesture(bool enabled)
        {
        }

        public void OpenStoreView(object activity)
        {
            // The store link is read from the English e-mail constants under
            // "Bratera.GooglePlay".
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(NoteDeFraisPortable.Constants.EmailConstantsEN["Bratera.GooglePlay"].ToString()));
            ((Activity)activity).StartActivity(intent);
        }

        /// <summary>
        /// Leaves the decision of whether to show the rate prompt to RateUsMobileHelper, given an
        /// Android rate dialog.
        /// </summary>
        public void TryShowRateDialog(object context)
        {
            new RateUsMobileHelper(new AndroidRateDialog(context as Context), context).ShowDialogIfNeeded();
        }

        /// <summary>
        /// Ignores the given activity and shows the toast right away on the current activity with
        /// the default Regular type.
        /// </summary>
        public void QueueToastFormXamlPage(ToastMessage toast, object activity = null, bool shouldTranslateToast = false)
        {
            Activity currentActivity = BrateraApplication.GetCurrentActivity();
            ShowToast(toast, currentActivity, shouldTranslateToast);
        }

        /// <summary>
        /// Opens the custom camera for an attachment only when there is a current activity. Flags
        /// travel as the strings "false" and "true", and the picture path is a new file name inside
        /// the temp pictures folder.
        /// </summary>
        public void AddAttachedFile(Guid objectId, string objectType, object activity)
        {
            Activity currentActivity = BrateraApplication.GetCurrentActivity();
            if (currentActivity != null)
            {
                Intent cameraIntent = new Intent(currentActivity, typeof(com.quadeVo.CustomCamera.CameraActivity));
                cameraIntent.PutExtra("CanUseOCRAgain", "false");
                cameraIntent.PutExtra("IsAnAttachedFile", "true");
                cameraIntent.PutExtra("AttachedfileObjectType", objectType);
                
                var tmpActivity = (activity as Activity);
                if (tmpActivity == null)
                {
                    tmpActivity = BrateraApplication.GetCurrentActivity();
                }
                Java.IO.File f = new Java.IO.File(((ImageTools.CreateTempPicturesDirIfNeeded(tmpActivity, true))), ViewModelHelpers.GetAttachedFileName());
                if (f == null)
                {
                    return;
                }
                cameraIntent.PutExtra("ImagePath", f.Path);
                // The result comes back to the current activity under the TakeAttachedFileRequest
                // code.
                currentActivity.StartActivityForResult(cameraIntent, (int)RequestCode.TakeAttachedFileRequest);
            }
        }

        /// <summary>
        /// No bar button exists on this platform; the action is ignored.
        /// </summary>
        public void AddTransactionBarButton(Action action)
        {
        }

        /// <summary>
        /// Returns null for both values of allowAutoRedirect.
        /// </summary>
        public HttpMessageHandler GetHttpHandler(bool allowAutoRedirect)
        {
            return null;
        }

        /// <summary>
        /// True only for an Activity that is not finishing; null or non-Activity values give false,
        /// because the null result of the conditional access does not equal false.
        /// </summary>
        public bool IsActivityNotFinishing(object activity)
        {
            return (activity as Activity)?.IsFinishing == false;
        }

        /// <summary>
        /// Resolves child under the files directory, or the cache directory when isCache is true;
        /// e.g. child "Downloads" gives the Downloads folder inside the files directory. With the
        /// default empty child the result is the directory itself.
        /// </summary>
        public string GetFilesDirectoryPath(string child = "", bool isCache = false)
        {
            var file = new Java.IO.File(!isCache ? persistentFilesDirectory : cachedFilesDirectory, child);
            return file?.Path;
        }

        /// <summary>
        /// Shows the HUD on the top-most parent activity, so an activity embedded in another uses
        /// its host's window. Returns when there is no current activity or the top one is finishing
        /// or destroyed.
        /// </summary>
        public void ShowLoadingDialog(string loadingMessage)
        {
            var parentActivity = BrateraApplication.GetCurrentActivity();
            if (parentActivity is null)
            {
                return;
            }
            
            while (parentActivity.Parent != null)
            {
                parentActivity = parentActivity.Parent as Activity;
            }
            
            if (parentActivity != null && !parentActivity.IsFinishing && !parentActivity.IsDestroyed)
            {
                // Runs on the UI thread; the HUD is created on first use and reused afterwards.
                parentActivity.SafeRunOnUi(() =>
                {
                    if (LoadingDialogInstance == null)
                    {
                        LoadingDialogInstance = new AndHUD();
                    }
                    LoadingDialogInstance.Show(parentActivity, loadingMessage, maskType: MaskType.Clear);
                });
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Dismissing and then clearing the instance makes the next ShowLoadingDialog create a
        /// fresh HUD; calling this when nothing is shown does nothing.
        /// </summary>
        public void HideLoadingDialog ()
        {
            if (LoadingDialogInstance != null)
            {
                LoadingDialogInstance.Dismiss();
                LoadingDialogInstance = null;
            }
        }

        /// <summary>
        /// Two-step dialog on the current activity. The first dialog asks whether to report; its
        /// negative button still reports, without a description. Its positive button opens a second
        /// dialog with a text entry, whose positive button runs sendException and whose negative
        /// button runs sendExceptionIfUserIsOk.
        /// </summary>
        public void ShowAppCenterReportDialog(Exception exception, Dictionary<string, string> extraData)
        {
            var userActivity = BrateraApplication.GetCurrentActivity();

            Action askUserToReportException = () =>
            {
                var input = new EditText(userActivity);
                Action sendExceptionIfUserIsOk = () =>
                                                 {
                                                     // Adds the typed text as Description before
                                                     // reporting.
                                                     extraData = ViewModel.AddExtraData(extraData, "Description", input.Text);
                                                     ReportAppCenterException(exception, extraData);
                                                 };
                Action sendException = () =>
                                       {
                                           // notify developers to see if we could better spot this exception using appcenter
                                           string[] destinationEmails = { "mobile-team@support.example" };
                                           var email = $"Email : {ViewModel.Current.User?.Mail ?? "null"}" + Environment.NewLine
                                                + $"MobileAppId :{Logger.GetMobileInstallId()}" + Environment.NewLine
                                                + "Please describe how you got the error :";
                                           // sendException also reports with the description, then
                                           // opens an e-mail draft whose subject is the exception
                                           // type and whose body holds the user's mail and install
                                           // id.
                                           var message = new Xamarin.Essentials.EmailMessage($"Exception : {exception?.GetType()?.FullName}", email, destinationEmails);
                                            
                                           extraData = ViewModel.AddExtraData(extraData, "Description", input.Text);
                                           
                                           ReportAppCenterException(exception, extraData);
                                           Xamarin.Essentials.Email.ComposeAsync(message);
                                       };
                input.Hint = "What Happened ?";
                ShowChoiceMessage($"{exception?.GetType()?.FullName ?? "An Exception occured"}",
                                  $"{exception?.Message ?? "An Exception occured"}" + Environment.NewLine +
                                  $"{exception?.StackTrace ?? "Please report and send us an email describing what happened"}",
                                  "Send", "Send + Email MobileTeam", null, userActivity, sendException, sendExceptionIfUserIsOk, null, false, true, input);
            };


            ShowChoiceMessage($"{exception?.GetType()?.FullName ?? "An Exception occured"}",
                               $"{exception?.Message ?? "An Exception occured"}" + Environment.NewLine +
                               $"{exception?.StackTrace ?? "Please report and send us an email describing what happened"}",
                               "Report", "Don't Report", null, userActivity, askUserToReportException, () => ReportAppCenterException(exception, extraData), null, false, false);
        }

        /// <summary>
        /// Only records an analytics event with OS version and device model when given an Activity
        /// on a rooted device; nothing else changes either way.
        /// </summary>
        public void CheckJailbrokenOrRootedDevice(bool isFromLoginPage, object activity = null)
        {
            var androidContext = activity as Context;

            if (androidContext is Activity && RootChecker.IsDeviceRooted())
            {
                var extraData = new Dictionary<string, string> {
                    { "OsVersion", $"{Build.VERSION.SdkInt}" },
                    { "DeviceName", Build.Model }
                };

                AppCenterTrackEvent("[MobileRootCheck] Rooted device detected", extraData);
            }
        }
        #endregion


        #region Private

        /// <summary>
        /// True when the build tags contain "test-keys"; null or blank tags give false.
        /// </summary>
        private bool CheckTestKey()
        {
            return !string.IsNullOrWhiteSpace(Android.OS.Build.Tags) && Android.OS.Build.Tags.Contains("test-keys");
        }

        /// <summary>
        /// Sends one exception to the Logger, to App Center Crashes with event details and log
        /// attachments, and to Sentry through SentryHandler, which therefore must be set.
        /// </summary>
        private void ReportAppCenterException(Exception exception, Dictionary<string, string> extraData)
        {
            Logger.TraceException(exception, extraData, nameof(ReportAppCenterException));
            Microsoft.AppCenter.Crashes.Crashes.TrackError(exception, NoteDeFraisPortable.Model.ViewModel.Current.SetEventDetails(extraData), ViewModelHelpers.GetErrorAttachmentsFromLogs());
            SentryHandler.SentryReportException(exception);
        }

        #endregion
        #endregion
        #endregion
    }
}
