using System;
using Bratera.Device;
using NoteDeFraisPortable.Device;

namespace NoteDeFraisPortable
{
    /// <summary>
    /// Queues a toast from its text: the forms the ViewModel uses to call IDevice.QueueToast.
    /// </summary>
    public static class DeviceToastExtensions
    {
        /// <summary>
        /// showInPopup shows the message in a dialog instead of a toast.
        /// </summary>
        public static void QueueToast(this IDevice device, string message, string title, ToastState state = ToastState.Success, object activity = null, bool showInPopup = false)
        {
            if (showInPopup)
                device.ShowMessage(title, message, activity);
            else
                device.QueueToast(new ToastMessage(title, message, state), activity);
        }

        /// <summary>
        /// Shows the toast now (not queued).
        /// </summary>
        public static void ShowToast(this IDevice device, string message, string title, ToastState state, object activity = null)
        {
            device.ShowToast(new ToastMessage(title, message, state), activity);
        }

        public static void QueueToast(this IDevice device, string message, ToastState type = ToastState.Success, object context = null)
        {
            device.QueueToast(new ToastMessage(string.Empty, message, type), context);
        }

        /// <summary>
        /// The toast with an action run when it is tapped, handed on as IDevice.QueueToast takes it.
        /// </summary>
        public static void QueueToast(this IDevice device, string message, string title, ToastState state, object activity, Action clickAction, bool shouldTranslateToast, bool onReadyStateToast)
        {
            device.QueueToast(new ToastMessage(title, message, state, clickAction), activity, shouldTranslateToast, onReadyStateToast);
        }
    }
}
