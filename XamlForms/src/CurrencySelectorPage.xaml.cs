/*
 * Builds a three-tab currency picker that lists currencies by code, by country and by popularity.
 * The currency data is read once into static lists that every page instance shares. The popular
 * tab is built on the calling thread each time a page is created. The code and country tabs are
 * built on a background task and added on the main thread together with the popular tab. A
 * selection in any tab goes through GetTappedCurrencyAndGoBack, which stores the currency on the
 * view model and navigates back, while the two search tabs swap their list's ItemsSource through
 * the filter methods.
 */
using Bratera.Foundations.Globalization;
using NoteDeFraisPortable;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrencySelectorPage : MyTabbedPage
    {
        /// <summary>
        /// Becomes true on the first handled selection and is reset only by the constructor, so one
        /// page instance acts on at most one pick even if several ItemSelected events arrive.
        /// </summary>
        private bool selectedItem;
        private string language;
        /// <summary>
        /// Flag images cached by English country name, shared by all instances so each resource is
        /// loaded once per process.
        /// </summary>
        static Dictionary<string, ImageSource> flagResources = new Dictionary<string, ImageSource>();

        Xamarin.Forms.ListView listViewCodes, listViewByCountry;

        /// <summary>
        /// Static caches built on first use and reused by later pages; the code and country lists
        /// keep the language of the instance that first built them.
        /// </summary>
        static List<CurrencyFromJson> currenciesFromJson = null;
        static List<CurrencyObjectToDisplay> currenciesPerCode = null,
                                             currenciesPerCountry = null,
                                             listOfPopularCurrencies = null;

        public CurrencySelectorPage()
        {
            // Track CurrencySelector events
            ViewModel.Current.Device.AppCenterTrackEvent("CurrencySelector");

            // Used to prevent multiple click to be detected
            selectedItem = false;

            BackgroundColor = Color.White;
            // Uses the user's language when a user is present, otherwise the device culture's
            // two-letter code, lowercased in both cases.
            language = ViewModel.Current != null && ViewModel.Current.User != null ?
                ViewModel.Current.User.Language.ToLowerInvariant() :
                CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant();

            // The JSON currency list is loaded only once; later pages reuse it.
            if (currenciesFromJson == null)
            {
                currenciesFromJson = CountriesManager.GetCurrenciesNames();
            }

            // Unlike the other lists, this one is rebuilt on every construction so it reflects the
            // user's current popular currencies. A currency qualifies if it has a Popularity value
            // or its code is in the user's list, and the OrderBy sorts the Popularity strings, so
            // a user-only entry with an empty Popularity sorts before one with "1".
            listOfPopularCurrencies = currenciesFromJson.Where(c => c.Popularity != "" ||
                ViewModel.Current.PopularCurrenciesForUser.Contains(c.Code)).OrderBy(c => c.Popularity).Select(c => new CurrencyObjectToDisplay(language, c.Code, c.Name, GetFlag(c.Countries.First()))).ToList();
            ListView popularCurrencies = new ListView
            {
                ItemsSource = listOfPopularCurrencies,
                ItemTemplate = CommonSelectorStyle.GetCellWithImageTemplate(ref CommonSelectorStyle.darkGrayColor, ref CommonSelectorStyle.grayColor, "Code", "Name", "Flag"),
            };
            popularCurrencies.ItemSelected += (sender, e) => GetTappedCurrencyAndGoBack(e);

            ContentPage tabPopular = null;
            if (Device.RuntimePlatform == Device.iOS)
            {
                tabPopular = new ContentPage()
                {
                    Title = ViewModel.Current.Localization.GetLocalizedString("currencySelector.tab.popular"),
                    IconImageSource = new FileImageSource { File = "Pictures/popular.png" },
                };
            }
            else
            {
                tabPopular = new ContentPage() { Title = ViewModel.Current.Localization.GetLocalizedString("currencySelector.tab.popular") };
            }
            tabPopular.Content = popularCurrencies;

            // The country and code lists and their pages are built off the UI thread, so the page
            // first appears without those two tabs.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                if (currenciesPerCountry == null)
                {
                    currenciesPerCountry = currenciesFromJson.SelectMany(currency =>
                        { return currency.Countries.Select(country => { return new CurrencyObjectToDisplay(language, currency.Code, country, GetFlag(country)); }); }).OrderBy(c => c.Name).ToList();
                }
                // The field is assigned before GetListViewContentWithSearch wires a search bar to
                // FilterCurrenciesByCountry, which reads this field.
                listViewByCountry = new ListView { ItemsSource = currenciesPerCountry };
                // Only iOS gets a tab icon; other platforms pass null.
                ContentPage tabCountry = GetListViewContentWithSearch(listViewByCountry, ref CommonSelectorStyle.lightGraycolor, titleLocKey: "currencySelector.tab.country", searchHintLocKey: "currencySelector.hint.country", filterMethod: FilterCurrenciesByCountry, template: CommonSelectorStyle.GetCellWithImageTemplate(ref CommonSelectorStyle.darkGrayColor, ref CommonSelectorStyle.grayColor, "Name", "Code", "Flag"), Device.RuntimePlatform == Device.iOS ? new FileImageSource() { File = "Pictures/country.png" } : null);

                if (currenciesPerCode == null)
                {
                    currenciesPerCode = currenciesFromJson.Select(c => new CurrencyObjectToDisplay(language, c.Code, c.Name, GetFlag(c.Countries.First()))).ToList();
                }
                listViewCodes = new ListView { ItemsSource = currenciesPerCode };
                ContentPage tabCode = GetListViewContentWithSearch(listViewCodes, ref CommonSelectorStyle.lightGraycolor, titleLocKey: "currencySelector.tab.code", searchHintLocKey: "currencySelector.hint.code", filterMethod: FilterCurrenciesByCode, template: CommonSelectorStyle.GetCellWithImageTemplate(ref CommonSelectorStyle.darkGrayColor, ref CommonSelectorStyle.grayColor, "Code", "Name", "Flag"), Device.RuntimePlatform == Device.iOS ? new FileImageSource() { File = "Pictures/code.png" } : null);

                // Children must be changed on the main thread, and the order of these Add calls
                // sets the tab order: code, country, popular.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Children.Add(tabCode);
                    Children.Add(tabCountry);
                    Children.Add(tabPopular);
                });
            });
        }

        /// <summary>
        /// Returns the cached ImageSource for a country's localized-name map; the map must contain
        /// an "en" entry or the indexer throws.
        /// </summary>
        private static ImageSource GetFlag(Dictionary<string, string> localizedCountryNames)
        {
            // Flag files are named in English. Load the resource using its English country name.
            var englishCountryName = localizedCountryNames["en"];

            if (!flagResources.TryGetValue(englishCountryName, out var flag))
            {
                // The resource name is built from the English name, so a country's flag is found
                // only if a file with that exact name is embedded.
                flag = ImageSource.FromResource($"XamlForms.Resources.Flags.{localizedCountryNames["en"]}.png");
                flagResources[englishCountryName] = flag;
            }

            return flag;
        }

        /// <summary>
        /// Attaches the template and selection handler to the list, then stacks a search bar that
        /// calls filterMethod above the list in a new page titled from the localization key.
        /// </summary>
        private ContentPage GetListViewContentWithSearch(Xamarin.Forms.ListView listView, ref Color lightGraycolor, string titleLocKey, string searchHintLocKey, Func<string, Task> filterMethod, DataTemplate template, FileImageSource iconSource = null)
        {
            listView.ItemTemplate = template;
            listView.ItemSelected += (sender, e) => GetTappedCurrencyAndGoBack(e);

            // Add a search input by Code/Country
            var sbc = CommonView.GetSearchBar(ref lightGraycolor, placeHolderloCKey: searchHintLocKey, filterMethod);

            return new ContentPage()
            {
                Title = ViewModel.Current.Localization.GetLocalizedString(titleLocKey),
                IconImageSource = iconSource,
                Content =
                   new StackLayout
                   {
                       Orientation = StackOrientation.Vertical,
                       Children =
                       {
                            sbc,
                            listView
                       }
                   }
            };
        }

        private static DataTemplate GetTextTemplate(ref Color darkGrayColor, ref Color grayColor, string textProperty, string detailsProperty)
        {
            var res = new DataTemplate(typeof(TextCell));
            res.SetValue(TextCell.TextColorProperty, darkGrayColor);
            res.SetValue(TextCell.DetailColorProperty, grayColor);
            res.SetBinding(TextCell.TextProperty, textProperty);
            res.SetBinding(TextCell.DetailProperty, detailsProperty);
            return res;
        }

        private void GetTappedCurrencyAndGoBack(SelectedItemChangedEventArgs e)
        {
            // A null SelectedItem means the selection was cleared; the flag ignores any selection
            // after the first one.
            if (e.SelectedItem == null || selectedItem)
                return;

            selectedItem = true;
            var relatedCurrency = ((CurrencyObjectToDisplay)e.SelectedItem);
            // The chosen currency is handed to the caller through the view model before navigation
            // leaves the page.
            ViewModel.SelectedCurrencyFromXamlForms = new Currency(relatedCurrency.Name, relatedCurrency.Code);
            ViewModel.NavigationService.GoBack();
        }

        /// <summary>
        /// Contains no await, so it runs synchronously and returns a completed task; an empty query
        /// restores the full cached list.
        /// </summary>
        public async Task FilterCurrenciesByCode(string searchStr)
        {
            if (string.IsNullOrEmpty(searchStr))
            {
                listViewCodes.ItemsSource = currenciesPerCode;
                return;
            }
            var filteredlist = new List<CurrencyObjectToDisplay>();
            foreach (var d in currenciesPerCode)
            {
                // Matching is a case-insensitive substring test on the code: "eu" matches "EUR"
                // because both sides are lowercased with invariant rules.
                if (d.Code.ToLowerInvariant().Contains(searchStr.ToLowerInvariant()))
                {
                    filteredlist.Add(d);
                }
            }
            listViewCodes.ItemsSource = filteredlist;
        }

        /// <summary>
        /// Same pattern as FilterCurrenciesByCode, but it matches against each entry's Name in the
        /// per-country list.
        /// </summary>
        public async Task FilterCurrenciesByCountry(string searchStr)
        {
            if (string.IsNullOrEmpty(searchStr))
            {
                listViewByCountry.ItemsSource = currenciesPerCountry;
                return;
            }
            var filteredlist = new List<CurrencyObjectToDisplay>();
            foreach (var d in currenciesPerCountry)
            {
                // A query such as "fran" keeps every entry whose Name contains that text in any
                // case.
                if (d.Name.ToLowerInvariant().Contains(searchStr.ToLowerInvariant()))
                {
                    filteredlist.Add(d);
                }
            }
            // Assigns a new filtered list each time; the cached per-country list itself is never
            // changed.
            listViewByCountry.ItemsSource = filteredlist;
        }
    }
}
