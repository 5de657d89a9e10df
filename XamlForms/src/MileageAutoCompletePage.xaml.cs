/*
 * Implements an address autocomplete page. The constructor prefills a search bar with the address
 * being edited and passes FilterAddresses to it as its filter callback. That callback clears the
 * result list and, once the text has at least three characters, asks the view model for map data.
 * Successful results fill ListAutoComplete, and picking one stores it on the view model and
 * navigates back. A null response or a missing internet connection instead records the typed text
 * as an offline address and may show a yes/no prompt.
 */
using System;
using System.Collections.Generic;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Linq;
using Bratera.Service;
using Bratera.Service.Common;
using Bratera.Foundations.DotNetExtensions;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MileageAutoCompletePage : ContentPage
    {
        private string addressFrom;
        private GoogleMapsData addressToAutoComplete;
        private VehicleType vehicleType;
        private Boolean isForPerdiem;
        private Boolean isForODMDeparture;
        /// <summary>
        /// Set by the "yes" answer of the offline prompt and cleared in OnAppearing; while it is
        /// set, no offline prompt is shown.
        /// </summary>
        private Boolean isPositiveButtonClicked;
        /// <summary>
        /// Cleared when the offline prompt is shown and set again only by its "no" callback, so
        /// only one prompt is shown at a time.
        /// </summary>
        bool canDisplayAlert;
        //Autocompleted search bar component:
        MySearchBar searchBarMileage;
        public MileageAutoCompletePage(GoogleMapsData addressToComplete, String sourceLocation, VehicleType vehicleType, Boolean isForPerdiem, bool isForODMDeparture)
        {
            ViewModel.Current.Device.AppCenterTrackEvent("MileageAutoCompletePage");
            BackgroundColor = Color.White;
            this.InitializeComponent();
            canDisplayAlert = true;
            if (Device.RuntimePlatform == Device.Android)
            {
                header.BackgroundColor = Constants.PrimaryColor;
                rowTopBar.Height = Constants.AndroidHeaderHeight;
            }
            // On iOS the top bar row is collapsed to zero height.
            if (Device.RuntimePlatform == Device.iOS)
            {
                rowTopBar.Height = 0;
            }
            addressFrom = sourceLocation;
            addressToAutoComplete = addressToComplete;
            this.vehicleType = vehicleType;
            this.isForPerdiem = isForPerdiem;
            // The bar is added to the layout only when GetSearchBar returns one; otherwise
            // OnAppearing skips focusing it.
            searchBarMileage = CommonView.GetSearchBar(ref CommonSelectorStyle.lightGraycolor, "mileage.form.search", FilterAddresses);
            if (searchBarMileage != null)
            {
                // Per diem pages show FullAddress and others show NameWithFullAddress, the same
                // choice SearchPlaces uses to detect unchanged prefilled text.
                searchBarMileage.Text = isForPerdiem ? addressToAutoComplete?.FullAddress : addressToAutoComplete?.NameWithFullAddress;
                
                searchBarContainer.Children.Add(searchBarMileage);
            }
            this.isForODMDeparture = isForODMDeparture;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            //Execute flag initialization
            isPositiveButtonClicked = false;
            //Set the focus
            if (searchBarMileage != null)
            {
                searchBarMileage.Focus();
            }
        }

        public async Task FilterAddresses(string addressToSearch)
        {
            //filter loaded address from service
            await PopulateAutoCompleteList(addressToSearch, addressFrom);
        }

        /// <summary>
        /// Stores the selection as the departure address or the general selected address; a
        /// selected item that is not GoogleMapsData is stored as null.
        /// </summary>
        void GetSelectedAddress(object sender, System.EventArgs e)
        {
            if (isForODMDeparture == true)
            {
                ViewModel.SelectedDepartureAddress = ListAutoComplete.SelectedItem as GoogleMapsData;
            }
            else
            {
                ViewModel.SelectedAddress = ListAutoComplete.SelectedItem as GoogleMapsData;
            }
            ViewModel.NavigationService.GoBack();
        }

        private async Task PopulateAutoCompleteList(String nameFilter = null, String sourceLocation = null)
        {
            // Clearing first means a short query or a failed lookup leaves an empty list rather
            // than stale results.
            ListAutoComplete.ItemsSource = null;
            await SearchPlaces(nameFilter, sourceLocation);
        }

        public async Task SearchPlaces(String nameFilter, String sourceLocation)
        {
            // Null text or fewer than three characters triggers no lookup.
            if (nameFilter?.Length >= 3)
            {
                // If the text still equals the prefilled label, compared case-insensitively, the
                // lookup uses that entry's Address instead. For example, an unchanged "Office, 1
                // Main St" label queries Address rather than the label text.
                nameFilter = addressToAutoComplete != null && string.Equals(isForPerdiem ? addressToAutoComplete.FullAddress : addressToAutoComplete.NameWithFullAddress, nameFilter, StringComparison.OrdinalIgnoreCase) ? addressToAutoComplete.Address : nameFilter;

                GoogleMapsDataResponse googleMapsResponse = await ViewModel.Current.RetrieveDataFromGoogleMaps(nameFilter, sourceLocation, vehicleType, isForPerdiem);

                // Other non-success result codes, or a null data list, fall through silently and
                // leave the list empty without a prompt.
                if (googleMapsResponse != null && googleMapsResponse.ResultCode != ResultCodeEnum.ErrorConnectionInternet)
                {
                    List<GoogleMapsData> autoCompleteAddress = googleMapsResponse.GoogleMapsData;
                    if (autoCompleteAddress != null && googleMapsResponse.ResultCode == ResultCodeEnum.Success)
                    {
                        ViewModel.IsConnectionAvailable = true;
                        this.ListAutoComplete.ItemsSource = autoCompleteAddress;
                    }
                }
                else
                {
                    //On met à jour le flag
#pragma warning disable CS0618 // Le type ou le membre est obsolète
                    ViewModel.IsConnectionAvailable = false;
#pragma warning restore CS0618 // Le type ou le membre est obsolète
                    // The raw filter text is kept so an address can still be used without a
                    // connection.
                    ViewModel.AddressOffline = nameFilter;
                    if (!isPositiveButtonClicked && canDisplayAlert)
                    {
                        canDisplayAlert = false;
                        // The "yes" callback only silences further prompts and keeps the page
                        // open; "no" re-enables prompts and leaves the page.
                        ViewModel.Current.Device.ShowChoiceMessage(ViewModel.Current.Localization.GetLocalizedString("exception.mileage.errorTitle"), ViewModel.Current.Localization.GetLocalizedString("mileage.form.autoComplete.warning"), ViewModel.Current.Localization.GetLocalizedString("choice.yes"), ViewModel.Current.Localization.GetLocalizedString("choice.no"), null, this,
                                                () =>
                                                {
                                                    isPositiveButtonClicked = true;
                                                }, () =>
                                                {
                                                    canDisplayAlert = true;
                                                    ViewModel.NavigationService.GoBack();
                                                });
                    }
                }
            }
        }
    }
}
