/*
 * Records an analytics event carrying the redirect path, then makes a full-size CookieWebView
 * loading that path the page's entire content.
 */
using System.Collections.Generic;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExternalLoginWebViewPage : ContentPage
    {
        public ExternalLoginWebViewPage(string redirectPath)
        {
            ViewModel.Current.Device.AppCenterTrackEvent("ExternalLoginWebViewPage", new Dictionary<string, string> { { "redirectPath", redirectPath } });

            InitializeComponent();

            // Built after InitializeComponent, so assigning it to Content below replaces any
            // content the XAML set.
            Browser = new CookieWebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = redirectPath
            };

            Content = Browser;
        }
    }
}
