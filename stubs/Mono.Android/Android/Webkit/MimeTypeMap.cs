// Stand-in for Mono.Android (not on this host): Android.Webkit.MimeTypeMap, the device's table of
// file extensions and MIME types, here for the common document and picture types.
using System.Collections.Generic;

namespace Android.Webkit
{
    public partial class MimeTypeMap : Java.Lang.Object
    {
        static readonly Dictionary<string, string> types = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
        {
            { "pdf", "application/pdf" },
            { "jpg", "image/jpeg" },
            { "jpeg", "image/jpeg" },
            { "png", "image/png" },
            { "gif", "image/gif" },
            { "txt", "text/plain" },
            { "csv", "text/csv" },
            { "html", "text/html" },
            { "ics", "text/calendar" },
            { "zip", "application/zip" },
            { "xls", "application/vnd.ms-excel" },
            { "xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { "doc", "application/msword" },
            { "docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { "msg", "application/vnd.ms-outlook" },
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension)
        {
            // An extension outside this table gives null, even where Android's much larger table
            // would return a type.
            return extension != null && types.TryGetValue(extension, out var type) ? type : null;
        }
    }
}
