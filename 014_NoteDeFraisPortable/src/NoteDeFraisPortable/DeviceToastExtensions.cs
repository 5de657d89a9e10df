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
        public static void QueueToast(this IDevice device, string message, string title, ToastState state, object activity = null, bool showInPopup = false)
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
    }
}
