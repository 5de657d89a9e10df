// Stand-in for Plugin.HybridWebView's Android side (not served): the renderer's set-up call. There is
// no browser on this host, so there is nothing to set up.
namespace Plugin.HybridWebView.Droid
{
    public partial class HybridWebViewRenderer
    {
        public static void Initialize()
        {
        }
    }
}
