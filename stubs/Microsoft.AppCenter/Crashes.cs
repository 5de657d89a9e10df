// Stand-in for Microsoft.AppCenter.Crashes (not served here): errors go nowhere and no earlier
// session ever crashed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static Func<ErrorReport, IEnumerable<ErrorAttachmentLog>> GetErrorAttachments { get; set; }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
        }

        public static Task<bool> HasCrashedInLastSessionAsync() => Task.FromResult(false);

        public static Task<bool> HasReceivedMemoryWarningInLastSessionAsync() => Task.FromResult(false);

        /// <summary>
        /// Null: there is no crash report.
        /// </summary>
        public static Task<ErrorReport> GetLastSessionCrashReportAsync() => Task.FromResult<ErrorReport>(null);
    }

    public class ErrorReport
    {
        public string Id { get; set; }

        public string StackTrace { get; set; }
    }

    /// <summary>
    /// A file sent along with an error report; kept in memory only.
    /// </summary>
    public class ErrorAttachmentLog
    {
        public byte[] Data { get; private set; }

        public string FileName { get; private set; }

        public string ContentType { get; private set; }

        public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string filename, string contentType)
        {
            return new ErrorAttachmentLog { Data = data, FileName = filename, ContentType = contentType };
        }
    }
}
