/*
 * Page listing bookings, with a back button. Each time it appears it asks the view model for the
 * booking list. The request is filtered by the mission order given at construction and asks for
 * mission order names. The result is bound to the list view.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Bratera.Service.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingsListPage : ContentPage
    {
        /// <summary>
        /// Read on every load to build the filter.
        /// </summary>
        readonly Guid? missionOrderId;

        /// <summary>
        /// Lists the bookings of the mission order (all the user's bookings without one), read from the server
        /// each time the page shows.
        /// </summary>
        public BookingsListPage(Guid? missionOrderId)
        {
            InitializeComponent();
            this.missionOrderId = missionOrderId;

            lblTitle.Text = ViewModel.Current.Localization.GetLocalizedString("missionOrder.bookings");

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => ViewModel.NavigationService.GoBack();
            returnBackButton.GestureRecognizers.Add(tapGestureRecognizer);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so coming back to the page refetches the list from the
            // server.
            await LoadBookings();
        }

        public async Task LoadBookings()
        {
            // The loading dialog closes when the using block ends, even if the request throws.
            using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
            {
                var bookings = await ViewModel.Current.GetBookingsList(new BookingFilters(missionOrderId: missionOrderId, bringMissionOrderNames: true));
                // A null response sets ItemsSource to null, which empties the list.
                listOfBookings.ItemsSource = bookings?.List;
            }
        }
    }
}
