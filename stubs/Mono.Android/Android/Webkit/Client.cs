// Stand-in for Mono.Android (not on this host): Android.Webkit's client callbacks and SSL errors.
namespace Android.Webkit
{
    public partial class WebViewClient : Java.Lang.Object
    {
        public WebViewClient()
        {
        }

        protected WebViewClient(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            handler.Cancel();
        }
    }

    public partial class SslErrorHandler : Java.Lang.Object
    {
        /// <summary>
        /// Empty here; Android's handler cancels the page load.
        /// </summary>
        public void Cancel()
        {
        }
    }
}

namespace Android.Net.Http
{
    public partial class SslError : Java.Lang.Object
    {
    }
}
