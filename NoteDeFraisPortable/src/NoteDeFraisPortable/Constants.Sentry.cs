using System.Collections.Generic;

namespace NoteDeFraisPortable
{
    public static partial class Constants
    {
        /// <summary>
        /// The operations of a sync traced in Sentry: the transaction and its spans.
        /// </summary>
        public enum SentryOperationIds
        {
            SyncTransaction,
            LoadDataBaseSpan,
            SendSyncCallSpan,
            ProcessSyncResultSpan
        }

        /// <summary>
        /// Sentry operation name and description of each operation; the description of ProcessSyncResultSpan
        /// is followed by the size of the result in bytes.
        /// </summary>
        public static readonly Dictionary<SentryOperationIds, (string opName, string desc)> SentryOperationsDict = new Dictionary<SentryOperationIds, (string opName, string desc)>
        {
            { SentryOperationIds.SyncTransaction, ("sync", "Sync with the server") },
            { SentryOperationIds.LoadDataBaseSpan, ("db.load", "Load the local changes to send") },
            { SentryOperationIds.SendSyncCallSpan, ("http.client", "Send the sync call") },
            { SentryOperationIds.ProcessSyncResultSpan, ("sync.process", "Process the sync result, bytes: ") }
        };
    }
}
