/*
 * Android renderer for the Forms CookieWebView: whenever a new element is attached, it gives the
 * native WebView a CookieWebViewClient bound to that element and turns on DOM storage, so every
 * loaded page passes through the cookie scan.
 */
using System.Collections.Immutable;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using NoteDeFraisPortable.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XamlForms;
using Application = Android.App.Application;

namespace com.quadevo.bratera
{
    public class CookieWebViewRenderer : WebViewRenderer
    {
        public CookieWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            // NewElement is null when the renderer is detached, so setup runs only on attach.
            if (e.NewElement != null)
            {
                Control.SetWebViewClient(new CookieWebViewClient(CookieWebView));
                Control.Settings.DomStorageEnabled = true;
            }
        }

        /// <summary>
        /// Null when the attached element is a plain WebView rather than a CookieWebView.
        /// </summary>
        public CookieWebView CookieWebView => Element as CookieWebView;
    }
}
