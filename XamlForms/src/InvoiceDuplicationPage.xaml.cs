/*
 * Lets the user make several copies of one invoice at once and send them to the web service in one
 * call. The constructor stores the source invoice in a static property, seeds one copy row and
 * decides whether a state picker is offered. Editing the copy count grows or trims the bound row
 * list. The duplicate button turns each row into one service input and navigates by the outcome.
 * The copy count must be between 1 and 31.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    using UserDialogs = Acr.UserDialogs.UserDialogs;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceDuplicationPage : ContentPage
    {
        /// <summary>
        /// Bound as the list's item source. Each entry becomes one service input when duplicating.
        /// </summary>
        public ObservableCollection<InvoiceDuplication> InvoiceDuplicationList {get;set;}
        public bool IsStateVisible { get; set; }
        /// <summary>
        /// Static, so it is shared by every page instance. The constructor sets it before the first
        /// title is generated, because GetGeneratedTitle reads it.
        /// </summary>
        public static Invoice InvoiceToDuplicate { get; set; }
        /// <summary>
        /// The picker items come from this dictionary's values, and DuplicateInvoice maps the
        /// selected index back through the same dictionary. That keeps the two enumeration orders
        /// in step.
        /// </summary>
        private Dictionary<InvoiceState, String> listInvoiceState { get; set; }  

        private object activity { get; set; }

		#region Constructors	
		public InvoiceDuplicationPage(Invoice invoiceToDuplicate, Object activity)
		{
            // Logs the page opening with the source invoice id. The id is null if no invoice is
            // passed.
            ViewModel.Current.Device.AppCenterTrackEvent("InvoiceDuplicationPage", new Dictionary<string, string>
            {
                {"InvoiceToDuplicateId", invoiceToDuplicate?.Id.ToString()}
            });

            InitializeComponent();

            Localization();

            // Assigne les couleurs générales :
            header.BackgroundColor = btnDuplicate.BackgroundColor = Constants.PrimaryColor;

            #region Actions
            var tapGestureRecognizer = new TapGestureRecognizer();
            // Tapping the home indicator returns to the previous page without duplicating.
            tapGestureRecognizer.Tapped += (s, e) => { ViewModel.NavigationService.GoBack(); };
            imgHomeIndicator.GestureRecognizers.Add(tapGestureRecognizer);
            #endregion

            InvoiceToDuplicate = invoiceToDuplicate;

            this.activity = activity;

            InvoiceDuplicationList = new ObservableCollection<InvoiceDuplication>();
            // Starts with a single copy row so the list is never empty before the user enters a
            // count.
            InvoiceDuplicationList.Add(new InvoiceDuplication(GetGeneratedTitle(1)));
            ListInvoicesDuplicated.ItemsSource = InvoiceDuplicationList;

            var mission = ViewModel.Current.ExtendedMissions.FirstOrDefault(m => m.Id == InvoiceToDuplicate.Mission_Id);
            // The state choice is offered only for a validated invoice whose mission is found and
            // is in progress or prepared.
            IsStateVisible = (mission != null && InvoiceToDuplicate.State == InvoiceState.Validated && (mission.State == MissionState.InProgress || mission.State == MissionState.Prepared));
            if (IsStateVisible==true)
            {
                InitInvoiceFilters();
                // True only when the dictionary exists and has at least one value.
                if (!listInvoiceState?.Values?.ToList().IsNullOrEmpty() ?? false)
                {
                    PickerState.ItemsSource = listInvoiceState.Values.ToList();
                    // Ready is the default selection.
                    PickerState.SelectedItem = listInvoiceState[InvoiceState.Ready];
                }
            }
            
            // Set last so the bindings read the values assigned above, such as IsStateVisible.
            BindingContext = this;
        }
        #endregion 

        /// <summary>
        /// Keeps the row count equal to the entered number, adding or removing rows only at the
        /// end. For example, going from 1 row to "3" adds rows titled 2 and 3, and "1" then removes
        /// the last two. Empty text changes nothing.
        /// </summary>
        private void InvoiceCount_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!String.IsNullOrEmpty(EntryDuplicatedInvoiceCount.Text))
            {
                if (IsValidNumberOfCopies(out int duplicatedInvoiceCount))
                {
                    int actualCopiesCount = InvoiceDuplicationList.Count;
                    if (duplicatedInvoiceCount > actualCopiesCount)
                    {
                        for (int i = 0; i < duplicatedInvoiceCount - actualCopiesCount; i++)
                        {
                            int copyNumber = InvoiceDuplicationList.Count + 1;
                            InvoiceDuplicationList.Add(new InvoiceDuplication(GetGeneratedTitle(copyNumber)));
                        }
                    }
                    else
                    {
                        for (int i = 0; i < actualCopiesCount-duplicatedInvoiceCount; i++)
                        {
                            var lastIndex = InvoiceDuplicationList.Count - 1;
                            InvoiceDuplicationList.RemoveAt(lastIndex);
                        }
                    }
                }
                else
                {
                    ViewModel.Current.Device.ShowInvalidInputMessage(ViewModel.Current.Localization.GetLocalizedString("invoice.multipleDuplicate.duplicate.invalidNumberOfCopies"), activity);
                    // Clearing the text raises this handler again with empty text, which the check
                    // above ignores. The list is cleared too, so an invalid count leaves no rows.
                    EntryDuplicatedInvoiceCount.Text = string.Empty;
                    InvoiceDuplicationList.Clear();
                }
            }
        }

        public void Localization()
        {
            LblTitle.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.multipleDuplicate.title");
            LblDuplicatedInvoiceCount.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.multipleDuplicate.duplicatesCount");
            LblDuplicatedInvoiceState.Text= ViewModel.Current.Localization.GetLocalizedString("user.param.userState");
            btnDuplicate.Text = ViewModel.Current.Localization.GetLocalizedString("appBar.list.duplicate");
        }

        public void InitInvoiceFilters()
        {
            // Only Ready and Validated can be chosen as the target state.
            listInvoiceState = new Dictionary<InvoiceState, string>()
            {
                {InvoiceState.Ready,ViewModel.Current.Localization.GetLocalizedString("invoice.State.Ready")},
                {InvoiceState.Validated,ViewModel.Current.Localization.GetLocalizedString("invoice.State.Validated")}
            };
        }

        public string GetGeneratedTitle(int copyNumber)
        {
            // Builds the copy number, a dot, the source name, a slash, then the value and currency
            // run together. For example, copy 2 of a 10 EUR invoice named Taxi gives
            // "2.Taxi/10EUR".
            return copyNumber.ToString()+"." + InvoiceToDuplicate.Name + "/" + InvoiceToDuplicate.ValueInCurrency + InvoiceToDuplicate.Currency;
        }

        public async void DuplicateInvoice(object sender, System.EventArgs e)
		{
            // The count is checked again because the entry may be empty or changed after the last
            // valid edit.
            if (IsValidNumberOfCopies(out _))
            {
                var progressDialog = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("invoice.multipleDuplicate.duplicate.loading"));
                try
                {
                    btnDuplicate.IsEnabled = false;
                    var invoicesToDuplicate = new List<InvoiceToDuplicateInput>();
                    // Null when the picker is hidden or nothing is selected. Otherwise the
                    // selected index picks the key at the same position in listInvoiceState.
                    InvoiceState? invoiceState = IsStateVisible && PickerState.SelectedIndex != -1 ? listInvoiceState.ElementAt(PickerState.SelectedIndex).Key : (InvoiceState?)null;
                    foreach (var invoiceToDuplicate in InvoiceDuplicationList)
                    {
                        InvoiceToDuplicateInput invoice;
                        // Rows that pass this check send only a start date. All other rows send
                        // both an end and a start date.
                        if (invoiceToDuplicate.IsInvoiceOrSignleOccurenceMileage)
                        {
                            invoice = new InvoiceToDuplicateInput(InvoiceToDuplicate.Id, true, false, invoiceToDuplicate.StartDate);
                        }
                        else
                        {
                            invoice = new InvoiceToDuplicateInput(InvoiceToDuplicate.Id, true, false, invoiceToDuplicate.EndDate, invoiceToDuplicate.StartDate);
                        }
                        invoice.InvoiceState = invoiceState;
                        invoicesToDuplicate.Add(invoice);
                    }

                    var serviceResult = await ViewModel.Current.DuplicateInvoices(invoicesToDuplicate);
                    // Only a partial success is checked for ignored elements. A null or fully
                    // successful result goes to the main page.
                    var messages = serviceResult != null && serviceResult.IsPartialSuccess ? serviceResult.ResultItem : null;
                    if (messages != null && !messages.IgnoredElements.IsNullOrEmpty())
                    {
                        // Passes the result so the problems page can show which copies were
                        // ignored.
                        ViewModel.NavigationService.NavigateTo("InvoicesProblems", serviceResult.ResultItem);
                    }
                    else
                    {
                        // The main-page route name depends on whether the app runs on iOS.
                        ViewModel.NavigationService.NavigateTo(Device.RuntimePlatform == "iOS" ? "FromListCompaniesOrDelegatedAccessBacktoMain" : "Main");
                    }
                }
                finally
                {
                    // Closes the loading dialog even if the service call or navigation throws.
                    progressDialog.Dispose();
                }
            }
            else
            {
                ViewModel.Current.Device.ShowInvalidInputMessage(ViewModel.Current.Localization.GetLocalizedString("invoice.multipleDuplicate.duplicate.invalidNumberOfCopies"), activity);
            }
		}

        public bool IsValidNumberOfCopies(out int numberOfCopies)
		{
			// Valid only when the text parses as an integer from 1 to 31. The parsed value is
			// returned through the out parameter for resizing the list.
			return ViewModel.Current.TryParseInt(EntryDuplicatedInvoiceCount.Text, out numberOfCopies) && numberOfCopies > 0 && numberOfCopies < 32;
		}
    }
}
