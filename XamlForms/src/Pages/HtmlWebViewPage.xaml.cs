/*
 * Displays a caller-supplied HTML string in a web view under a title label and sets up the header
 * differently per platform. The constructor reports an event, builds the XAML elements, lays out
 * the header, then fills in the content and title.
 */
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HtmlWebViewPage : ContentPage
    {
        public HtmlWebViewPage(string htmlSource, string pageTitle)
        {
            // Reports the page opening by its class name, with no extra data.
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(HtmlWebViewPage), null);
            InitializeComponent();
           
            // Runs after InitializeComponent because it uses the header element created there.
            PrepareLayout();

            WebView.Source = new HtmlWebViewSource {
                Html = htmlSource
            };
            lblHeader.Text = pageTitle;
        }

        private void PrepareLayout()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the header is collapsed to zero height.
                header.HeightRequest = 0;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                header.HeightRequest = Constants.AndroidHeaderHeight;
                var tapGestureRecognizer = new TapGestureRecognizer();
                // On Android, tapping the header navigates back.
                tapGestureRecognizer.Tapped += (s, e) => {
                    ViewModel.NavigationService.GoBack();
                };
                header.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }
    }
}
