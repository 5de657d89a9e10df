using System.Collections.Generic;
using System.Linq;
namespace Bratera.Device
{
    /// <summary>
    /// Class used to notify IDevice when progress indicators are needed or not.
    /// See IDevice.SetProgressBarActive and IDevice.SetProgressBarInactive methods
    /// </summary>
    public sealed class ProgressIndicator : System.IDisposable
    {
        /// <summary>
        /// The progress indicators that are currently active.
        /// </summary>
        private static List<ProgressIndicator> allActiveProgressIndicators = new List<ProgressIndicator>();

        /// <summary>
        /// Access to the device, used to notify it.
        /// </summary>
        private readonly IDevice device;

        /// <summary>
        /// Get the caption associated with this progress indicator. Mostly for debugging purpose.
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// Get the platform specific progress indicator. May be null.
        /// </summary>
        public object PlatformSpecificIndicator { get; private set; }

        /// <summary>
        /// Create a progress indicator that will notify the device when it is allocated and when it is disposed.
        /// </summary>
        /// <param name="device">The device to notify.</param>
        /// <param name="caption">Caption of the progress indicator. Optional.</param>
        /// <param name="platformSpecificIndicator">The platform-specific progress indicator. Optional.</param>
        public ProgressIndicator(IDevice device, string caption, object platformSpecificIndicator = null)
        {
            this.device = device;
            this.Caption = caption;
            this.PlatformSpecificIndicator = platformSpecificIndicator;

            // Notify the device that a progress indicator is now active:
            lock (allActiveProgressIndicators)
            {
                // Adding to the list and notifying the device happen under the same lock. This
                // keeps device calls in the same order as the list changes.
                allActiveProgressIndicators.Add(this);
                // Null as the first argument means no previous indicator is handed over.
                device.SetProgressBarActive(null, this);
            }
        }

        /// <summary>
        /// Destroy the progess indicator and notify the device.
        /// </summary>
        public void Dispose()
        {
            lock (allActiveProgressIndicators)
            {
                // The head of the list is read before removal, so the device is told which
                // indicator was shown, even when that is the one being disposed.
                var wasActive = allActiveProgressIndicators.First();
                allActiveProgressIndicators.Remove(this);

                // Notify the device that it does not have to display the progress indicator anymore.
                if (allActiveProgressIndicators.Count == 0)
                {
                    // Only when the last indicator goes is the device told to hide it.
                    device.SetProgressBarInactive(wasActive);
                }

                // Notify the device to display the next active progress indicator.
                else
                {
                    // Otherwise the display moves from the previous head to the oldest indicator
                    // still active.
                    device.SetProgressBarActive(wasActive, allActiveProgressIndicators.First());
                }
            }
        }
    }
}
