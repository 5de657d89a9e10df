// Stand-in for Mono.Android (not on this host): Android.Webkit. No page is loaded on this host.
using Android.Content;
using Android.Util;

namespace Android.Webkit
{
    public partial class WebView : Android.Widget.AbsoluteLayout
    {
        public WebView(Context context)
            : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public string Url { get; private set; }

        public WebSettings Settings { get; } = new WebSettings();

        public void SetWebViewClient(WebViewClient client)
        {
        }

        public void Destroy()
        {
        }
    }

    public partial class WebSettings : Java.Lang.Object
    {
        public bool DomStorageEnabled { get; set; }
    }

    /// <summary>The browser's cookies; no page sets any on this host.</summary>
    public partial class CookieManager : Java.Lang.Object
    {
        static readonly CookieManager instance = new CookieManager();

        public static CookieManager Instance
        {
            get { return instance; }
        }

        public void SetAcceptCookie(bool accept)
        {
        }

        public string GetCookie(string url)
        {
            return null;
        }

        public void RemoveAllCookie()
        {
        }
    }
}
