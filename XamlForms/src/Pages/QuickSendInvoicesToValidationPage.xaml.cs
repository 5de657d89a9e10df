/*
 * Shows a page that splits pending expense invoices into proposed missions plus one group of
 * declined invoices, and submits those missions in a single call. The constructor first sets up
 * the platform layout and button handlers, then stores the prepared input and builds MissionsList
 * from it. The same builder runs again after a mission is renamed. Sending checks connectivity and
 * vehicle validity, calls SubmitAll with the stored dispatch and activity, and goes back to the
 * previous page on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;
using Xamarin.CommunityToolkit.Helpers;
using XamlForms.Models;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Acr.UserDialogs;
using Bratera.Foundations.DotNetExtensions;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickSendInvoicesToValidationViewPage : ContentPage
    {
        /// <summary>
        /// Holds the data behind both the displayed list and the submission. EditNameCommand
        /// changes mission names in place here, so a later send uses the edited names.
        /// </summary>
        InvoicesToPrepare invoicesToPrepare;

        /// <summary>
        /// CreateMissionsListFromInvoicesToPrepare replaces this collection. The auto-property
        /// setter raises no change notification, so that method also resets the list view's
        /// ItemsSource itself.
        /// </summary>
        public ObservableCollection<PrePreparedMission> MissionsList { get; set; } = new ObservableCollection<PrePreparedMission>();

        /// <summary>
        /// Kept only to be passed unchanged to SubmitAll, together with dispatch.
        /// </summary>
        object activity;
        Action<Action> dispatch;


        /// <summary>
        /// Order matters here. PrepareLayout and the list builder touch named controls, so they
        /// need InitializeComponent first. The builder also reads invoicesToPrepare, so the fields
        /// must be assigned before it runs.
        /// </summary>
        public QuickSendInvoicesToValidationViewPage(InvoicesToPrepare invoicesToPrepare, Action<Action> dispatch, object activity)
        {
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(QuickSendInvoicesToValidationViewPage));
            InitializeComponent();
            PrepareLayout();
            this.invoicesToPrepare = invoicesToPrepare;
            this.activity = activity;
            this.dispatch = dispatch;
            CreateMissionsListFromInvoicesToPrepare();
            BindingContext = this;
        }

        private void DisableSendButton()
        {
            sendBtn.IsEnabled = false;
        }

        private void EnableSendButton()
        {
            sendBtn.IsEnabled = true;
        }

        /// <summary>
        /// Builds one group per mission that has at least one matching invoice, then one declined
        /// group with an empty total. For example, missions whose ids match 3 and 0 invoices, plus
        /// 2 ignored invoices, give two groups: the first mission and the declined group.
        /// </summary>
        private void CreateMissionsListFromInvoicesToPrepare()
        {
            MissionsList = new ObservableCollection<PrePreparedMission>();
            if (!invoicesToPrepare.MissionToPrepare.IsNullOrEmpty())
            {
                foreach (MissionToPrepare missionToPrepare in invoicesToPrepare.MissionToPrepare)
                {
                    // Ids with no matching ExtendedInvoice are simply left out. A mission whose
                    // ids match nothing produces an empty list and is skipped at the check below.
                    var invoices = ViewModel.Current.ExtendedInvoices.Where((ExtendedInvoice invoice) => missionToPrepare.InvoicesIds.Contains(invoice.Id)).ToList();
                    var extendedMission = new ExtendedMission(invoices, ViewModel.Current.User.LocalCurrency) { Name = missionToPrepare.MissionName };
                    var acceptedInvoices = new List<InvoicesToSend>();
                    foreach (var extendedInvoice in invoices)
                    {
                        // Every invoice in a prepared mission is shown as accepted. Its value text
                        // comes from the local-currency helper.
                        var invoice = new InvoicesToSend
                        {
                            Value = ViewModel.CheckStringValueLocalCurrency(extendedInvoice),
                            Title = extendedInvoice.Name,
                            IsAccepted = true
                        };
                        acceptedInvoices.Add(invoice);
                    }
                    if (!acceptedInvoices.IsNullOrEmpty())
                        MissionsList.Add(new PrePreparedMission(extendedMission.Name, extendedMission.GetValueToReimburseInLocalCurrencyStr(ViewModel.Current), acceptedInvoices));
                }
            }
            if (!invoicesToPrepare.InvoicesToIgnore.IsNullOrEmpty())
            {
                var declinedInvoices = new List<InvoicesToSend>();
                foreach (var invoiceToIgnore in invoicesToPrepare.InvoicesToIgnore)
                {
                    var invoice = new InvoicesToSend();
                    // The full invoice is looked up only for its value and for resolving problem
                    // texts. The title is taken from the ignore entry itself.
                    var extendedInvoice = ViewModel.Current.ExtendedInvoices.FirstOrDefault(a => a.Id.Equals(invoiceToIgnore.InvoiceId));
                    invoice.Value = ViewModel.CheckStringValueLocalCurrency(extendedInvoice);
                    invoice.Title = invoiceToIgnore.InvoiceName;
                    invoice.IsAccepted = false;
                    invoice.ReasonWhyDeclined = new List<string>();
                    foreach (var problem in invoiceToIgnore.InvoiceProblemList)
                    {
                        // Empty reason strings are dropped, so an invoice can appear as declined
                        // with no reason listed.
                        var reason = ViewModel.Current.GetInvoiceProblem(problem, extendedInvoice);
                        if (!reason.IsNullOrEmpty())
                        {
                            invoice.ReasonWhyDeclined.Add(reason);
                        }
                    }
                    declinedInvoices.Add(invoice);
                }
                // The declined group is titled with a localized label rather than a mission name,
                // and its total text is left empty.
                if (!declinedInvoices.IsNullOrEmpty())
                    MissionsList.Add(new PrePreparedMission(ViewModel.Current.Localization.GetLocalizedString("quickSend.page.declinedInvoices"), string.Empty, declinedInvoices));
            }
            // With no missions there is nothing to send, so the button is hidden. On Android it is
            // shown again otherwise, while on iOS it stays hidden as set by PrepareLayout.
            if (invoicesToPrepare.MissionToPrepare.IsNullOrEmpty())
            {
                sendBtn.IsVisible = false;
            }
            else if (Device.RuntimePlatform == "Android")
            {
                sendBtn.IsVisible = true;
            }
            // Clearing the source before assigning the new collection makes the list view rebind
            // to the new instance.
            MissionsListView.ItemsSource = null;
            MissionsListView.ItemsSource = MissionsList;
        }

        private void LocalizeViews()
        {
            topTitle.Text = ViewModel.Current.Localization.GetLocalizedString("quickSend.page.acceptedInvoices");
            cancelBtn.Text = ViewModel.Current.Localization.GetLocalizedString("choice.cancel");
            sendBtn.Text = ViewModel.Current.Localization.GetLocalizedString("additem.appbar.submitMission");
            lblHeader.Text = ViewModel.Current.Localization.GetLocalizedString("appBar.list.sendToValidation");
        }

        /// <summary>
        /// On iOS the header and both buttons are hidden. On Android the header gets a colour, a
        /// fixed height and a tap that navigates back.
        /// </summary>
        private void PrepareLayout()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                sendBtn.IsVisible = false;
                cancelBtn.IsVisible = false;
                header.HeightRequest = 0;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                header.BackgroundColor = Constants.PrimaryColor;
                header.HeightRequest = Constants.AndroidHeaderHeight;
                var returnBackEvent = new TapGestureRecognizer();
                returnBackEvent.Tapped += (s, e) =>
                {
                    ViewModel.NavigationService.GoBack();
                };
                header.GestureRecognizers.Add(returnBackEvent);
            }

            cancelBtn.Clicked += (object sender, EventArgs args) =>
                {
                    ViewModel.NavigationService.GoBack();
                };

            // The button is disabled before the await so that a second tap cannot start another
            // submission while one is running.
            sendBtn.Clicked += async (object sender, EventArgs args) =>
                 {
                     DisableSendButton();
                     await ConfirmAndSendInvoices();
                 };

            LocalizeViews();
        }

        private IEnumerable<ExtendedVehicle> ExtractVehicles()
        {
            // Collects the invoice ids of all prepared missions, without duplicates. Declined
            // invoices are not included, so their vehicles are not checked.
            var invoicesSelected = ViewModel.Current.ExtendedInvoices.Where(invoice => invoicesToPrepare.MissionToPrepare.SelectMany(m => m.InvoicesIds).Distinct().Contains(invoice.Id));

            var vehicleIds = invoicesSelected.Select(i => i.Vehicle_Id).ToList();

            return ViewModel.Current.ExtendedVehicles.Where(v => vehicleIds.Contains(v.Id));
        }

        public async Task ConfirmAndSendInvoices()
        {
            // When offline, a generic error is shown and the button is enabled again so the user
            // can retry.
            if (ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
            {
                var vehicles = ExtractVehicles();
                // If any vehicle is invalid, an alert is shown and nothing is submitted.
                if (ViewModelHelpers.HasInvalidVehicles(vehicles, ViewModel.Current))
                {
                    UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("missionUpdateStatusWithNoValidatedVehicle.notAllowed"), null, null);
                }
                else
                {
                    var response = await ViewModel.Current.SubmitAll(invoicesToPrepare.MissionToPrepare, dispatch, activity);

                    // Success requires a non-null response, its success flag and a returned
                    // Mission. Anything else falls through to the alert below.
                    if (response != null && response.IsSuccess && response.Mission != null)
                    {
                        ViewModel.AppCenterTrackEvent("Mission.Add", new Dictionary<string, string>{ { "QuickSend", bool.TrueString } });
                        ViewModel.NavigationService.GoBack();
                    }
                    else
                    {
                        // Shows the server's user message when it has one, and otherwise a
                        // localized service-error text.
                        UserDialogs.Instance.Alert(string.IsNullOrWhiteSpace(response?.UserMessage) ? ViewModel.Current.Localization.GetLocalizedString("exception.client.serviceError") : response?.UserMessage, null, null);
                        EnableSendButton();
                    }
                }
            }
            else
            {
                UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("exception.client.unknownError"), null, null);
                EnableSendButton();
            }
        }

        /// <summary>
        /// The getter builds a new Command on every read. The parameter is expected to be the
        /// tapped PrePreparedMission.
        /// </summary>
        public System.Windows.Input.ICommand EditNameCommand => new Command(async (object e) =>
        {
            var item = e as PrePreparedMission;
            if (item != null)
            {
                var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
                {
                    InputType = InputType.Name,
                    OkText = ViewModel.Current.Localization.GetLocalizedString("choice.ok"),
                    Title = ViewModel.Current.Localization.GetLocalizedString("mission.form.name"),
                    Text = item.MissionName,
                    Placeholder = ViewModel.Current.Localization.GetLocalizedString("mission.form.name"),
                    IsCancellable = true
                });

                if (result != null && result.Ok && !string.IsNullOrWhiteSpace(result.Text))
                {
                    // The mission is matched by its displayed name, so when two missions share a
                    // name only the first is renamed. The list is then rebuilt to show the change.
                    var missionToModify = invoicesToPrepare.MissionToPrepare.FirstOrDefault(mission => mission.MissionName.Equals(item.MissionName));
                    if (missionToModify != null)
                    {
                        missionToModify.MissionName = result.Text;
                        CreateMissionsListFromInvoicesToPrepare();
                    }
                }
            }
        });
    }
}
