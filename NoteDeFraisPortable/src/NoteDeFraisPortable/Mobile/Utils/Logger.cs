using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Xamarin.Essentials;
using NoteDeFraisPortable.Device;

namespace NoteDeFraisPortable.Mobile.Utils
{
    /// <summary>
    /// Util class to make logs and logState
    /// </summary>
    public static class Logger
    {
		/// <summary>
		/// StringBuilder cap is set to maxLinesCount in order to not exceed the 1Mb plist size limit of UITest
		/// In case the 1Mb limit is reached, all logs are lost
		/// </summary>
		private static readonly int maxLinesCount = 10000;
        /// <summary>
        /// Once the buffer holds maxLinesCount lines, only the newest historyLinesCount lines
        /// survive a truncation, so the log stays between 2000 and 10000 lines.
        /// </summary>
        private static readonly int historyLinesCount = 2000;
        private static int appendedLinesCount = 0;
        private static StringBuilder log;
        private static string MobileInstallId;
        private static int deletableCharsCount;

        public static void Trace(string message, Dictionary<string, string> details = null, bool shouldDebugWriteline = true, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "", bool showToast = false, string toastTitle = null, bool withOutSentry = false)
        {
            if (String.IsNullOrEmpty(message)) return;
            if (showToast) ViewModel.Current?.Device?.QueueToast(message, toastTitle ?? string.Empty, ToastState.Info);

            var newLog = GetFormattedLog(memberName, message);
            if(shouldDebugWriteline)
			{
                System.Diagnostics.Debug.WriteLine(newLog);
            }

            // The null check and creation are not locked, so two first calls at the same time can
            // each create a builder and one of the two lines can be lost.
            if (log == null) log = new StringBuilder();
            log.AppendNewLine(newLog);

			// Each detail pair becomes its own timestamped line keyed by the pair's key instead of
			// the caller's member name.
			if (!details.IsNullOrEmpty())
			{
				foreach (var pair in details)
				{
                    if (shouldDebugWriteline)
                    {
                        System.Diagnostics.Debug.WriteLine(GetFormattedLog(pair.Key, pair.Value));
                    }
					log.AppendNewLine(GetFormattedLog(pair.Key, pair.Value));
				}
			}
        }

        public static void LogEntity(Object entity, string extraMessage = "")
        {
            // Property dumps are skipped entirely in the unit-test context.
            if (ViewModel.IsUtContext()) return;
            try
            {
                // A null entity throws NullReferenceException here, which the catch below does not
                // handle.
                Type type = entity.GetType();
                Trace("Logging " + type.Name + " ------------------" + extraMessage, null, true, nameof(LogEntity));
                PropertyInfo[] props = type.GetProperties();
                foreach (PropertyInfo prop in props)
                {
                    Object propValue = prop.GetValue(entity, null);
                    String value = propValue != null ? propValue.ToString() : "null";
                    Logger.Trace(prop.Name + ":" + value, null, true, nameof(LogEntity));
                }
                Trace("Done Logging " + type.Name + " ------------------", null, true, nameof(LogEntity));
            }
            catch (System.Reflection.TargetInvocationException)
            {
                Trace("Logging Interrupted with exeption ------------------", null, true, nameof(LogEntity));
            }
        }

        public static void TraceException(Exception exception, Dictionary<string, string> details = null, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
        {
            if(exception == null) return;

            Trace(exception.GetType().Name, null, true,memberName);
            Trace(exception.Message, null, true, memberName);
            // Details are attached only to the stack-trace line, so they appear after the
            // exception type and message.
            Trace(exception.StackTrace, details, true, memberName);
        }

        private static string GetFormattedLog(string key, string value)
        {
            // UtcNow is read twice, so the seconds and milliseconds can come from different
            // instants; milliseconds are not zero-padded, e.g. "2024-01-01T10:00:00.7".
            return DateTime.UtcNow.ToString("s") + "." + DateTime.UtcNow.Millisecond + " | " + (key ?? "Null") + " | " + (value ?? "Null");
        }

        public static byte[] GetLogsAsBytes()
        {
            // An empty or whitespace-only log is replaced by a fixed message, so the returned
            // bytes are never empty.
            var logs = GetLogs();
            if (!String.IsNullOrWhiteSpace(logs))
            { 
                return Encoding.UTF8.GetBytes(logs);
            }
            return Encoding.UTF8.GetBytes("No Captured Logs in this session");
        }

		/// <summary>
		/// Gets the logs.
		/// </summary>
		/// <returns>The logs.</returns>
		public static string GetLogs()
		{
            if (log != null)
            {
                lock (log)
                {
                    // The second check reads the field, not the locked instance, so a ClearLogs
                    // that ran first makes this return null.
                    if (log != null)
                    {
                        return log.ToString();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the Mobile Install Id
        /// Mobile Install Id was formerly known as device Id
        /// </summary>
        /// <returns>The mobile install idadded to the logs.</returns>
        public static string GetMobileInstallId()
        {
            return MobileInstallId;
        }

        /// <summary>
        /// Sets the device identifier added to the logs.
        /// Mobile Install Id was formerly known as device Id
        /// </summary>
        /// <param name="mobileInstallId">Logging device's Mobile Install Id .</param>
        public static void SetMobileInstallId(string mobileInstallId)
        {
            if (!string.IsNullOrWhiteSpace(mobileInstallId))
            {
                // Blank ids are ignored, so a previously set id is kept rather than cleared.
                Interlocked.Exchange(ref MobileInstallId, mobileInstallId);
            }
        }

        /// <summary>
        /// Appends the new line and removes prelevant logs when too long, securing the log content
        /// </summary>
        /// <param name="stringBuilder">String builder.</param>
        /// <param name="stringToAppend">String to append.</param>
        private static void AppendNewLine(this StringBuilder stringBuilder, string stringToAppend)
        {
            lock (stringBuilder)
            {
                // At 8000 appended lines the current length is recorded; at 10000 exactly those
                // first 8000 lines are cut, leaving the last 2000 plus the line being appended.
                if (appendedLinesCount == maxLinesCount - historyLinesCount)
                {
                    deletableCharsCount = stringBuilder.Length;
                }
                else if (appendedLinesCount == maxLinesCount)
                {
                    // deletableCharsCount is still valid here because lines are only ever appended
                    // after it was recorded, so the prefix it measures is unchanged.
                    stringBuilder.Remove(0, deletableCharsCount);
                    // Resetting to historyLinesCount means the next mark is taken after 6000 more
                    // lines, keeping the same 8000/10000 cycle.
                    appendedLinesCount = historyLinesCount;
                    deletableCharsCount = 0;
                    // The marker line is inserted after the count reset and is not counted, so it
                    // is part of the prefix removed on the next truncation.
                    stringBuilder.Insert(0, "################# TRUNCATED LOG #################" + Environment.NewLine);
                }
                stringBuilder.AppendLine(stringToAppend);
                appendedLinesCount++;
            }
        }

        /// <summary>
        /// Logs mobile sync event to AppCenter
        /// </summary>
        /// <param name="eventName">Name of the event</param>
        /// <param name="isFirstSync">If this is the first synchro since installation</param>
        /// <param name="syncLoggableObject">object that represents the payload of the sync, either JSON sync or GET sync</param>
        /// <param name="syncToken">sync token of the sync</param>
        /// <param name="syncCorrelationId">Sync identifier to correlate different sync logs</param>
        /// <param name="elapsedTimeStr">Time it took to perform sync</param>
        /// <param name="extraData">Extra key-values if needed</param>
        public static void LogSyncEvent(string eventName, bool isFirstSync, IMobileLoggable syncLoggableObject, string syncToken = null, Guid? syncCorrelationId = null, string elapsedTimeStr = null, Dictionary<string, string> extraData = null)
        {
            var mobileApp = ViewModel.Current;
            var device = mobileApp?.Device;
            // Nothing is sent when there is no current view model or device.
            if (device == null)
            {
                return;
            }

            var eventLogs = new Dictionary<string, string>();

            if (syncLoggableObject != null)
            {
                var chunkedLogs = syncLoggableObject.GetChunkedLogs().ToList();
                for (int i = 0; i < chunkedLogs.Count; i++)
                {
                    // Keys are indexed per chunk, e.g. three chunks give "Type[0]" to "Type[2]",
                    // each chunk being a separate event property.
                    eventLogs.Add($"{syncLoggableObject.GetType().Name}[{i}]", chunkedLogs[i]);
                }
            }

            eventLogs.Add("SyncType", isFirstSync ? "Full" : "Partial");

            if (syncCorrelationId.HasValue)
            {
                eventLogs.Add("SyncCorrelationId", syncCorrelationId.ToString());
            }

            if (!syncToken.IsNullOrEmpty())
            {
                eventLogs.Add("SyncToken", syncToken);
            }

            if (!elapsedTimeStr.IsNullOrEmpty())
            {
                eventLogs.Add("ElapsedTime", elapsedTimeStr);
            }

            if (!extraData.IsNullOrEmpty())
            {
                // AddRange goes into a Dictionary, so an extra key matching one already added such
                // as "SyncType" would collide with it.
                eventLogs.AddRange(extraData);
            }

            device.AppCenterTrackEvent(eventName, eventLogs);
        }

		public static string GetLoggableCount<T>(
            this IEnumerable<T> source, 
            string typeName = null)
		{
			// A null source counts as "0"; the count enumerates the whole sequence and is
			// formatted with the invariant culture.
			return (typeName ?? typeof(T).Name) + ":" + (source == null ? "0" : source.Count().ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public static void ClearLogs()
		{
			if (log != null)
			{
				lock (log)
				{
                    // Setting the field to null makes the next Trace create a fresh builder; the
                    // old instance stays locked only for the duration of this block.
                    log = null;
					appendedLinesCount = 0;
					deletableCharsCount = 0;
                }
            }
        }
    }
}
