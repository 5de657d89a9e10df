// Stand-in for Mono.Android (not on this host): Android.Provider, the system's content providers.
// This host has no document or media provider, so no uri is theirs.
namespace Android.Provider
{
    public static partial class DocumentsContract
    {
        public static bool IsDocumentUri(Android.Content.Context context, Android.Net.Uri uri)
        {
            return false;
        }

        /// <summary>
        /// Every uri throws here, even one shaped as a document uri, from which Android's
        /// DocumentsContract would read the id.
        /// </summary>
        public static string GetDocumentId(Android.Net.Uri documentUri)
        {
            throw new Java.Lang.IllegalArgumentException("Invalid URI: " + documentUri);
        }
    }

    public static partial class MediaStore
    {
        public static partial class MediaColumns
        {
            public const string Data = "_data";
        }

        public static partial class Files
        {
            public static Android.Net.Uri GetContentUri(string volumeName)
            {
                return Android.Net.Uri.Parse("content://media/" + volumeName + "/file");
            }
        }

        public static partial class Images
        {
            public static partial class Media
            {
                public static Android.Net.Uri ExternalContentUri
                {
                    get { return Android.Net.Uri.Parse("content://media/external/images/media"); }
                }
            }
        }
    }

    public static partial class OpenableColumns
    {
        public const string DisplayName = "_display_name";
    }
}
