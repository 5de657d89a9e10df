/*
 * Shows the guests of one invoice, found by id in the carousel page's static invoice list, in a
 * list view. The constructor does all the work: it sets a localized label, then makes the header a
 * tap-to-go-back bar on Android or hides it on iOS.
 */
using System;
using System.Linq;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.Utils.CustomComponents;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestsPage : ContentPage
    {
        private readonly Guid swipedInvoiceId;
        public GuestsPage(Guid swipedInvoiceId)
        {
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(GuestsPage));
            this.swipedInvoiceId = swipedInvoiceId;
            // Must run before lblGuests, header and ListInvoiceGuests are used, because it creates
            // them.
            InitializeComponent();
            lblGuests.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.guests.label");
            header.BackgroundColor = Constants.GuestsPageHeader;
            if (Device.RuntimePlatform == Device.Android)
            {
                // Replaces the colour set just above, so Android never shows the guests header
                // colour.
                header.BackgroundColor = Constants.PrimaryColor;
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
				tapGestureRecognizer.Tapped += delegate(object s, System.EventArgs e)
                {
				    ViewModel.NavigationService.GoBack();
				};
                header.GestureRecognizers.Add(tapGestureRecognizer);
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                header.IsVisible = false;
            }

            // If the list is null, no invoice matches the id, or GetGuests returns null,
            // ItemsSource stays unset and the list is empty.
            if (MissionInvoicesCarouselPage.Invoices != null)
            {
                ExtendedInvoice invoice = MissionInvoicesCarouselPage.Invoices.FirstOrDefault(i => i.Id == swipedInvoiceId);
                if (invoice != null)
                {
                    var guests = invoice.GetGuests(true, false);
                    if (guests != null)
                    {
                        ListInvoiceGuests.ItemsSource = guests;
                    }
                }
            }
        }
    }
}
