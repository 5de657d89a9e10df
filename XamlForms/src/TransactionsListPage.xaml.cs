/*
 * Lets the user choose transactions for an invoice: a search tab lists assignable transactions,
 * and an "added" tab lists those picked so far. The picked list starts from, and is handed back
 * through, ViewModel.SelectedTransactionsFromXamlForms. Adding, removing, searching and toggling
 * the photo switch each rebuild the lists by re-binding ItemsSource. Leaving by back restores the
 * starting selection, while leaving by Done (GetAddedTransactionsAndGoBack) publishes the picked
 * list and may also pick a payment instrument.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Device;
using Bratera.Helpers;
using Bratera.Foundations.DotNetExtensions;

namespace XamlForms {

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TransactionsListPage: MyTabbedPage {

		/// <summary>
		/// Current search results shown in the search tab; reassigned by each search, so references
		/// to an older list go stale.
		/// </summary>
		private List< Transaction > listTransaction;
		private List< Transaction > listAddedTransactionToInvoice;
		/// <summary>
		/// Copy of the selection the page opened with, handed back if the user leaves by back
		/// without pressing Done.
		/// </summary>
		private List< Transaction > initialTransactionList;
		bool isDoneButtonPressed;
		public Object activity;
		public bool isReadOnly;

		#region ctor
		public TransactionsListPage() {
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(TransactionsListPage), eventProperties: null);
			listTransaction = new List< Transaction >();
			// new List copies the incoming selection, so later adds and removes on the working
			// list do not change this snapshot.
			initialTransactionList = ViewModel.SelectedTransactionsFromXamlForms != null ? new List<Transaction>(ViewModel.SelectedTransactionsFromXamlForms) : new List<Transaction>();
            // Uses the incoming list object itself, not a copy, so adds and removes change that
            // same list.
            listAddedTransactionToInvoice = ViewModel.SelectedTransactionsFromXamlForms != null ? ViewModel.SelectedTransactionsFromXamlForms : new List< Transaction >();
			// Cleared here; it is set again only in OnBackButtonPressed or
			// GetAddedTransactionsAndGoBack.
			ViewModel.SelectedTransactionsFromXamlForms = null;
			isDoneButtonPressed = false;
        }

		/// <summary>
		/// Chains to the parameterless constructor first, so the transaction lists exist before
		/// InitializeComponent and the population calls below use them.
		/// </summary>
		public TransactionsListPage( Guid invoiceId, Object activity = null ) : this() {
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(TransactionsListPage), eventProperties: new Dictionary<string, string> { { "invoiceId", invoiceId.ToString() } });
			this.activity = activity;
			InitializeComponent();
			Invoice invoice = ViewModel.Current.GetInvoice( invoiceId );
			// A missing invoice is treated as editable.
			isReadOnly = invoice != null && invoice.IsReadOnly;
			// Must follow InitializeComponent, because it reads named controls and the page style.
			SetReadOnlyMode();
			PopulateInvoiceTransactionList();
			PopulateTransactionList(switchHasPhoto.IsToggled);
			BackgroundColor = Color.White;
			stkSearchBar.BackgroundColor = Constants.StackBackground;
			searchGrid.BackgroundColor = Constants.StackBackground;
			tabTransactionList.Title = ViewModel.Current.Localization.GetLocalizedString("tab.search");
			hasPhotoLabel.Text = ViewModel.Current.Localization.GetLocalizedString("transaction.hasNoPhoto.label");
			setTitleAddedTransaction();

			// In read-only mode the search tab has been removed, so the check on Children.Count
			// keeps the index in range.
			if(listAddedTransactionToInvoice.IsNullOrEmpty() == false && Children.Count >= 2)
				CurrentPage = Children[1];
			
			btnSaveTransaction.Text = ViewModel.Current.Localization.GetLocalizedString("btn.add");
			SearchBarTransaction.Placeholder = ViewModel.Current.Localization.GetLocalizedString("transaction.search.hint");

			if(Device.OS == TargetPlatform.iOS) {
				tabTransactionList.Icon = new FileImageSource{File = "Pictures/ic_loupe.png"};
				tabInvoiceTransaction.Icon = new FileImageSource{File = "Pictures/ic_TransactionAdded.png"};
				btnSaveTransaction.IsVisible = false;
			}

			if(Device.OS == TargetPlatform.Android) {
				rowSearchGrid.Height = GridLength.Auto;
				rowListView.Height = new GridLength(1, GridUnitType.Star);

			}			
 
			// Clearing the selection after each tap stops rows from staying highlighted; the add
			// and remove actions come from tap events carrying the transaction id.
			ListAddedTransaction.ItemTapped += ( sender, e ) => {
				ListAddedTransaction.SelectedItem = null; 
			};

			ListTransaction.ItemTapped += ( sender, e ) => {
				ListTransaction.SelectedItem = null;
			};
		}
		#endregion

		void setTitleAddedTransaction() {
			tabInvoiceTransaction.Title = string.Format( "{0} ({1})", 
			                                             ViewModel.Current.Localization.GetLocalizedString( "tab.added" ),
			                                             listAddedTransactionToInvoice.Count );
		}

		void GetTotalTransactionsValues() {
			if(listAddedTransactionToInvoice.IsNullOrEmpty() == false) {
				totalTransactionsView.IsVisible = true;
				// Adds up ValueInCurrency over the added transactions, for example 12.50 and 7.50
				// show a total of 20.00 in the user's currency.
				decimal transactions = listAddedTransactionToInvoice.Sum(item => (decimal)item.ValueInCurrency);
				txtValue.Text = ViewModel.GetFormattedTransactionsValue(transactions, null, ViewModel.Current.User.Currency);
			}else {
				totalTransactionsView.IsVisible = false;
			}
		}

		protected override void OnAppearing() {

			base.OnAppearing();

			if(Device.OS == TargetPlatform.iOS)
				ViewModel.Current.Device.AddTransactionBarButton(GetAddedTransactionsAndGoBack);
			
			RefreshTransactionsList();
		}

		protected override bool OnBackButtonPressed() {
			// Only Done sets isDoneButtonPressed, so back after Done keeps the picked list;
			// otherwise the saved snapshot is restored.
			ViewModel.SelectedTransactionsFromXamlForms = isDoneButtonPressed ? listAddedTransactionToInvoice : initialTransactionList;
			return base.OnBackButtonPressed();
		}

		public void PopulateTransactionList(bool hasNoPhoto, string valueFilter = null) {

			// Setting ItemsSource to null first makes the ListView rebind even when the new list
			// replaces the old one.
			ListTransaction.ItemsSource = null;
			listTransaction = new List<Transaction>();
			listTransaction = SearchTransactions(valueFilter, hasNoPhoto);
			ListTransaction.ItemsSource = listTransaction;

		}

		void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e) {
			var searchBar = (SearchBar)sender;
			PopulateTransactionList(switchHasPhoto.IsToggled, searchBar.Text);
		}

		void HasNoPhotoSwitcher_OnToggle(object sender, ToggledEventArgs e) {
			Switch switchButton = ( Switch )sender;
			PopulateTransactionList(switchButton.IsToggled,SearchBarTransaction.Text);
		}

		void DoneClicked(object sender, EventArgs e) {
			GetAddedTransactionsAndGoBack();
		}

		/// <summary>
		/// With no argument this only re-binds both lists and refreshes the tab title and total;
		/// the constructor calls it that way.
		/// </summary>
		public void PopulateInvoiceTransactionList(Transaction transaction = null) {

			if(transaction != null)
				listAddedTransactionToInvoice.Add(transaction);

			if(!listTransaction.IsNullOrEmpty() && listTransaction.Contains(transaction))
				listTransaction.Remove(transaction);

			ListTransaction.ItemsSource = null;
			ListTransaction.ItemsSource = listTransaction;

			ListAddedTransaction.ItemsSource = null;
			ListAddedTransaction.ItemsSource = listAddedTransactionToInvoice;

			setTitleAddedTransaction();

			GetTotalTransactionsValues();

		}

        public void OnClickAddTransaction(Object sender, EventArgs e) {

			// The tap parameter is expected to be the transaction Guid as text; new Guid throws if
			// the text is not in Guid format.
			string transactionIdstr = (( TappedEventArgs )e).Parameter as String;

			if( !string.IsNullOrWhiteSpace( transactionIdstr ) ) {
                var transactionId = new Guid(transactionIdstr);
                var transaction = listTransaction.FirstOrDefault(x => x.Id == transactionId);

				if(transaction != null && (listAddedTransactionToInvoice.IsNullOrEmpty() == false || listAddedTransactionToInvoice.Contains(transaction) == false)) {
					PopulateInvoiceTransactionList(transaction);

                    ViewModel.Current.Device.QueueToastFormXamlPage(new ToastMessage(
                        string.Empty,
                        ViewModel.Current.Localization.GetLocalizedString("transaction.added.message"),
                        ToastState.Success,
                        null), this, true);
				}
				else {
                    ViewModel.Current.Device.QueueToastFormXamlPage(new ToastMessage(
                        string.Empty,
                        ViewModel.Current.Localization.GetLocalizedString("transaction.notadded.message"),
                        ToastState.Error,
                        null), this, true);
				}
			}

		}

		public void RemoveClicked(Object sender, EventArgs e) {

			// Read-only pages also hide the delete images through the style set in
			// SetReadOnlyMode.
			if(isReadOnly)
				return;

			string transactionIdstr = (( TappedEventArgs )e).Parameter as String;

			if( !string.IsNullOrWhiteSpace( transactionIdstr ) ) {
                var transactionId = new Guid(transactionIdstr);

				Transaction transaction = listAddedTransactionToInvoice.FirstOrDefault( x => x.Id == transactionId );

				listAddedTransactionToInvoice.Remove( transaction );

				ListAddedTransaction.ItemsSource = null;
				ListAddedTransaction.ItemsSource = listAddedTransactionToInvoice;

				setTitleAddedTransaction();

				// Re-running the search brings the removed transaction back into the results,
				// because it no longer appears in the added list that SearchTransactions excludes.
				listTransaction = SearchTransactions(null, switchHasPhoto.IsToggled);

				listTransaction.Add(transaction);

				RefreshTransactionsList();
			}
		}

		public void RefreshTransactionsList() {
			ListTransaction.ItemsSource = null;
			listTransaction = SearchTransactions(null, switchHasPhoto.IsToggled);
			ListTransaction.ItemsSource = listTransaction;
			GetTotalTransactionsValues();
		}

		/// <summary>
		/// Called by the Done button and, on iOS, by the bar button registered in OnAppearing.
		/// </summary>
		public void GetAddedTransactionsAndGoBack() {
			isDoneButtonPressed = true;
			// When the company setting allows it, a payment instrument is taken from the added
			// transactions' instruments, preferring the last active one. Example: instruments A
			// (active) then B (inactive) give A; if both are inactive, B is used.
			if (SettingsHelpers.CanAddTransactionsWithDisabledCard(ViewModel.Current.CompanySettings))
			{
				var transactionPaymentInstruments = ViewModel.Current.PaymentInstruments.ToDictionary(paymentInstrument => paymentInstrument.Id, paymentInstrument => paymentInstrument);
				List<PaymentInstrument> paymentInstruments = listAddedTransactionToInvoice.Select((transaction) => {
						// Transactions with no instrument id, or with an id not among the current
						// payment instruments, add nothing to the candidates.
						if (transaction.PaymentInstrument_Id != null && transactionPaymentInstruments.TryGetValue(transaction.PaymentInstrument_Id.Value, out PaymentInstrument value))
						{
							return value;
						}
						return null;
					}
				).Where((pi) => pi != null).ToList();

				PaymentInstrument selectedPaymentInstrument = paymentInstruments?.LastOrDefault(pi => pi.GetIsActive());
				if (selectedPaymentInstrument == null)
				{
					selectedPaymentInstrument = paymentInstruments?.LastOrDefault();
				}
				if (selectedPaymentInstrument != null)
				{
					ViewModel.SelectedPaymentInstrumentFromXamlForms = selectedPaymentInstrument;
				}
			}
			ViewModel.SelectedTransactionsFromXamlForms = listAddedTransactionToInvoice;
			// Android goes back only when an activity was passed to the constructor.
			if(Device.OS != TargetPlatform.Android) {
				ViewModel.NavigationService.GoBack();
			} else {
				if(activity != null) {
					ViewModel.NavigationService.GoBackFromTransactionList(activity);
				}
			}
		}

		public void SetReadOnlyMode() {
			SearchBarTransaction.IsVisible = !isReadOnly;
			if(isReadOnly) {
				Children.Remove(tabTransactionList);
			}
			btnSaveTransaction.IsVisible = !isReadOnly;

			// The setter is added to a shared page style, so every delete image using that style
			// follows the read-only flag.
			var imgVisibilityStyle = this.FindByName<Style>("imgStyleDeleteTransactionVisibility");
			imgVisibilityStyle.Setters.Add(new Setter { Property = IsVisibleProperty, Value = !isReadOnly});
		}

		/// <summary>
		/// Returns the assignable transactions, filtered by text, optionally limited to those with
		/// no matched photo, and without any already added.
		/// </summary>
		public List<Transaction> SearchTransactions(string valueFilter, bool hasNoPhoto)
		{
			// The filter is trimmed and lower-cased, so " 12 " becomes "12"; blank or empty
			// filters match everything.
			if(!string.IsNullOrEmpty(valueFilter))
				valueFilter = valueFilter.Trim().ToLowerInvariant();
			
			List< Transaction > transactionsMatched = ViewModel.Current.GetAssignableTransactions();
			if (transactionsMatched.IsNullOrEmpty() == false)
			{
				transactionsMatched = transactionsMatched.Where(t =>
				{
					if (string.IsNullOrEmpty(valueFilter) == false)
					{
						// A match is a substring of the value's text, then the currency value,
						// then the date text; for example, 112.5 matches "12".
						var result = t.Value.ToString().Contains(valueFilter);
						if (result == false)
						{
							result = t.ValueInCurrency.ToString().Contains(valueFilter);
							if (result == false)
							{
								result = t.TransactionDateStr.ToString().Contains(valueFilter);
							}
						}
						return result;
					}
					return true;
				}).ToList();

				if (hasNoPhoto)
				{
					transactionsMatched.RemoveAll(t => ViewModel.Current.IsTransactionMatchedWithPhoto(t.Id));
				}
				if (listAddedTransactionToInvoice.IsNullOrEmpty() == false)
				{
					// Except relies on Transaction equality, and it also drops duplicate entries
					// from the results.
					transactionsMatched = transactionsMatched.Except(listAddedTransactionToInvoice).ToList();
				}
			}

			return transactionsMatched;
		}
	}
}
