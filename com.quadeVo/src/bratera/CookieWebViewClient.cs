/*
 * Watches a WebView's page loads and reads the cookies that Android's CookieManager holds for the
 * loaded URL. After each finished page, the raw cookie string is split into name/value pairs. When
 * a non-blank "session" value is among them, all stored cookies are cleared and that value is
 * handed to the view model to refresh the user and log in. Pages that raise an SSL error are
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using NoteDeFraisPortable.Model;

namespace com.quadevo.bratera
{
    internal class CookieWebViewClient : WebViewClient
    {
        private readonly XamlForms.CookieWebView cookieWebView;

        internal CookieWebViewClient(XamlForms.CookieWebView cookieWebView)
        {
            this.cookieWebView = cookieWebView;
        }

        /// <summary>
        /// Each finished page triggers a fresh cookie scan for the view's current URL.
        /// </summary>
        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            GetCookies(view);
        }

        public override void OnReceivedSslError(Android.Webkit.WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            // Cancel is called for every kind of SSL error, so the load never proceeds past one.
            handler.Cancel();
        }

        public void GetCookies(Android.Webkit.WebView view)
        {
            CookieManager.Instance.SetAcceptCookie(true);

            // GetCookie returns all cookies as one "name=value; name2=value2" string, or null when
            // none are stored; the null-conditional operators below carry a null through to an
            // empty result.
            var rawCookie = CookieManager.Instance.GetCookie(view.Url);

            // The host check ignores case, and the session test is a plain substring match on the
            // raw string, so any cookie whose name or value contains "session" also matches.
            if (view.Url.ToLowerInvariant().Contains("bratera.example") && rawCookie?.Contains("session") == true)
            {
                view.Destroy();
            }

            // Each cookie is split on its first '=' only, so a value that itself contains '='
            // is kept whole, for example "a=b=c" gives "b=c".
            char[] cookiesSeparator = { '=' };
            char[] cookiesSplitter = { ';' };

            // For "session=abc; lang=fr" this yields ["session","abc"] and [" lang","fr"]; the
            // leading space on a name is removed by Trim below.
            var cookiesDecompose = rawCookie?.Split(cookiesSplitter, StringSplitOptions.RemoveEmptyEntries)?.Select(s => s.Split(cookiesSeparator, 2, StringSplitOptions.RemoveEmptyEntries));
            var cookiesDictionnary = new Dictionary<string, string>();
            if (cookiesDecompose?.Any() == true)
            {
                foreach (var cookie in cookiesDecompose)
                {
                    // An entry with no '=' or with an empty value, such as "a=", splits into fewer
                    // than two parts once the empty value is dropped, so it is skipped.
                    if (cookie != null && cookie.Count() >= 2)
                    {
                        // The first entry with a name is kept; the most specific path comes first.
                        cookiesDictionnary.TryAdd(cookie[0].ToLowerInvariant().Trim(), cookie[1]);
                    }
                }

                if (cookiesDictionnary.ContainsKey("session") && cookiesDictionnary.TryGetValue("session", out string sessionId) && !string.IsNullOrWhiteSpace(sessionId))
                {
                    // Cookies are cleared before the login call, so the next scan does not find
                    // the same session again unless the site sets it anew.
                    CookieManager.Instance.RemoveAllCookie();
                    ViewModel.Current.RefreshUserAndLogin(sessionId);
                }
            }
        }
    }
}
