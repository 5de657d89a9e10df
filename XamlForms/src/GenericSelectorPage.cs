/*
 * Shows a searchable list of selectable items (projects, custom field values, payment instruments,
 * or items handed in by an item selector view model) and reports the tapped item back to the
 * caller. Each constructor logs an event and builds the view. It then fills fullListOfItems either
 * from the given view model or by fetching filtered projects on a background thread. InitItemsList
 * binds at most the first 50 of those as partialListOfItems, and FilterItems narrows them from the
 * search bar text. A tap stores the choice in ViewModel or calls the view model's callback.
 * loadingDialog is shared by the loading paths, so each new load first closes any dialog still
 * showing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using Bratera.Service.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.Models;

namespace XamlForms
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GenericSelectorPage : ContentPage
	{
		/// <summary>
		/// Set only by the view-model constructor and null in the project constructors. Code that
		/// reads it relies on isProjectContext being false or on the tapped item's type.
		/// </summary>
		private readonly Selector.ItemSelectorViewModel itemSelectorViewModelInstance;
		/// <summary>
		/// Only the view-model constructor sets this to false. InitComponent reads it to choose the
		/// header title.
		/// </summary>
		private readonly bool isProjectContext = true;
		/// <summary>
		/// Source list for filtering and for resolving tapped items. partialListOfItems is what the
		/// list view is bound to and never holds more than 50 entries.
		/// </summary>
		private List<IWithId> fullListOfItems;
		private List<IWithId> partialListOfItems;
		private IProgressDialog loadingDialog;
		/// <summary>
		/// Set only by the category and mileage constructors, so FilterItems can repeat the same
		/// fetch when the list is still empty.
		/// </summary>
		private Action populateList;
		private SearchBar searchBarProjets;

		public GenericSelectorPage(DateTime? virtualCardExpirationDate)
        {
            ViewModel.Current.Device.AppCenterTrackEvent("GenericSelectorPage", new Dictionary<string, string>
                {
                    { "virtualCardExpirationDate", virtualCardExpirationDate.HasValue ? virtualCardExpirationDate.Value.ToLocalizedShortDateString("d") : "Null" }
                });

			InitializeComponent();

			InitComponent();

            // Not awaited, so the constructor returns before the list is filled.
            _ = Device.InvokeOnMainThreadAsync(() => GetProjectsAndPopulateList(virtualCardExpirationDate));
        }

        public GenericSelectorPage(Selector.ItemSelectorViewModel itemSelectorViewModelInstance)
        {
            // Falls back to the company model's type name when Items is null or empty.
            ViewModel.Current.Device.AppCenterTrackEvent("GenericSelectorPage", new Dictionary<string, string>
                {
                    { "ElementType", (itemSelectorViewModelInstance.Items.IsNullOrEmpty() ? typeof(CompanyAutoCompleteUIModel).ToString() : itemSelectorViewModelInstance.Items[0]?.GetType()?.ToString()) }
                });

            // Must be set before InitComponent, which uses it to read PageTitle instead of the
            // project label.
            isProjectContext = false;
            this.itemSelectorViewModelInstance = itemSelectorViewModelInstance;
            InitializeComponent();

            InitComponent();

            fullListOfItems = itemSelectorViewModelInstance.Items;

            InitItemsList();

            // Refreshable selectors query again each time the search bar loses focus, passing its
            // text. The list is then re-read from Items and redrawn.
            if (this.itemSelectorViewModelInstance?.IsRefreshable ?? false)
            {
                searchBarProjets.Unfocused += async (o, e) =>
                {
                    DismissLoadingDialogIfShowing();

                    // The dialog is stored in loadingDialog so a later load or OnDisappearing can
                    // close it early. The using block disposes it when the refresh ends.
                    using (loadingDialog = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
                    {
                        await this.itemSelectorViewModelInstance.RefreshAndSetItems(searchBarProjets?.Text);
                        fullListOfItems = itemSelectorViewModelInstance.Items;
                        InitItemsList();
                    }
                };
            }
        }

        public GenericSelectorPage(string categoryId, DateTime? invoiceDate, List<CustomFieldValue> selectedCustomFieldValues)
        {
            isProjectContext = true;
            ViewModel.Current.Device.AppCenterTrackEvent("GenericSelectorPage", new Dictionary<string, string>
                {
                    { "InvoiceDate", invoiceDate.HasValue ? invoiceDate.Value.ToLocalizedShortDateString("d") : "Null" },
                    { "ElementType", "CustomFieldValue" }
                });

			InitializeComponent();

			InitComponent();

			_ = Device.InvokeOnMainThreadAsync(() => GetProjectsAndPopulateList(categoryId, invoiceDate, selectedCustomFieldValues));

			// Kept so FilterItems can reload with the same category, date and field values.
			populateList = async () => await GetProjectsAndPopulateList(categoryId, invoiceDate, selectedCustomFieldValues);
        }

        public GenericSelectorPage(DateTime? mileageDateFrom, DateTime? mileageDateTo, List<CustomFieldValue> selectedCustomFieldValues)
        {
            isProjectContext = true;
            ViewModel.Current.Device.AppCenterTrackEvent("GenericSelectorPage", new Dictionary<string, string>
                {
                    { "InvoiceDateFrom", mileageDateFrom.HasValue ? mileageDateFrom.Value.ToLocalizedShortDateString("d") : "Null" },
                    { "InvoiceDateTo", mileageDateTo.HasValue ? mileageDateTo.Value.ToLocalizedShortDateString("d") : "Null" },
                    { "ElementType", "CustomFieldValue" }
                });

            InitializeComponent();

            InitComponent();

            _ = Device.InvokeOnMainThreadAsync(() => GetProjectsAndPopulateList(mileageDateFrom, mileageDateTo, selectedCustomFieldValues));

			populateList = async () => await GetProjectsAndPopulateList(mileageDateFrom, mileageDateTo, selectedCustomFieldValues);
        }

		/// <summary>
		/// Must run after InitializeComponent because it uses the XAML-named elements. It also
		/// creates the search bar that the refresh handler and FilterItems use.
		/// </summary>
		public void InitComponent()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // iOS collapses the top bar row. Android shows a 50-high bar whose back button
                // returns through the navigation service.
                rowTopBar.Height = 0;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                header.BackgroundColor = Constants.PrimaryColor;
                rowTopBar.Height = 50;

                var tapGestureRecognizer = new TapGestureRecognizer();
                returnHomeButton.GestureRecognizers.Add(tapGestureRecognizer);

                tapGestureRecognizer.Tapped += (s, e) => ViewModel.NavigationService.GoBack();
            }

			lblProject.Text = isProjectContext ? ViewModel.Current.Localization.GetLocalizedString("invoice.form.project") : itemSelectorViewModelInstance.PageTitle;
			// Matches the Take(50) used by InitItemsList and FilterItems.
			ListItems.LimitLoadItems = 50;

			// Company items are passed to the view model's OnItemTapped before the common
			// selection handling.
			ListItems.ItemTapped += (sender, e) =>
				{
				   // Update in case of Callback
				   if(e.Item is CompanyAutoCompleteUIModel)
					{
						itemSelectorViewModelInstance.OnItemTapped((ISelectable)e.Item);
					}
				   GetTappedItem(e);

				};

			// FilterItems becomes the search bar's text callback.
			searchBarProjets = CommonView.GetSearchBar(ref CommonSelectorStyle.lightGraycolor, "projectSelector.searchBar.hint", FilterItems);
			searchBarContainer.Children.Add(searchBarProjets);
        }

        public async Task GetProjectsAndPopulateList(string categoryId, DateTime? invoiceDate, List<CustomFieldValue> selectedCustomFieldValues)
        {
			DismissLoadingDialogIfShowing();

			using (loadingDialog = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
            {
                // The fetch and assignment run on the thread pool. InitItemsList runs after the
                // await and binds the result.
                await Task.Run(() => fullListOfItems = ViewModel.Current.GetFilteredProjects(ViewModel.Current.GetCategory(categoryId), selectedCustomFieldValues, invoiceDates: invoiceDate).Cast<IWithId>().ToList());

                InitItemsList();
            }
        }

        public async Task GetProjectsAndPopulateList(DateTime? virtualCardExpirationDate)
        {
            // Cached lists are reused: the virtual card list only in virtual card context,
            // otherwise the mission order list if present. This fetch uses a dialog not stored in
            // loadingDialog, so DismissLoadingDialogIfShowing cannot close it.
            if (ViewModel.Current.IsVirtualCardContext && ViewModel.Current.VirtualCardProjects != null)
            { // VirtualCard ProjectList is already created
                fullListOfItems = ViewModel.Current.VirtualCardProjects;
            }
            else if (ViewModel.Current.MissionOrderProjects != null)
            { // MissionOrder ProjectList is already created
                fullListOfItems = ViewModel.Current.MissionOrderProjects;
            }
            else
            {
                using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
                {
                    await Task.Run(() => fullListOfItems = ViewModel.Current.GetFilteredProjects(null, null, invoiceDates: virtualCardExpirationDate).Cast<IWithId>().ToList());
                }
            }
            InitItemsList();
        }

        public async Task GetProjectsAndPopulateList(DateTime? mileageDateFrom, DateTime? mileageDateTo, List<CustomFieldValue> selectedCustomFieldValues)
        {
			DismissLoadingDialogIfShowing();

			using (loadingDialog = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
            {
                // Mileage passes both dates as an array for invoiceDates and looks up the mileage
                // category.
                await Task.Run(() => fullListOfItems = ViewModel.Current.GetFilteredProjects(ViewModel.Current.GetMileageCategory(null), selectedCustomFieldValues, invoiceDates: new DateTime?[] { mileageDateFrom, mileageDateTo }).Cast<IWithId>().ToList());
                InitItemsList();
            }
        }

        /// <summary>
        /// Returns null for a null search string or one shorter than 3 characters. With no service
        /// matches it returns a single entry wrapping the typed text, so "abc" with no results
        /// yields one company named from "abc".
        /// </summary>
        public static async Task<List<IWithId>> LoadAutoCompleteCompanies(string searchStr)
		{
			var language = ViewModel.Current.User.Language;
            var country = ViewModel.Current.User.CountryCode;

            if (searchStr?.Length >= 3)
            {
                var autoComplete = await ViewModel.Current.GetCompaniesAutoCompleteList(searchStr, language, null, country);

                if (autoComplete?.CompaniesSearchResult != null && !autoComplete.CompaniesSearchResult.Result.IsNullOrEmpty())
                {
                    return autoComplete.CompaniesSearchResult.Result.Select((company) => new CompanyAutoCompleteUIModel(company)).Cast<IWithId>().ToList();
                }
                else
                {
                    return new List<IWithId> { new CompanyAutoCompleteUIModel(new CompanyAutoCompleteBackwardsCompatible("UserInputCompany", CompanyInfoProviderName.Idf, searchStr, null, null, null, null, null)) };
                }
            }

            return null;
        }

		private void InitItemsList()
        {
			// fullListOfItems must be non-null here. Only the first 50 items are shown until a
			// search narrows them.
			partialListOfItems = fullListOfItems.Skip(0).Take(50).ToList();
			SetProjectsDescription();
			ListItems.SetItemsSource(partialListOfItems);
		}

		private void SetProjectsDescription()
		{
			// Only the first element's type is checked. Descriptions are built, in the user's
			// language, only for shown projects whose DescriptionStr is not blank.
			if (!partialListOfItems.IsNullOrEmpty() && partialListOfItems[0] is Project)
			{

				foreach (var item in partialListOfItems)
				{
					if (item as Project is var x && x is not null)
					{
						// Build the description when descriptions exist in the web service output.
						if (!string.IsNullOrWhiteSpace(x?.DescriptionStr))
                        {
							x?.SetDescription(ViewModel.Current.User.Language);                            
                        }

					}
				}
			}
		}

		private void GetTappedItem(ItemTappedEventArgs e)
		{
            // The kind of selection is decided by the first element of the full list. Other items
            // are reported by their index in fullListOfItems, not in the filtered list, so an item
            // at position 120 is reported as 120 even when shown first.
            if (fullListOfItems[0] is Project)
            {
                ViewModel.SelectedProjectFromXamlForms = (Project)e.Item;
            }
            else if (fullListOfItems[0] is PaymentInstrument)
            {
                ViewModel.SelectedPaymentInstrumentFromXamlForms = (PaymentInstrument)e.Item;
            }
            else
            {
                itemSelectorViewModelInstance.OnItemSelectedAction?.Invoke(fullListOfItems.IndexOf((IWithId)e.Item), null);
            }

			// Single selection, or no view model, finishes and navigates back at once.
			// Multi-selection stays open until SaveSelectedItemsAndReturn.
			if (itemSelectorViewModelInstance == null || !itemSelectorViewModelInstance.IsMultiItemSelector)
			{
				itemSelectorViewModelInstance?.ItemSelectionDone();
				ViewModel.NavigationService.GoBack();
			}
        }

        public async Task FilterItems(string searchStr)
        {
            // Clearing the search restores the first 50 items of the full list.
            if (string.IsNullOrEmpty(searchStr))
            {
                if (fullListOfItems != null)
                {
                    InitItemsList();
                }
            }
            else if (fullListOfItems == null && populateList != null)
            {
				// The list was not loaded yet, so it is fetched again and the typed text is
				// cleared rather than applied.
				await Device.InvokeOnMainThreadAsync(() => populateList());

                searchBarProjets.Text = string.Empty;
            }
            else
            {
                // Matching is a case-insensitive substring test on each type's name: "ACME"
                // matches "Acme Corp". Items of other types always pass, and at most 50 results
                // are kept.
                var lowerSearchStr = searchStr.ToLowerInvariant();

                partialListOfItems = fullListOfItems?
                    .Where(item => item switch
                                    {
                                        Project project => project.FullNameWithClientName.ToLowerInvariant().Contains(lowerSearchStr),
                                        CustomFieldValue customFieldValue => customFieldValue.FullName.ToLowerInvariant().Contains(lowerSearchStr),
                                        PaymentInstrument paymentInstrument => paymentInstrument.FullName.ToLowerInvariant().Contains(lowerSearchStr),
										_ => true
                                    }
                    ).Take(50).ToList();
				SetProjectsDescription();

                ListItems.SetItemsSource(partialListOfItems);
            }

        }

        public void ShowDescriptionClicked(object sender, EventArgs e)
        {
            // The description text comes from the tap gesture's parameter, and e is cast to
            // TappedEventArgs.
            UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("projectSelector.projectInformations.Popup.title"), ((TappedEventArgs)e).Parameter as string, ViewModel.Current.Localization.GetLocalizedString("choice.ok"));
        }

        /// <summary>
        /// Confirms a multi-selection, since taps alone do not leave the page in that mode.
        /// </summary>
        private void SaveSelectedItemsAndReturn(object sender, EventArgs e)
        {
            itemSelectorViewModelInstance.ItemSelectionDone();
            ViewModel.NavigationService.GoBack();
        }

		protected override void OnDisappearing()
		{
			// Closes a dialog still showing when the page is left, then forgets it.
			DismissLoadingDialogIfShowing();

			loadingDialog = null;
		}

		private void DismissLoadingDialogIfShowing()
		{
			// Only a dialog that is still showing is disposed. One already closed by its using
			// block is left alone.
			if (loadingDialog != null && loadingDialog.IsShowing)
			{
				loadingDialog.Dispose();
			}
		}
    }
}
