/*
 * Sends a named AppCenter event at most once for each instance, guarded by a public flag.
 */
using NoteDeFraisPortable.Model;

using System.Collections.Generic;

namespace NoteDeFraisPortable.Mobile.Utils
{
    public class UniqueEventReporter
    {
        public bool isReported { get; set; } = false;
        public void AppCenterTrackUniqueEvent(string eventName, Dictionary<string, string> eventDetails = null)
        {
            if (!isReported)
            {
                ViewModel.Current?.Device?.AppCenterTrackEvent(eventName, eventDetails);
                // The flag is set even when no device was there to send the event, so later calls
                // send nothing.
                isReported = true;
            }
        }
    }
}
