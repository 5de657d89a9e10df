/*
 * Shows one invoice or mileage expense as a carousel page, where a reviewer approves or rejects it
 * and can change its billable flag. The constructor picks the mileage or the regular layout from
 * IsMileage, fills it, and wires taps on the footer, the guest list and the attached-file list.
 * The shared InvoiceIdsToReject set on the owning carousel page holds the approve/reject choice,
 * so a page rebuilt for the same invoice shows the same state. The approve, reject and footer
 * actions queue UpdateInvoiceIfNeeded, which saves the billable flag only when its checkbox
 * differs from the stored value, and then ask the carousel to advance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using System.Globalization;
using Bratera.Helpers;
using Bratera.Foundations.DotNetExtensions;
using Acr.UserDialogs;
using NoteDeFraisPortable.Model.PerDiem;
using Bratera.Service.Common.Model.Mileages;

namespace XamlForms
{
    public partial class InvoiceSwipeItem : ContentPage
    {
        /// <summary>
        /// Position given by the caller; fixed for the page's lifetime.
        /// </summary>
        internal readonly int invoiceIndex;
        /// <summary>
        /// Counter text shown as-is in txtNbInvoices; the caller formats it.
        /// </summary>
        private readonly string nbInvoices;
        /// <summary>
        /// Owning carousel: holds the shared reject set and moves between pages.
        /// </summary>
        private readonly MissionInvoicesCarouselPage missionInvoicesCarouselPage;

        public InvoiceSwipeItem(ExtendedInvoice invoice, int invoiceIndex, string nbInvoices, MissionInvoicesCarouselPage missionInvoicesCarouselPage)
        {
            InitializeComponent();
            this.nbInvoices = nbInvoices;
            this.invoiceIndex = invoiceIndex;
            this.missionInvoicesCarouselPage = missionInvoicesCarouselPage;
            InitPageDetailByPlatform();

            // SwipedInvoice must be set before LocaliseView and the rest of the constructor,
            // because they branch on IsMileage and read the invoice's fields.
            SwipedInvoice = invoice;
            LocaliseView();
            txtNbInvoices.Text = nbInvoices;

            // The reject set outlives this page, so an invoice already marked for rejection opens
            // in the rejected state.
            ChangeInvoiceState(missionInvoicesCarouselPage.InvoiceIdsToReject.Contains(SwipedInvoice.Id));

            // Only one of the two scroll views is made visible, and only its detail fields are
            // filled.
            if (invoice.IsMileage)
            {
                mileageScroll.IsVisible = true;
                InitMileageDetail();
            }
            else
            {
                invoiceScroll.IsVisible = true;
                IntInvoiceDetail(invoice.ToReimburse);
            }

            if (!SwipedInvoice.BrokenRules.IsNullOrEmpty())
            {
                imageInvoiceWarning.IsVisible = true;
                // Only the first broken rule decides whether the exception switch appears; any
                // further rules only raise the warning icon.
                BrokenRule brokenRule = SwipedInvoice.BrokenRules[0];
                if (brokenRule != null && brokenRule.RuleType == RuleType.InvoiceSetting && brokenRule.AllowExceptions == true && SwipedInvoice.IsValueToReimburseUpdated)
                {
                    exceptionStack.IsVisible = true;

                    // The switch starts on when the amount to reimburse equals the full value. For
                    // example, 50 to reimburse out of 50 gives on, and 30 out of 50 gives off.
                    switchException.IsToggled = invoice.ValueToReimburse == invoice.Value;

                    // The handler is attached after IsToggled is set, so setting the first state
                    // does not run SwitchException_Toggled.
                    switchException.Toggled += async (s, e) => await this.SwitchException_Toggled();
                }
                else
                {
                    exceptionStack.IsVisible = false;
                }
            }
            else
            {
                imageInvoiceWarning.IsVisible = false;
            }

            var footerTapGestureRecognizerr = new TapGestureRecognizer();

            footerTapGestureRecognizerr.Tapped += (a, b) => {
                // The billable update is queued on the main thread and not awaited, so
                // MoveToNextIfPossible runs without waiting for the save to finish.
                Device.InvokeOnMainThreadAsync(UpdateInvoiceIfNeeded);
                missionInvoicesCarouselPage.MoveToNextIfPossible();
            };

            this.footer.GestureRecognizers.Add(footerTapGestureRecognizerr);

            // Togle guest list
            var guestStackTapGestureRecognizer = new TapGestureRecognizer();

            guestStackTapGestureRecognizer.Tapped += (s, e) => ViewModel.NavigationService.ShowGuestsView(this.SwipedInvoice.Id);

            // Mileage and regular invoices have separate guest controls, so the stack, its label
            // and its value are chosen together by IsMileage.
            var guestsStackLayout = SwipedInvoice.IsMileage ? this.mileageGuestsStack : this.guestStack;

            var lblGuestsCountInvoice = SwipedInvoice.IsMileage ? this.lblMileageContactCount : this.lblContactCount;

            var txtGuestsCountInvoice = SwipedInvoice.IsMileage ? this.txtMileageContactCount : this.txtContactCount;

            guestsStackLayout.GestureRecognizers.Add(guestStackTapGestureRecognizer);

            // With no guests, the stack is disabled, the XAML count labels are hidden, and two new
            // labels show the title and a count of 0 using the page's MyTitleLabel and
            // MyValueLabel styles.
            if (SwipedInvoice.GuestsCount == 0)
            {
                guestsStackLayout.IsEnabled = false;

                lblGuestsCountInvoice.IsVisible = false;
                txtGuestsCountInvoice.IsVisible = false;

                var guestTitleLabel = new Label
                {
                    Text = ViewModel.Current.Localization.GetLocalizedString("invoice.swipeItem.guests"),
                    TranslationX = 0
                };

                var guestValueLabel = new Label
                {
                    Text = SwipedInvoice.GuestsCount.ToString(CultureInfo.CurrentCulture),
                    TranslationX = 84
                };

                guestTitleLabel.Style = (Style)Resources["MyTitleLabel"];
                guestValueLabel.Style = (Style)Resources["MyValueLabel"];

                guestsStackLayout.Children.Add(guestTitleLabel);
                guestsStackLayout.Children.Add(guestValueLabel);
            }
            else
            {
                guestsStackLayout.IsEnabled = true;
                lblGuestsCountInvoice.IsVisible = true;
                txtGuestsCountInvoice.IsVisible = true;
            }

            // Togle attached file list
            var attachedFilesStackTapGestureRecognizer = new TapGestureRecognizer();

            attachedFilesStackTapGestureRecognizer.Tapped += (s, e) => ViewModel.NavigationService.NavigateToAttachedFiles(this.SwipedInvoice, false, typeof(Invoice).FullName);

            // Same pattern as the guests: the attached-file controls are chosen by IsMileage.
            var attachedFilesStackLayout = SwipedInvoice.IsMileage ? this.mileageAttachedFilesStack : this.attachedFilesStack;

            var lblAttachedFilesCountInvoice = SwipedInvoice.IsMileage ? this.lblMileageAttachedFileCount : this.lblAttachedFileCount;

            var txtAttachedFilesCountInvoice = SwipedInvoice.IsMileage ? this.txtMileageAttachedFileCount : this.txtAttachedFileCount;

            attachedFilesStackLayout.GestureRecognizers.Add(attachedFilesStackTapGestureRecognizer);

            // With no attached files, the tap target is disabled and replaced by generated title
            // and 0-count labels, the same way as the guests block.
            if (SwipedInvoice.AttachedFilesCount == 0)
            {
                attachedFilesStackLayout.IsEnabled = false;

                lblAttachedFilesCountInvoice.IsVisible = false;

                txtAttachedFilesCountInvoice.IsVisible = false;

                var attachedFileTitleLabel = new Label
                {
                    Text = ViewModel.Current.Localization.GetLocalizedString("list.attached.file"),
                    TranslationX = 0
                };

                var attachedFileValueLabel = new Label { Text = SwipedInvoice.AttachedFilesCount.ToString(CultureInfo.CurrentCulture) };
                attachedFileValueLabel.TranslationX = 90;

                attachedFileTitleLabel.Style = (Style)Resources["MyTitleLabel"];
                attachedFileValueLabel.Style = (Style)Resources["MyValueLabel"];

                attachedFilesStackLayout.Children.Add(attachedFileTitleLabel);
                attachedFilesStackLayout.Children.Add(attachedFileValueLabel);
            }
            else
            {
                attachedFilesStackLayout.IsEnabled = true;

                lblAttachedFilesCountInvoice.IsVisible = true;

                txtAttachedFilesCountInvoice.IsVisible = true;
            }

            // Android makes both bottom-bar columns 120 wide and iOS makes them 100 wide; any
            // other platform keeps the widths set in XAML.
            if (Device.RuntimePlatform == Device.Android)
            {
                ColumnSwipeBottomBarHeightApprouve.Width = 120;
                ColumnSwipeBottomBarHeightReject.Width = 120;
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                ColumnSwipeBottomBarHeightApprouve.Width = 100;
                ColumnSwipeBottomBarHeightReject.Width = 100;
            }
        }

        /// <summary>
        /// Approves the invoice: saves any billable change, shows only the reject button, and
        /// removes the id from the shared reject set before advancing.
        /// </summary>
        private void OnValidateButtonClicked(object sender, EventArgs args)
        {
            Device.InvokeOnMainThreadAsync(UpdateInvoiceIfNeeded);

            btnValidate.IsVisible = false;
            btnReject.IsVisible = true;

            // Removing the id from the shared set is what records approval; ChangeInvoiceState
            // only updates this page.
            missionInvoicesCarouselPage.InvoiceIdsToReject.Remove(SwipedInvoice.Id);
            ChangeInvoiceState(false /* state approved */);

            // this is for moving to the next invoice 
            missionInvoicesCarouselPage.MoveToNextIfPossible();
        }

        /// <summary>
        /// Mirror of OnValidateButtonClicked. It adds the id to the shared reject set and shows
        /// only the validate button, so the user can switch back.
        /// </summary>
        private void OnRejectButtonClicked(object sender, EventArgs args)
        {
            Device.InvokeOnMainThreadAsync(UpdateInvoiceIfNeeded);

            btnReject.IsVisible = false;
            btnValidate.IsVisible = true;

            missionInvoicesCarouselPage.InvoiceIdsToReject.Add(SwipedInvoice.Id);
            ChangeInvoiceState(true /* state reject */);

            // this is for moving to the next invoice 
            missionInvoicesCarouselPage.MoveToNextIfPossible();
        }

        /// <summary>
        /// Saves the billable flag only when the checkbox for the current layout differs from
        /// SwipedInvoice.IsBillable. For a regular invoice stored as billable with its box still
        /// checked, it returns without any call.
        /// </summary>
        private async Task UpdateInvoiceIfNeeded()
        {
            if (SwipedInvoice == null)
            {
                return;
            }

            // on invoice or on mileage, is the billable changed?
            if (!SwipedInvoice.IsMileage && this.SwipedInvoice.IsBillable == this.billableCheckbox.IsChecked)
            {
                return;
            }
            if (SwipedInvoice.IsMileage && this.SwipedInvoice.IsBillable == this.billableMileageCheckbox.IsChecked)
            {
                return;
            }

            // Without the static MissionJoin there is no user id to send, so the change is dropped
            // without notice. Device.BeginInvokeOnMainThread is passed so that the update can run
            // its UI work on the main thread.
            if (MissionInvoicesCarouselPage.MissionJoin != null)
            {
                await ViewModel.Current.TryUpdateInvoiceBillable(this.SwipedInvoice, MissionInvoicesCarouselPage.MissionJoin.User_Id, SwipedInvoice.IsMileage ? this.billableMileageCheckbox.IsChecked : this.billableCheckbox.IsChecked, Device.BeginInvokeOnMainThread);
            }
        }

        /// <summary>
        /// Returns the raw nullable state of the regular invoice checkbox, whichever layout is
        /// showing.
        /// </summary>
        public bool? IsBillableCkeckedForInvoice()
        {
            return this.billableCheckbox.IsChecked;
        }

        /// <summary>
        /// Returns the nullable state of the mileage checkbox, whichever layout is showing.
        /// </summary>
        public bool? IsBillableCheckedForMileage()
        {
            return this.billableMileageCheckbox.IsChecked;
        }

        /// <summary>
        /// Sets caption texts for the layout that matches IsMileage. The reimbursement, project and
        /// button captions are set in both cases because both layouts use them.
        /// </summary>
        private void LocaliseView()
        {
            if (this.SwipedInvoice.IsMileage)
            {
                lblMileageValue.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.value");
                lblPeriod.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.period");
                lblMileageDescription.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.description");
                lblDistance.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.Distance");
                lblTotalDistance.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.totalDistance");
                txtMileageBillable.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.billable");
                lblMileageContactCount.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.swipeItem.guests");
                lblMileageAttachedFileCount.Text = ViewModel.Current.Localization.GetLocalizedString("list.attached.file");
            }
            else
            {
                lblValue.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.value");
                lblPaymentInstrument.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.paymentInstrument");
                lblVat.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.vatRate");
                lblDescription.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.description");
                lblCategory.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.category");
                lblLocation.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.location");
                lblDate.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.date");
                txtBillable.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.billable");
                lblAllowException.Text = ViewModel.Current.Localization.GetLocalizedString("exception.invoice.allowException");
                lblContactCount.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.swipeItem.guests");
                lblAttachedFileCount.Text = ViewModel.Current.Localization.GetLocalizedString("list.attached.file");
            }
            // The chained assignment gives the invoice and mileage "to reimburse" labels the same
            // string.
            this.lblToReimburse.Text = this.lblToReimburseMileage.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.toReimburse");
            lblProject.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.project");
            lblMileageProject.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.project");
            btnReject.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.reject");
            btnValidate.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.approveButtonTitle");
            this.lblToReimburseLocalCurrency.Text = this.lblToReimburseLocalCurrencyMileage.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.InLocalCurrency");
        }

        /// <summary>
        /// Rebuilds the step list only when steps exist; otherwise StackSteps keeps its current
        /// children.
        /// </summary>
        private void InitTripSteps(MileageExpenses mileage)
        {
            if(mileage.TripSteps.IsNullOrEmpty() == false)
            {
                TripStepsMobileHelper tripStepsHelper = new TripStepsMobileHelper(ViewModel.Current);
                List<PerdiemOrMileageTripStep> mileageTripSteps = tripStepsHelper.GetMileageTripSteps(mileage.TripSteps);

                // Clearing first keeps a repeat call from adding the rows twice.
                this.StackSteps.Children.Clear();
                foreach (PerdiemOrMileageTripStep mileageTripStep in mileageTripSteps)
                {
                    var stepRow = CreateStepRow(mileageTripStep);
                    this.StackSteps.Children.Add(stepRow);
                }
            }
        }

        private void ShowOrHideMissionOrderTripIsDifferentThanMileageTripWarning(MileageExpenses mileage)
        {
            // The warning shows only when the mission-order check is enabled and the mileage trip
            // differs from the mission-order trip.
            missionOrderTripIsDifferentThanMileageTripWarning.IsVisible = ViewModel.Current.ShouldCheckMissionOrderSyncValidity() && MileageHelpers.IsMileageTripDifferentFromMissionOrderTrip(mileage);
        }

        private void ShowMissionOrderTripIsDifferentThanMileageTripWarning(object sender, EventArgs e)
        {
            CommonView.ShowMissionOrderTripIsDifferentThanMileageTripWarning();
        }

        /// <summary>
        /// Fills the mileage layout. The trip steps and the trip warning need the mileage expense;
        /// the other fields use fallbacks when it is null.
        /// </summary>
        private void InitMileageDetail()
        {
            var mieagleExpense = SwipedInvoice.GetMileageExpenses();

            if (mieagleExpense != null)
            {
                InitTripSteps(mieagleExpense);
                ShowOrHideMissionOrderTripIsDifferentThanMileageTripWarning(mieagleExpense);
            }

            // The period runs from the mileage StartPeriod to the invoice date. With no mileage
            // expense it is left empty.
            txtPeriod.Text = mieagleExpense != null ?
                (mieagleExpense.StartPeriod.Value.ToLocalizedShortDateString() + " - " + SwipedInvoice.DateInvoice.Value.ToLocalizedShortDateString())
                : string.Empty;

            txtMileageValue.Text = ViewModel.Current.TryProcessDecimalToString(SwipedInvoice.Value ?? decimal.Zero, SwipedInvoice.Currency);

            txtMileageContactCount.Text = SwipedInvoice.GuestsCount.ToString(CultureInfo.CurrentCulture);

            txtMileageAttachedFileCount.Text = SwipedInvoice.AttachedFilesCount.ToString(CultureInfo.CurrentCulture);

            // The regular layout's attached-file count is also filled here, although the mileage
            // layout is the one shown.
            txtAttachedFileCount.Text = SwipedInvoice.AttachedFilesCount.ToString(CultureInfo.CurrentCulture);

            billableMileageCheckbox.IsChecked = SwipedInvoice.IsBillable;

            this.imgTagsMileage.IsVisible = SwipedInvoice.HasTags;

            var distanceUnit = SettingsHelpers.GetDistanceUnit(ViewModel.Current.CompanySettings, ViewModel.Current.User.UserConfigurationSettings);

            // The stored distance is in kilometres and is converted only when the user's unit is
            // not Km. With no mileage expense it is 0.
            var distance = mieagleExpense != null ? (distanceUnit == Bratera.Service.Common.Model.Mileages.DistanceUnitEnum.Km ?
                              mieagleExpense.Distance : MileageHelpers.ConvertDistanceFromKmToMile(mieagleExpense.Distance))
                : decimal.Zero;

            // Negative distances become 0, and Convert.ToInt32 rounds before dividing. For
            // example, 125.6 becomes 126, and with Occurence 2 this gives 63 per trip.
            var distancePerDay = mieagleExpense != null ? Convert.ToInt32(Math.Max(decimal.Zero, distance)) / mieagleExpense.Occurence : 0;

            txtDistance.Text = ViewModel.Current.Localization.GetLocalizedString("company.mission.mileageDistance", mieagleExpense?.Occurence, distancePerDay);

            // The total is shown to three decimals and without a sign. For example, -12.34567
            // shows as 12.346.
            txtDistanceTotal.Text = ViewModel.Current.TryProcessDecimalToString(Math.Abs(Math.Round(distance, 3)));

            txtUnitDistance.Text = distanceUnit == Bratera.Service.Common.Model.Mileages.DistanceUnitEnum.Km ? Constants.KmDistanceUnitStr : Constants.MiDistanceUnitStr;

            // A named project is shown with the view's visibility left as set in XAML. Otherwise
            // ShouldDisplayProjectToUser decides visibility and a "none" caption is shown.
            if (this.SwipedInvoice.Project != null && !string.IsNullOrEmpty(this.SwipedInvoice.Project.Name))
            {
                txtMileageProject.Text = this.SwipedInvoice.Project.Name;
            }
            else
            {
                this.viewMileageProject.IsVisible = ViewModel.Current.ShouldDisplayProjectToUser(this.SwipedInvoice);
                txtMileageProject.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.form.noneProject");
            }
            viewMileageBillable.IsVisible = SettingsHelpers.HasBillable(ViewModel.Current.CompanySettings);

            // Falls back from ValueToReimburse to ValueInCurrency and then to 0, and always
            // formats in the user's currency.
            this.txtValueToReimburseMileage.Text = ViewModelHelpers.TryProcessDecimalToString(ViewModel.Current, SwipedInvoice.ValueToReimburse ?? SwipedInvoice.ValueInCurrency ?? 0, ViewModel.Current.User.Currency);

            // When both amounts exist and differ, the label adds the full amount after a slash,
            // roughly "/ 50 EUR" beside 40 to reimburse. Otherwise it shows only the currency
            // code.
            this.lblValueToReimburseMileage.Text = SwipedInvoice.ValueToReimburse.HasValue && SwipedInvoice.ValueInCurrency.HasValue && SwipedInvoice.ValueToReimburse.Value != SwipedInvoice.ValueInCurrency.Value
                ? "/ " + ViewModel.Current.TryProcessDecimalToString(SwipedInvoice.ValueInCurrency ?? decimal.Zero, ViewModel.Current.User.Currency) + " " + ViewModel.Current.User.Currency : ViewModel.Current.User.Currency;

            if (!SwipedInvoice.Currency.Equals(ViewModel.Current.User.GetLocalCurrency()))
            {
                // The mileage is expressed in a different currency than the user's currency

                this.valueToReimburseInLocalCurrencyMileage.IsVisible = true;
                // Shows the precomputed local-currency string with its currency code.
                this.txtValueToReimburseInLocalCurrencyMileage.Text = SwipedInvoice.ValueInLocalCurrencyStr + " " + SwipedInvoice.LocalCurrency;
            }
            else
            {
                this.valueToReimburseInLocalCurrencyMileage.IsVisible = false;
            }

            // Runs last, after the rest of the mileage fields are filled.
            this.ShowOrHideMileageDistanceModifiedWarning();
        }

        /// <summary>
        /// Returns an icon only for a named step marked as a user or company favourite, and null
        /// otherwise. The user favourite wins when both flags are set.
        /// </summary>
        private Image GetFavoritePlaceIcon(Bratera.Service.Common.GoogleMapsData step)
        {
            Image imgFavorite = null;

            if (step != null && string.IsNullOrWhiteSpace(step.Name) == false)
            {
                if (step.IsUserFavorite || step.IsCompanyFavorite)
                {
                    imgFavorite = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HeightRequest = 20,
                        WidthRequest = 20
                    };



                    var imageFavoritePath = step.IsUserFavorite ? "user_favorite_adress.png" : "company_favorite_adress.png";
                  

                    // Android loads the file by its bare name; other platforms look under the
                    // Misc/ folder.
                    imgFavorite.Source = ImageSource.FromFile(Device.RuntimePlatform == Device.Android ? imageFavoritePath : "Misc/" + imageFavoritePath);


                }
            }
            return imgFavorite;
        }
        /// <summary>
        /// Shows the invoice's tags as text in an alert with a localized title.
        /// </summary>
        private void OnShowTagsPopUp(object sender, EventArgs args)
        {
            UserDialogs.Instance.Alert(
                    SwipedInvoice.GetTagsListStr(),
                    ViewModel.Current.Localization.GetLocalizedString("invoice.form.simpleTag"));
        }

        /// <summary>
        /// Item1 is the notification type and picks the red error icon for Error and the warning
        /// icon for any other value. Item2 alone decides visibility.
        /// </summary>
        private void ShowOrHideImageFeaturesErrorOrWarning()
        {
            var imageFeaturesInfo = SwipedInvoice.GetImageFeaturesInfoNotificationTypeAndVisibility()
                ;

            if (imageFeaturesInfo.Item1.HasValue)
            {
                imageFeatures.Source = imageFeaturesInfo.Item1.Value == NotificationType.Error ? "ic_error_red.png" : "ic_warning.png";

                this.imageFeatures.IsVisible = imageFeaturesInfo.Item2;
            }
            else
            {
                // With no notification type the icon source is not changed; only visibility is
                // applied.
                this.imageFeatures.IsVisible = imageFeaturesInfo.Item2;
            }
        }

        private void ShowImageFeaturesInfo(object sender, EventArgs e)
        {
            // Opens the notification message screen with the image-feature details. A null
            // SwipedInvoice passes null.
            ViewModel.NavigationService.NavigateTo("NotificationMessagesXamlForm", this.SwipedInvoice?.GetImageFeaturesInfo());
        }

        private void ShowOrHideMileageDistanceModifiedWarning()
        {
            // Visibility depends on whether the mileage distance was modified.
            mileageDistanceModifiedWarning.IsVisible = MileageHelpers.IsMileageDistanceModified(ViewModel.Current, SwipedInvoice);
        }

        private void ShowMileageDistanceModifiedWarning(object sender, EventArgs e)
        {
            CommonView.ShowMileageDistanceModifiedWarning(SwipedInvoice);
        }

        private void ShowOrHideDuplicatedInvoiceWarning()
        {
            // Visible only when Duplicates is non-null and has items. A null list gives null,
            // which does not equal false, so the warning stays hidden.
            duplicatedInvoiceWarning.IsVisible = SwipedInvoice?.Duplicates?.IsNullOrEmpty() == false;
        }
    }
}
