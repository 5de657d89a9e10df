// Stand-in for Mono.Android (not on this host): Android.Content.ContentUris, building content URIs.
namespace Android.Content
{
    public static partial class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id)
        {
            return Android.Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
        }
    }
}
