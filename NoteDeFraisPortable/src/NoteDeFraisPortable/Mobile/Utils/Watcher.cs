/*
 * Times a block of work from construction to disposal and reports the elapsed time. On Dispose the
 * stopwatch stops and the time is formatted as minutes, seconds and milliseconds. If an
 * OnWatchEnded callback is set, it receives that text and ExtraData. Otherwise the time is added
 * to ExtraData under ElapsedTime and either sent as an App Center event or written to the trace
 * log.
 */
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace NoteDeFraisPortable.Mobile.Utils
{
    public class Watcher : IDisposable
    {
        private Stopwatch stopwatch;
        public bool ShouldReportEvent { get; set; }
        public string EventName { get; set; }

        public Dictionary<string, string> ExtraData { get; set; } = new Dictionary<string, string>();
        public Action<string, Dictionary<string, string>> OnWatchEnded { get; set; }

        public Watcher(string eventName, bool shouldReportEvent, Dictionary<string, string> extraData = null)
        {
            EventName = eventName;
            ShouldReportEvent = shouldReportEvent;
            if (extraData != null)
            {
                ExtraData = extraData;
            }
            StartWatching();
        }

        /// <summary>
        /// Here EventName stays null and ShouldReportEvent stays false, but the callback takes over
        /// reporting.
        /// </summary>
        public Watcher(Action<string, Dictionary<string, string>> onWatchEnded)
        {
            OnWatchEnded = onWatchEnded;
            StartWatching();
        }

        public Watcher()
        {
            StartWatching();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopWatching();
                // Clearing the stopwatch makes a second Dispose return early in StopWatching, so
                // the time is reported only once.
                this.stopwatch = null;
            }
        }

        private void StartWatching()
        {
            this.stopwatch = Stopwatch.StartNew();
        }

        private void StopWatching()
        {
            if (this.stopwatch == null){
                return;
            }
            
            this.stopwatch.Stop();
            // Minutes wrap at 60 because the format shows no hours, so 1 h 2 min 3.5 s gives
            // "02:03:500".
            string extraInformation = this.stopwatch.Elapsed.ToString(@"mm\:ss\:fff");

            if (this.OnWatchEnded != null)
            {
                this.OnWatchEnded(extraInformation, ExtraData);
            }
            else
            {
                this.EventName = EventName?.Trim();

                if (this.ExtraData == null)
                {
                    this.ExtraData = new Dictionary<string, string>();
                }

                // The indexer replaces any existing value, for example when a caller's dictionary
                // already holds ElapsedTime.
                this.ExtraData["ElapsedTime"] = extraInformation;
                // An event is sent only when reporting was requested and the trimmed name has
                // text; otherwise the time goes to the trace line.
                if (ViewModel.Current != null && ShouldReportEvent && !EventName.IsNullOrEmpty())
                {
                    ViewModel.Current.Device.AppCenterTrackEvent(EventName, ExtraData);
                }
                else
                {
                    Logger.Trace(EventName + " | ElapsedTime : " + extraInformation);
                }
            }
        }
    }
}
