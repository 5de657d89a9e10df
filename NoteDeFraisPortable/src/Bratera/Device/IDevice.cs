/*
 * Declares the platform-dependent services that shared code calls through a single interface:
 * settings storage, HTTP handler creation, progress indicators, network checks, dialogs and
 * toasts, background image transfer, GPS, error and event reporting, notifications, e-mail and
 * file access. Most UI members take an untyped object context or activity, so the caller passes
 * whatever native UI handle the implementing platform expects. The two enums give the values
 * returned by the background transfer status methods and by Platform.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Mobile.Utils.Device;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;

namespace Bratera.Device
{
    /// <summary>
    /// Result of ProcessImageBackgroundUploadStatus and ProcessImageBackgroundDownloadStatus. The
    /// numbers are explicit, so reordering members keeps each stored or transmitted value, but
    /// renumbering changes it.
    /// </summary>
    public enum BackgroundTransfertStatus
    {
        Succeeded = 0,
        Ongoing = 1,
        Failed = 2,
        RequestNotFound = 3
    }

    /// <summary>
    /// Values are explicit and not contiguous (1 to 4, then 99), so any code comparing or
    /// persisting the integer form depends on these exact numbers.
    /// </summary>
    public enum DevicePlatform
    {
        Android = 1,
        iOS = 2,
        NewAndroid = 3,
        NewIOS = 4,
        Service = 99
    }

    public interface IDevice
    {
        /// <summary>
        /// Typed as object so shared code can hold a platform context without referencing platform
        /// types.
        /// </summary>
        object ApplicationContext { get; set; }

        ISentryHandler SentryHandler { get; set; }

        DevicePlatform Platform { get; }

        string GetSetting(string settingName);

        void SetMobileInstallId();

        /// <summary>
        /// allowAutoRedirect lets each caller choose whether the returned handler follows HTTP
        /// redirects.
        /// </summary>
        HttpMessageHandler GetHttpHandler(bool allowAutoRedirect);

        void SetSetting(string settingName, string settingValue);

        void RemoveSetting(string settingName);

        ProgressIndicator GetProgressIndicator(string caption, object activity = null);

        /// <summary>
        /// Takes both the previously shown indicator and the new one, so an implementation can swap
        /// them in one call.
        /// </summary>
        void SetProgressBarActive(ProgressIndicator oldIndicator, ProgressIndicator newIndicator);

        void SetProgressBarInactive(ProgressIndicator oldIndicator);

        bool GetIsNetworkConnectionAvailable(object context);

        bool GetIsRoaming(object context);

        Task OpenOSConnectionWindow(object context);

        bool SupportsBackgroundTransfer { get; }

        void DeleteBackgroundTransferRequests(Guid imageId);

        void ShowMessage(string title, string message, object activity = null, Action actionAfterDissmiss = null, bool isBlockingAlert = false);

        void ForceUpdateAppIfNeeded(object uiContext, SyncResult syncResult);

        void UpdateToNewAppIfNecessary(object uiContext, bool cannotUseApp);

        void ShowDeficientInvoicesErrorMessage(object uiContext, SyncResult syncResult);

        void ShowDoNotAskMeAgainDialog(string messageKey, object activity = null);

        void ShowInvalidInputMessage(string message, object activity = null);

        /// <summary>
        /// ShowToast is the only toast member taking a ToastType, which defaults to Custom; the two
        /// Queue variants pair with ShowQueuedToastIfAny.
        /// </summary>
        void ShowToast(ToastMessage toast, object activity = null, bool shouldTranslateToast = false, bool onReadyStateToast = false, ToastType toastType = ToastType.Custom);

        void QueueToast(ToastMessage toast, object activity = null, bool shouldTranslateToast = false, bool onReadyStateToast = false);

        void QueueToastFormXamlPage(ToastMessage toast, object activity = null, bool shouldTranslateToast = false);

        /// <summary>
        /// Returns an untyped object whose type depends on the implementation; neutralText and all
        /// three actions default to null.
        /// </summary>
        object ShowChoiceMessage(string title, string message, string positiveText, string negativeText, string neutralText = null, object activity = null, Action positiveAction = null, Action negativeAction = null, Action neutralAction = null, bool isCancellable = false, bool shouldDisplayEntry = false, object entryToAdd = null);

        /// <summary>
        /// Queueing returns Task&lt;bool&gt;; the state of a queued transfer is read later through
        /// the matching Process...Status method, keyed by the same image Guid.
        /// </summary>
        Task<bool> QueueImageForBackgroundUpload(Guid imageGuid, bool doOcr, GpsData gpsData);

        Task<bool> QueueImageForBackgroundDownload(Guid imageGuid);

        Task<BackgroundTransfertStatus> ProcessImageBackgroundUploadStatus(Guid imageGuid);

        Task<BackgroundTransfertStatus> ProcessImageBackgroundDownloadStatus(Guid imageGuid);

        Task<GpsData> GetGpsPosition();

        void ShowQueuedToastIfAny();

        /// <summary>
        /// Takes a color as a string and returns an untyped brush, keeping platform drawing types
        /// out of shared code.
        /// </summary>
        object ToDeviceColorBrush(string rgb);

	    /// <summary>
	    /// extraData and eventProperties are optional string maps; fromHandler defaults to false.
	    /// </summary>
	    void AppCenterReportException(Exception exception, Dictionary<string, string> extraData = null, bool fromHandler = false);

	    void AppCenterTrackEvent(string eventName, Dictionary<string, string> eventProperties = null);

	    void AppCenterSetUserId(string currentUserMail, string tag = null);

        /// <summary>
        /// The platform a company signs up from.
        /// </summary>
        NoteDeFraisPortable.Model.SignupSource GetSignupSource();

        void ShowUserExperiencePopUp(string keyPopUpUserExperience, Action beforePopupShow = null, Action onPopupDone = null, object activity = null);

        Task RegisterForNotifications();

        Task<bool> CheckNotificationPermissionState();

        void UnRegisterForNotifications();

        void SendEmail(string[] destinations = null, string cc = null, string subject = null, string body = null, object attachedFile = null, object context = null);

        void OpenFileWithChooser(bool isFromShare, string fileName, object activity = null, bool isAttached = false, bool isNewPdf = false);

        void AddCoworkerBarButton(Action action);

        void AddTransactionBarButton(Action action);

        void EnableOrDisablePopGesture(bool enabled);

        void OpenStoreView(object activity);

        void TryShowRateDialog(object context);

        void AddAttachedFile(Guid objectId, string objectType, object activity);

        bool IsActivityNotFinishing(object activity);

        string GetFilesDirectoryPath(string child = "", bool isCache = false);

        void ShowLoadingDialog(string loadingMessage);

        void HideLoadingDialog();

        void ShowAppCenterReportDialog(Exception exception, Dictionary<string, string> extraData);

        void CheckJailbrokenOrRootedDevice(bool isFromLoginPage, object activity = null);
    }
}
