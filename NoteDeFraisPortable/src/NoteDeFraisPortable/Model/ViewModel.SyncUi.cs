using System;
using System.Collections.Generic;
using System.Linq;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// What the sync shows on the screens while and after it runs.
    /// </summary>
    public partial class ViewModel
    {
        private readonly Dictionary<string, DateTime> lastTrackedSyncEvents = new Dictionary<string, DateTime>();

        /// <summary>
        /// The items joined with the separator; an empty string for no items.
        /// </summary>
        public static string TryJoinString(string separator, IEnumerable<string> values)
        {
            return values == null ? string.Empty : string.Join(separator, values.Where(v => v != null));
        }

        /// <summary>
        /// Tracks the event at most once an hour for each event name.
        /// </summary>
        private void TrackSyncEventOnceByHour(string eventName, Dictionary<string, string> extraData)
        {
            lock (lastTrackedSyncEvents)
            {
                if (lastTrackedSyncEvents.TryGetValue(eventName, out var lastTracked) && DateTime.UtcNow - lastTracked < TimeSpan.FromHours(1))
                    return;
                lastTrackedSyncEvents[eventName] = DateTime.UtcNow;
            }
            Device.AppCenterTrackEvent(eventName, extraData);
        }

        /// <summary>
        /// A long sync makes the user wait: the loading dialog is shown.
        /// </summary>
        private void DisplaySyncIndicator(Action<Action> dispatch)
        {
            Execute(() => Device.ShowLoadingDialog(Localization.GetLocalizedString("sync.inProgress")), dispatch);
        }

        /// <summary>
        /// The sync is over: the loading dialog goes away.
        /// </summary>
        private void DisplayLastSync(Action<Action> dispatch)
        {
            Execute(() => Device.HideLoadingDialog(), dispatch);
        }

        /// <summary>
        /// The screens count again what is left to sync.
        /// </summary>
        private void RecountUnsyncedItems()
        {
            NotifyModelChanged();
        }

        /// <summary>
        /// The server says the user can no longer use this app.
        /// </summary>
        private void NotifyCanUseAppValueChanges()
        {
            Device.UpdateToNewAppIfNecessary(null, true);
        }

        /// <summary>
        /// The server rejected the session: the user is logged out and sent to the login page.
        /// </summary>
        private void received401()
        {
            Logout(true, false);
        }
    }
}
