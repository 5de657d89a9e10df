/*
 * Fills in and drives the detail page for one expense invoice held in SwipedInvoice, which must be
 * set before IntInvoiceDetail or OnAppearing runs because both read it without a null check.
 * IntInvoiceDetail copies the invoice's fields into the page controls and picks fallbacks for
 * missing values. It then attaches the photo tap handler, computes the amount to reimburse and
 * calls the warning helpers. Event handlers show alerts for duplicates, broken rules and billable
 * projects or open the photo viewer, and ChangeInvoiceState swaps the approval badge and buttons.
 * OnAppearing rebinds the page to the invoice, and Clean detaches binding and content.
 */
using Acr.UserDialogs;
using Bratera.Common.Taxes;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceSwipeItem : ContentPage
    {
        /// <summary>
        /// Invoice shown by this page; every method here reads it, so it has to be assigned before
        /// the page is filled or displayed.
        /// </summary>
        public ExtendedInvoice SwipedInvoice;
        
        /// <summary>
        /// Handle duplicated case clicked event
        /// </summary>
        void ShowDuplicatedInvoiceWarning(object sender, EventArgs e)
        {
            // Forwards the tap to the parameterless overload so the same alert can also be raised
            // from code without event arguments.
            ShowDuplicatedInvoiceWarning();
        }

        private void ShowDuplicatedInvoiceWarning()
        {
            // Both strings come from the shared localization service; the alert uses the
            // description as its message and the title as its heading.
            string message = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.duplicated.warning.description");
            string title = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.duplicated.warning.title");

            UserDialogs.Instance.Alert(message, title);
        }

        /// <summary>
        /// Handle the displaying of the invoice details
        /// </summary>
        private void IntInvoiceDetail(bool? isInvoiceToReimburse)
        {
            if (SwipedInvoice.Category != null)
            {
                txtCategory.Text = SwipedInvoice.Category.Name;
            }
            else
            {
                txtCategory.Text = "";
            }

            // A project without a name is treated like no project, and the placeholder text is
            // shown instead.
            if (SwipedInvoice.Project != null && !string.IsNullOrEmpty(SwipedInvoice.Project.Name))
            {
                txtProject.Text = SwipedInvoice.Project.Name;
            }
            else
            {
                // The project row stays visible only when the invoice has a project object or the
                // carousel reports at least one project; with no project and projectsCount 0 it is
                // hidden. When a named project exists, this branch is skipped and visibility is
                // left as laid out.
                viewProject.IsVisible = (SwipedInvoice.Project != null || MissionInvoicesCarouselPage.projectsCount > 0) ? true : false;
                txtProject.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.form.noneProject");
            }

            // The billable row depends only on company settings, not on the invoice or its
            // project.
            viewBillable.IsVisible = NoteDeFraisPortable.Model.ViewModel.Current.CompanySettings.HasBillable();           

            if (SwipedInvoice.PaymentInstrument != null)
            {
                // An instrument with a blank name falls back to the view model's default
                // instrument for the reimbursable flag; the ?. leaves the label null if no default
                // comes back.
                if (!string.IsNullOrWhiteSpace(SwipedInvoice.PaymentInstrument.Name))
                {
                    txtPaymentInstrument.Text = SwipedInvoice.PaymentInstrument.GetPaymentInstrumentFullName(SwipedInvoice);
                }
                else
                {
                    txtPaymentInstrument.Text = NoteDeFraisPortable.Model.ViewModel.Current.GetDefaultOrEmptyPaymentInstrument(isInvoiceToReimburse)?.GetPaymentInstrumentFullName(SwipedInvoice);
                }
            }
            else
            {
                txtPaymentInstrument.Text = "";
            }

            // The invoice date is preferred, and the creation date is shown when the invoice date
            // string is null or empty.
            txtDate.Text = !string.IsNullOrEmpty(SwipedInvoice.DateInvoiceStr) ? SwipedInvoice.DateInvoiceStr : SwipedInvoice.DateCreationStr;

            if (SwipedInvoice.Value.HasValue)
            {
                txtValue.Text = NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(SwipedInvoice.Value.Value, SwipedInvoice.Currency);
            }
            else
            {
                txtValue.Text = "";
            }
            // The local-currency amount is hidden when any of three things holds: the invoice
            // currency equals the user currency, no local value exists, or the user currency
            // equals the local currency. For example, an invoice in USD for a EUR user with GBP as
            // local currency and a value present shows the amount, formatted with
            // OwnerLocalCurrency.
            if (SwipedInvoice.Currency.Equals(NoteDeFraisPortable.Model.ViewModel.Current.User.Currency) || !SwipedInvoice.ValueInLocalCurrency.HasValue || NoteDeFraisPortable.Model.ViewModel.Current.User.Currency.Equals(SwipedInvoice.LocalCurrency))
            {
                HideValueInLocalCurrencySection();
            }
            else
            {
                txtValueToReimburseInLocalCurrency.Text = NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(SwipedInvoice.ValueInLocalCurrency.Value, SwipedInvoice.OwnerLocalCurrency);
            }

            // Counts use the current culture, so digits follow the device locale.
            txtContactCount.Text = SwipedInvoice.GuestsCount.ToString(CultureInfo.CurrentCulture);
            txtAttachedFileCount.Text = SwipedInvoice.AttachedFilesCount.ToString(CultureInfo.CurrentCulture);

            txtLocation.Text = SwipedInvoice.CountryAndCity;

            imgTags.IsVisible = SwipedInvoice.HasTags;

            VAT vat = SwipedInvoice.GetVAT();
            // A missing VAT record is displayed as zero in the invoice currency rather than left
            // blank.
            txtVat.Text = NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(vat?.GetComputedTVA() ?? 0, SwipedInvoice.Currency);

            billableCheckbox.IsChecked = SwipedInvoice.IsBillable;

            // The placeholder image starts hidden and is shown only when the invoice has no photo.
            imgInvoice.IsVisible = false;

            if (!SwipedInvoice.HasPhoto)
            {
                imgInvoice.IsVisible = true;
            }
            else if (SwipedInvoice.HasPhoto)
            {
                // Tapping the picture routes to OpenImage, which opens the viewer for the photo.
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                { 
                    OpenImage(s, e); 
                };
                invoicepicture.GestureRecognizers.Add(tapGestureRecognizer);
                
                // On iOS the ImageUrl string is assigned directly as the source. On Android the
                // file bytes are read through GetFileAsync, waiting on Result, and wrapped in a
                // MemoryStream whenever the stream factory runs. Other platforms leave the source
                // unset.
                if (Device.RuntimePlatform == Device.iOS)
                    invoicepicture.Source = SwipedInvoice.ImageUrl;
                else if (Device.RuntimePlatform == Device.Android)
                    invoicepicture.Source = ImageSource.FromStream(() => new MemoryStream(SwipedInvoice.ImageUrl.GetFileAsync()?.Result));

                // Frame padding and background are removed and its width fixed so the photo fills
                // the frame.
                AdaptImageFrameForDisplayingInvoiceImage();

                invoicepicture.IsVisible = true;
            }

            // The reimbursement header and value are shown whichever photo branch ran above.
            headerToReimburse.IsVisible = true;
            this.valueToReimburse.IsVisible = true;

            // The reimbursable amount is computed in the user's currency after subtracting what
            // was already deducted from an advance, and is displayed in that currency.
            decimal valueToReimburse = SwipedInvoice.GetValueToReimburseInCurrencyWithDeductedValueSubstraction(SwipedInvoice.DeductedValueFromAdvanceInCurrency, NoteDeFraisPortable.Model.ViewModel.Current.User.Currency);
            txtValueToReimburse.Text = NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(valueToReimburse, NoteDeFraisPortable.Model.ViewModel.Current.User.Currency);


            // The label adds the full converted value only when the reimbursement differs from it.
            // ValueToReimburse 80 and ValueInCurrency 100 give "/ " plus the formatted 100 and the
            // user currency. Equal values, or a missing one, give just the user currency.
            lblValueToReimburse.Text = SwipedInvoice.ValueToReimburse.HasValue && SwipedInvoice.ValueInCurrency.HasValue && SwipedInvoice.ValueToReimburse.Value != SwipedInvoice.ValueInCurrency.Value
                ? "/ " + NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(SwipedInvoice.ValueInCurrency ?? 0, NoteDeFraisPortable.Model.ViewModel.Current.User.Currency) + " " + NoteDeFraisPortable.Model.ViewModel.Current.User.Currency
                : NoteDeFraisPortable.Model.ViewModel.Current.User.Currency;

            // Warnings are refreshed after all fields are set, and the image feature check runs on
            // Android only.
            ShowOrHideDuplicatedInvoiceWarning();
            if (Device.RuntimePlatform == Device.Android)
            {
                ShowOrHideImageFeaturesErrorOrWarning();
            }
        }

        private void AdaptImageFrameForDisplayingInvoiceImage()
        {
            imageFrame.Padding = 0;
            imageFrame.WidthRequest = 150;
            imageFrame.BackgroundColor = Color.Transparent;
        }

        private void HideValueInLocalCurrencySection()
        {
            // The chained assignment sets all four parts of the local-currency section to false in
            // one statement.
            lblValueToReimburseInLocalCurrency.IsVisible = txtValueToReimburseInLocalCurrency.IsVisible = lblToReimburseLocalCurrency.IsVisible  = currencySeparator.IsVisible = false;
        }

        private Grid CreateStepRow(PerdiemOrMileageTripStep tripStep)
        {
            // Three columns: the step title sized to its content, the address taking the remaining
            // width, and a fixed 20-unit slot for the optional favorite icon.
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(20) }
                }
            };

            grid.Children.Add(new Label
            {
                Style = Resources.FirstOrDefault(e => e.Key.Equals("MyTitleLabel")).Value as Style,
                Text = tripStep.Title,
                LineBreakMode = LineBreakMode.NoWrap,
                FontAttributes = FontAttributes.Bold
            }, 0, 0);

            grid.Children.Add(new Label
            {
                Style = Resources.FirstOrDefault(e => e.Key.Equals("MyValueLabel")).Value as Style,
                Text = tripStep.TripStep.GoogleMapsData.NameWithFullAddress,
                FontAttributes = FontAttributes.Bold
            }, 1, 0);

            // The icon column stays empty when GetFavoritePlaceIcon returns null.
            Image favoritePlaceIcon = GetFavoritePlaceIcon(tripStep.TripStep.GoogleMapsData);
            if (favoritePlaceIcon != null)
            {
                grid.Children.Add(favoritePlaceIcon, 2, 0);
            }

            return grid;
        }

        private void InitPageDetailByPlatform()
        {
            // Android gets a colored header with a white mission title and 50-unit rows; iOS gets
            // a white header and a mission title with font size zero.
            if (Device.RuntimePlatform == Device.Android)
            {
                layoutSwipeHeader.BackgroundColor = Constants.PrimaryColor;
                lblMissionName.TextColor = Color.White;
                // Gérer la différence entre les champs selon la plateforme
                categoryProjectRow.Height = 50;
                paymentInstrumentDateRow.Height = 50;
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                layoutSwipeHeader.BackgroundColor = Color.White;
                lblMissionName.FontSize = 0;
            }
        }
        void ShowWarning(object sender, EventArgs e)
        {
            DisplayBrokenRules();
        }

        public void DisplayBrokenRules()
        {
            // Only the first broken rule is reported. Its description becomes the message and its
            // name the title, or the name is shown alone when there is no description.
            if (!SwipedInvoice.BrokenRules.IsNullOrEmpty())
            {
                var brokenRule = SwipedInvoice.BrokenRules.FirstOrDefault();
                if (brokenRule.Description != null)
                {
                    UserDialogs.Instance.Alert(brokenRule.Description, brokenRule.Name);
                }
                else
                {
                    UserDialogs.Instance.Alert(brokenRule.Name);
                }
            }
        }

        void ShowHelpBillableProject(object sender, EventArgs e)
        {
            // Help appears only when the invoice has a project that does not allow billing;
            // otherwise the tap does nothing.
            if (SwipedInvoice.Project != null && !SwipedInvoice.Project.HasBillable)
            {
                UserDialogs.Instance.Alert(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("company.mission.invoice.billable"));
            }
        }

        /// <summary>
        /// Lire la photo de la facture
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void OpenImage(object sender, EventArgs args)
        {
            // The view is tracked as an analytics event before the photo check, so taps on
            // invoices without a photo are counted too.
            NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("ImageView.Invoice.SwipeItem");
            if (SwipedInvoice.HasPhoto)
            {
                ViewModel.NavigationService.ShowImageView(SwipedInvoice.ImageUrl, SwipedInvoice);
            }
        }

        public void ChangeInvoiceState(bool isRejected)
        {
            // A rejected invoice shows the rejected badge and offers only Validate; otherwise the
            // to-approve badge offers only Reject. Invoice and mileage labels are updated together
            // so either layout shows the same state.
            if (isRejected)
            {
                lblInvoiceState.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("company.mission.rejectedInvoice");
                lblMileageaState.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("company.mission.rejectedInvoice");
                lblInvoiceStateLayout.BackgroundColor = Color.FromHex("#fe0000");
                lblMileageaStateLayout.BackgroundColor = Color.FromHex("#fe0000");

                btnReject.IsVisible = false;
                btnValidate.IsVisible = true;
            }
            else
            {
                lblInvoiceState.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("company.mission.ToApprove");
                lblMileageaState.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("company.mission.ToApprove");
                lblInvoiceStateLayout.BackgroundColor = Color.FromHex("#39b55d");
                lblMileageaStateLayout.BackgroundColor = Color.FromHex("#39b55d");

                btnReject.IsVisible = true;
                btnValidate.IsVisible = false;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Unbind the contents. This is to make sure nothing is improperly running on the BindingConext
        /// </summary>
        public void Clean()
        {
            // Clearing the binding context and content detaches the invoice and the child views
            // from the page.
            this.BindingContext = null;
            this.Content = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Rebinding on each appearance keeps the XAML bindings on the current SwipedInvoice;
            // an empty mileage description then gets the localized placeholder.
            BindingContext = SwipedInvoice;
            if (string.IsNullOrEmpty(txtMileageDescription.Text))
                txtMileageDescription.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("company.mission.descriptionEmpty");

            // Both image rows get the same 200-unit height.
            var imageHeight = 200;
            rowMileageImage.Height = imageHeight;
            rowImage.Height = imageHeight;
        }

        async Task SwitchException_Toggled()
        {
            // Turning the switch on needs no confirmation; only switching it off asks the user.
            if (switchException.IsToggled)
            {
                return;
            }

            // The prompt has no title and localized yes/no buttons.
            bool result = await UserDialogs.Instance.ConfirmAsync(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("company.mission.reject.exceptionRequest"), null, NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("choice.yes"), NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("choice.no"));

            if (result)
            {
                // Reached only when the switch was off at entry, so unless it changed during the
                // prompt the computed reimbursement is chosen. That value is displayed and sent to
                // the update with the mission user id and the inverted switch state, and the page
                // then navigates back.
                var value = switchException.IsToggled ? SwipedInvoice.Value : SwipedInvoice.ValueToReimburseComputed;
                txtValueToReimburse.Text = NoteDeFraisPortable.Model.ViewModel.Current.TryProcessDecimalToString(value.Value);
                await NoteDeFraisPortable.Model.ViewModel.Current.TryUpdateInvoiceValueToRiemburse(SwipedInvoice, MissionInvoicesCarouselPage.MissionJoin.User_Id, value, Device.BeginInvokeOnMainThread, !switchException.IsToggled);
                ViewModel.NavigationService.GoBack();
            }
            else
            {
                // Declining flips the switch back to the state it had before the user toggled it.
                switchException.IsToggled = !switchException.IsToggled;
            }
        }
    }
}
