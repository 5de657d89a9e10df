/*
 * Shows one mission's totals, period, employee, tags, attached-file count and localized labels,
 * and lets the user approve or reject the mission as a whole. The carousel page passed to the
 * constructor owns InvoiceIdsToReject. This page reads that list to choose between the validate
 * and reject buttons, to build the approved/rejected counts, and to send the list with an
 * approval. ChangeButttonsVisibility, SetLableApprobationSummary and ShowOrHideToReimburse can be
 * called again from outside to refresh the view after the constructor. A reject, or an approval
 * with rejected invoices, needs a message; if the box is empty, a prompt asks for one before
 * ValidateOrRejectMission sends the status update and goes back on success.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidateMissionSwipeItem : ContentPage
    {
        /// <summary>
        /// Both fields are set in the constructor and read by nearly every method, so they must be
        /// assigned before LocaliseView and ChangeButttonsVisibility run.
        /// </summary>
        private MissionsJoinUsersOutput mission;
        private MissionInvoicesCarouselPage missionInvoicesCarouselPage;

        /// <summary>
        /// InitializeComponent must come first because every later step writes to named XAML
        /// elements.
        /// </summary>
        public ValidateMissionSwipeItem(MissionsJoinUsersOutput mission, MissionInvoicesCarouselPage missionInvoicesCarouselPage)
        {
            InitializeComponent();
            this.missionInvoicesCarouselPage = missionInvoicesCarouselPage;
            InitPageDetailByPlatform();

            this.mission = mission;
            
            BindingContext = mission;

            // Passes true while some invoice is still approved. For example, 5 invoices with 2
            // marked for rejection gives 2 < 5, so the validate button shows "3 of 5". With all 5
            // rejected it gives false, and only the reject button is shown.
            ChangeButttonsVisibility(this.missionInvoicesCarouselPage.InvoiceIdsToReject.Count < mission.InvoicesCount);

            #region currency
            lblToReimburseCurrency.Text = ViewModel.Current.User.Currency;
            #endregion currency

            LocaliseView();

            // The total is formatted with the mission's UserCurrency, while the label next to it
            // shows the current user's currency.
            txtValue.Text = mission.Value.TryProcessDecimalToString(ViewModel.Current, mission.UserCurrency);

            lblCurrency1.Text = ViewModel.Current.User.Currency;

            ShowOrHideToReimburse(true);

            // Fills in a localized placeholder only when the description is still empty after
            // BindingContext was set.
            if (string.IsNullOrEmpty(txtDescription.Text))
                txtDescription.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.descriptionEmpty");

            // Reads the carousel page's static Invoices list. The exception section appears only
            // if some invoice breaks a ValueToReimburse rule that allows exceptions and also has
            // its reimbursed value updated.
            if (MissionInvoicesCarouselPage.Invoices.IsNullOrEmpty() == false &&
                MissionInvoicesCarouselPage.Invoices.Any(i => i.BrokenRules.IsNullOrEmpty() == false && i.BrokenRules.Any(r => r.RuleType == RuleType.ValueToReimburse && r.AllowExceptions == true)
                    && i.IsValueToReimburseUpdated) == true)
            {
                exceptionStack.IsVisible = true;
            }

            InitializeAttachedFiles(this.mission);
        }

        /// <summary>
        /// Both branches end by refreshing the summary label, so a caller only needs this one
        /// method after changing the rejection list.
        /// </summary>
        internal void ChangeButttonsVisibility(bool hasApprovedAtLeastAnInvoice)
        {
            if (hasApprovedAtLeastAnInvoice)
            {
                // The format arguments are the approved count followed by the total invoice count.
                btnValidate.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.validate", mission.InvoicesCount - missionInvoicesCarouselPage.InvoiceIdsToReject.Count, mission.InvoicesCount);
                btnReject.IsVisible = false;
                btnValidate.IsVisible = true;
            }
            else
            {
                btnValidate.IsVisible = false;
                btnReject.IsVisible = true;
            }

            SetLableApprobationSummary();
        }

        private void InitializeAttachedFiles(MissionsJoinUsersOutput mission)
        {
            // Any field state other than Empty makes the attached-files area visible and tappable.
            // Empty hides it and disables it.
            var attachedFilesStackAreVisible = ViewModel.Current.GetAttachedFilesFieldStateByElementType(ElementType.Mission) != FieldStateEnum.Empty;

            var tapGestureRecognizer = new TapGestureRecognizer();

            // Each call adds another recognizer to attachedFilesStack; the constructor is the only
            // shown caller, so there is one.
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                NavigateToAttachedFilePage();
            };

            txtAttachedFileCount.Text = mission.AttachedFilesCount.ToString(CultureInfo.CurrentCulture);

            attachedFilesStack.GestureRecognizers.Add(tapGestureRecognizer);
            attachedFilesStack.IsEnabled = attachedFilesStackAreVisible;
            attachedFilesStack.IsVisible = attachedFilesStackAreVisible;
            txtAttachedFileCount.IsVisible = attachedFilesStackAreVisible;
        }

        private void NavigateToAttachedFilePage()
        {
            ViewModel.NavigationService.NavigateToAttachedFiles(mission, false, "NoteDeFraisPortable.Model.Mission");
        }

        private void LocaliseView()
        {
            // This sets the validate text even when the button ends up hidden, so its text is
            // ready if ChangeButttonsVisibility later shows it.
            var valid = mission.InvoicesCount - missionInvoicesCarouselPage.InvoiceIdsToReject.Count;
            btnValidate.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.validate", valid, mission.InvoicesCount);
            btnReject.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.reject");
            lblValidateTitle.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.titlevalidate");
            lblMessage.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.labelmessage");
            // When the start and end dates are equal, the label reads as a single date rather than
            // a period.
            if (mission.StartDate == mission.EndDate)
                lblPeriod.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.date");
            else
                lblPeriod.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.period");
            lblValue.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.value");
            lblValueLocalCurrency.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.value");

            lblValueToReimburse.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.valueToReimburse");
            lblValueToReimburseLocalCurrency.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.valueToReimburse");
            lblEmployee.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.employee");
            lblInvoiceCount.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.invoicecount");
            lblTags.Text = ViewModel.Current.Localization.GetLocalizedString("user.param.simpleTag");
            txtMessage.Placeholder = ViewModel.Current.Localization.GetLocalizedString("company.mission.validationMessage");
            lblException.Text = ViewModel.Current.Localization.GetLocalizedString("mission.validation.allowException");
            employeeCurrencyInfoLbl.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.InLocalCurrency");

            SetLableApprobationSummary();
        }

        public void SetLableApprobationSummary()
        {
            // Unlike the validate button, the arguments here are the rejected count first and then
            // the approved count. For example, 5 invoices with 2 rejected gives (2, 3).
            var valid = mission.InvoicesCount - missionInvoicesCarouselPage.InvoiceIdsToReject.Count;
            lblApprobationSummary.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.approbationSummary", missionInvoicesCarouselPage.InvoiceIdsToReject.Count, valid);
        }

        private void InitPageDetailByPlatform()
        {
            // Only Android and iOS get spacing or header changes; other platforms keep the XAML
            // defaults.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    layoutSwipeHeader.BackgroundColor = Constants.PrimaryColor;
                    lblValidateTitle.TextColor = Color.White;
                    RowSpacing.Height = 7;
                    RowSpacing2.Height = 7;
                    RowSpacing3.Height = 7;
                    break;
                case Device.iOS:
                    layoutSwipeHeader.BackgroundColor = Color.White;
                    // A font size of 0 keeps the title in the layout but makes it effectively
                    // invisible on iOS.
                    lblValidateTitle.FontSize = 0;
                    RowSpacing.Height = 2;
                    RowSpacing2.Height = 2;
                    RowSpacing3.Height = 2;
                    break;
                default:
                    break;
            }
        }

        public void ShowOrHideToReimburse(bool isVisible)
        {
            txtToReimburse.IsVisible = isVisible;
            lblValueToReimburse.IsVisible = isVisible;
            lblToReimburseCurrency.IsVisible = isVisible;

            if (isVisible)
            {
                // Formatted with mission.Currency, while the adjacent label shows the user's
                // currency.
                txtToReimburse.Text = mission.ValueToReimburse.TryProcessDecimalToString(ViewModel.Current, mission.Currency);
                lblToReimburseCurrency.Text = ViewModel.Current.User.Currency;
            }
            else
            {
                // Hiding also clears both texts, so showing again always re-reads
                // ValueToReimburse.
                txtToReimburse.Text = "";
                lblToReimburseCurrency.Text = "";
            }
        }

        private async void OnValidateButtonClicked(object sender, EventArgs args)
        {
            // The button stays disabled for the whole await, prompt included, which blocks
            // repeated submissions until the request or dialog finishes.
            btnValidate.IsEnabled = false;
            // A full approval needs no message; only a partial approval, with at least one
            // rejected invoice, requires one.
            if (missionInvoicesCarouselPage.InvoiceIdsToReject.Count != 0 && string.IsNullOrEmpty(txtMessage.Text))
            {
                await RequiredDescriptionPrompt(true);
            }
            else
            {
                await ValidateOrRejectMission(true, missionInvoicesCarouselPage.InvoiceIdsToReject);
            }
            btnValidate.IsEnabled = true;
        }

        /// <summary>
        /// A reject always requires a message and sends null as the rejected list. This button is
        /// not disabled while the request runs.
        /// </summary>
        private async void OnRejectButtonClicked(object sender, EventArgs args)
        {
            if (string.IsNullOrEmpty(txtMessage.Text))
            {
                await RequiredDescriptionPrompt(false);
            }
            else
            {
                await ValidateOrRejectMission(false, null);
            }
        }

        /// <summary>
        /// The prompt message key depends on doValidate, but the OK and Cancel texts are the same
        /// for both actions.
        /// </summary>
        private async Task RequiredDescriptionPrompt(bool doValidate)
        {
            var description = doValidate ? "company.mission.partialApprovePromptMessage" : "company.mission.rejectPromptMessage";

            var prompt = await UserDialogs.Instance.PromptAsync(new PromptConfig()
            {
                Message = ViewModel.Current.Localization.GetLocalizedString(description),
                OkText = ViewModel.Current.Localization.GetLocalizedString("company.mission.rejectPromptOkText"),
                CancelText = ViewModel.Current.Localization.GetLocalizedString("company.mission.rejectPromptCancelText")
            });

            // Cancel does nothing, and the user stays on the page with no request sent.
            if (prompt.Ok)
            {
                if (!string.IsNullOrWhiteSpace(prompt.Text))
                {
                    // Copying the answer into txtMessage matters because ValidateOrRejectMission
                    // reads the message from that field, not from the prompt.
                    txtMessage.Text = prompt.Text;
                    await ValidateOrRejectMission(doValidate, missionInvoicesCarouselPage.InvoiceIdsToReject);
                }
                else
                {
                    // OK with empty or whitespace-only text sends nothing and shows an error toast
                    // instead.
                    var message = ViewModel.Current.Localization.GetLocalizedString("company.mission.error.rejectMessage");
                    var toast = new ToastMessage(string.Empty, message, ToastState.Error);
                    ViewModel.Current.Device.QueueToastFormXamlPage(toast, this);
                }
            }
        }

        public async System.Threading.Tasks.Task ValidateOrRejectMission(bool doValidate, List<Guid> rejectedInvoiceIds)
        {
            // Disposing the loading dialog at the end of the using block also hides it on the
            // early return after a failure.
            using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
            {
                var response = await ViewModel.Current.UpdateMissionStatus(mission.Id, txtMessage.Text, doValidate, rejectedInvoiceIds);
                // On failure the server's user message is shown and the page stays open; on
                // success the page is popped.
                if (!response.IsSuccess)
                {
                    UserDialogs.Instance.Alert(response.UserMessage);
                    return;
                }

                ViewModel.NavigationService.GoBack();
            }
        }
    }
}
