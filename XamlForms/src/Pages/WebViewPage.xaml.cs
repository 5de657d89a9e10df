using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Service.Client;
using Plugin.HybridWebView.Shared.Delegates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile;
using NoteDeFraisPortable.Mobile.Utils;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        private Action _onSessionEnded;

        private List<string> _allowedUrls = new List<string>();
        /// <summary>
        /// Order matters here: InitializeComponent must run before PrepareLayout and the WebView
        /// setup, because header, WebView and lblHeader are the XAML elements it creates.
        /// </summary>
        public WebViewPage(string targetUrl, Action onSessionEnded, string pageTitle)
        {
            InitializeComponent();

            PrepareLayout();

            // The web view opens the redirection link built from the user's token and the target
            // URL, so both URLs are added to the allowed list.
            var redirectionLink = BrateraClient.GetWebRedirectionLink(ViewModel.Current.User.UserToken, targetUrl);
            _allowedUrls.Add(targetUrl);
            _allowedUrls.Add(redirectionLink);
            // The view stays hidden until WebView_OnContentLoaded confirms the current URL is
            // allowed, so content from a rejected URL is never shown.
            WebView.IsVisible = false;
            WebView.Source = redirectionLink;
            WebView.OnNavigationCompleted += WebView_OnNavigationCompleted;
            WebView.OnNavigationError += WebView_OnNavigationError;
            WebView.OnNavigationStarted += WebView_OnNavigationStarted;
            WebView.OnContentLoaded += WebView_OnContentLoaded;

            lblHeader.Text = pageTitle;

            _onSessionEnded = onSessionEnded;
        }

        private void WebView_OnContentLoaded(object sender, EventArgs e)
        {
            Logger.Trace("WebView_OnContentLoaded : " + TracedUrl(WebView.CurrentUrl), null, true, nameof(WebView_OnContentLoaded));
            bool leftPage = LeaveIfURLNotAllowed(WebView.CurrentUrl);
            if (!leftPage)
            {
                WebView.IsVisible = true;
            }
        }

        void PrepareLayout()
        {
            // On iOS the header collapses to zero height. On Android it gets a fixed height, and
            // tapping it navigates back.
            if (Device.RuntimePlatform == "iOS")
            {
                header.HeightRequest = 0;
            }
            else if (Device.RuntimePlatform == "Android")
            {
                header.HeightRequest = Constants.AndroidHeaderHeight;
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += (s, e) => { ViewModel.NavigationService.GoBack(); };
                header.GestureRecognizers.Add(tapGesture);
            }
        }

        private void WebView_OnNavigationStarted(object sender, DecisionHandlerDelegate e)
        {
            Logger.Trace("WebView_OnNavigationStarted : " + TracedUrl(e.Uri), null, true, nameof(WebView_OnNavigationStarted));
            // The returned flag is ignored here, since nothing else happens on this event.
            LeaveIfURLNotAllowed(e.Uri);
        }


        /// <summary>
        /// Returns false if the URL falls under any allowed URL. Otherwise it navigates back,
        /// invokes the session-ended callback, detaches all four handlers and disposes the web
        /// view, then returns true. Detaching before disposing stops later events on this view from
        /// running these checks again.
        /// </summary>
        private bool LeaveIfURLNotAllowed(string url)
        {
            if (_allowedUrls.Any(allowedUrl => IsUnderAllowedUrl(url, allowedUrl)))
                return false;

            ViewModel.NavigationService.GoBack();
            _onSessionEnded?.Invoke();
            WebView.OnNavigationCompleted -= WebView_OnNavigationCompleted;
            WebView.OnNavigationError -= WebView_OnNavigationError;
            WebView.OnNavigationStarted -= WebView_OnNavigationStarted;
            WebView.OnContentLoaded -= WebView_OnContentLoaded;
            WebView.Dispose();
            
            return true;
        }

        /// <summary>
        /// The scheme and host of a URL, as traced: its path and query, which may carry the token,
        /// stay out of the logs.
        /// </summary>
        private static string TracedUrl(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.GetLeftPart(UriPartial.Authority) : string.Empty;

        private static bool IsUnderAllowedUrl(string url, string allowedUrl)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)
                || !Uri.TryCreate(allowedUrl, UriKind.Absolute, out var allowed))
                return false;

            return string.Equals(uri.Scheme, allowed.Scheme, StringComparison.OrdinalIgnoreCase)
                && string.Equals(uri.Host, allowed.Host, StringComparison.OrdinalIgnoreCase)
                && uri.Port == allowed.Port
                && uri.AbsoluteUri.StartsWith(allowed.AbsoluteUri, StringComparison.Ordinal);
        }

        /// <summary>
        /// Only the error code is traced. If the current URL is still allowed, the page stays open
        /// after the error.
        /// </summary>
        private void WebView_OnNavigationError(object sender, int e)
        {
            Logger.Trace("WebView_OnNavigationError : " + e, null, true, nameof(WebView_OnNavigationError));
            LeaveIfURLNotAllowed(WebView.CurrentUrl);
        }

        private void WebView_OnNavigationCompleted(object sender, string e)
        {
            Logger.Trace("WebView_OnNavigationCompleted : " + TracedUrl(e), null, true, nameof(WebView_OnNavigationCompleted));
            
            // The completed URL is checked as well as the started one, so a URL reached without
            // passing the start check is still rejected.
            LeaveIfURLNotAllowed(e);
        }
    }
}
