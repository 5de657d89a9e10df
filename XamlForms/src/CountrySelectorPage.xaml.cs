/*
 * Builds a tabbed page for picking a country from a searchable list with flags. The constructor
 * schedules GetCountryAndPopulateList on the main thread. That method wraps each view-model
 * country in a CountryWithImage, attaches a flag, and adds one tab holding a search bar and the
 * list. Search text goes to FilterCurrenciesByCode, which replaces the list's items; tapping an
 * item stores it on the view model and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;
using Bratera.Foundations.Globalization;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountrySelectorPage : MyTabbedPage
    {
        /// <summary>
        /// listCountry holds the wrappers shown by the list view; filtering always reads from it.
        /// </summary>
        List<Country> countries;
        List<Country> listCountry;
        private ListView listViewCountry;

        public CountrySelectorPage()
        {
            ViewModel.Current.Device.AppCenterTrackEvent("CountrySelector");

            // Only on iOS, a secondary toolbar item lets the user leave without choosing.
            if (Device.OS == TargetPlatform.iOS)
            {
                var scanItem = new ToolbarItem() { Icon = "ic_cancel.png", Order = ToolbarItemOrder.Secondary };
                scanItem.Clicked += scanItem_Clicked;
                ToolbarItems.Add(scanItem);
            }

            // The list and its tab are built in a later main-thread pass, after the constructor
            // returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                GetCountryAndPopulateList();
            });

            this.BackgroundColor = Color.White;
        }

        private void scanItem_Clicked(object sender, EventArgs e)
        {
            ViewModel.NavigationService.GoBack();
        }

        private void GetTappedFormatAndGoBack(ItemTappedEventArgs e)
        {
            ViewModel.SelectedCountryFromXamlForms = (e.Item as Country);
            ViewModel.NavigationService.GoBack();
        }

        private void GetCountryAndPopulateList()
        {
            listCountry = new List<Country>();

            countries = ViewModel.Current.Countries;
            var manager = CountriesManager.Current["en"];
            // Every entry added is a CountryWithImage, which lets the casts below and in the
            // filter succeed.
            foreach (var c in countries)
            {
                listCountry.Add(new CountryWithImage(c.Name, c.Code));
            }

            foreach (var country in listCountry)
            {
                var image = new Xamarin.Forms.Image() { Aspect = Aspect.AspectFit };
                // The code is mapped through the manager's dictionary to name an embedded flag
                // resource; a country with an empty code keeps no image source.
                if (!string.IsNullOrEmpty(country.Code))
                {
                    image.Source = ImageSource.FromResource("XamlForms.Resources.Flags." + manager.AllCountriesAsDic[((CountryWithImage)country).Code] + ".png");
                }
                ((CountryWithImage)country).Flag = image.Source;
            }

            listViewCountry = new ListView
            {
                ItemsSource = listCountry,
                ItemTemplate = CommonSelectorStyle.GetCellWithImageTemplate(ref CommonSelectorStyle.darkGrayColor, ref CommonSelectorStyle.grayColor, "Name", "Code", "Flag")
            };
            listViewCountry.ItemTapped += (sender, e) =>
            {
                GetTappedFormatAndGoBack(e);
            };

            var countryContentPage = new ContentPage()
            {
                Title = ViewModel.Current.Localization.GetLocalizedString("countrySelector.title")
            };
            var searchBar = CommonView.GetSearchBar(ref CommonSelectorStyle.lightGraycolor, "countrySelector.hint.code", FilterCurrenciesByCode);
            countryContentPage.Content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = {
                    searchBar,
                    listViewCountry,
                }
            };
            this.Children.Add(countryContentPage);
        }

        public async Task FilterCurrenciesByCode(string searchStr)
        {
            // Empty or null input restores the full list.
            if (string.IsNullOrEmpty(searchStr))
            {
                listViewCountry.ItemsSource = listCountry;
                return;
            }

            var filteredList = new List<CountryWithImage>();
            foreach (CountryWithImage c in listCountry)
            {
                // Matching is a case-insensitive substring test on the name, so "fra" keeps
                // "France".
                if (c.Name.ToLowerInvariant().Contains(searchStr.ToLowerInvariant()))
                {
                    filteredList.Add(c);
                }
            }
            listViewCountry.ItemsSource = filteredList;
        }
    }
}
