using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Web view whose platform client reads the session cookie of the pages it loads.
    /// </summary>
    public class CookieWebView : WebView
    {
    }
}
