/*
 * Shows a mission's invoices as swipeable pages followed by one validation page, creating pages
 * lazily in a window around the current one. The invoices and mission come from static fields that
 * must be set before construction, and the constructor builds the first window from index 0. Each
 * page change saves the billable checkbox of the page just left. It then updates, on the main
 * thread, the navigation bar title and warning buttons and extends the window around the new
 * invoice. Children stay a run of invoice pages in index order, closed by the validation page once
 * the last invoice is reached.
 */
namespace XamlForms
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using Acr.UserDialogs;
	using Bratera.Helpers;
	using Newtonsoft.Json;
	using NoteDeFraisPortable;
	using NoteDeFraisPortable.Model;
	using NoteDeFraisPortable.WebService;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Bratera.Foundations.DotNetExtensions;

	public class MissionInvoicesCarouselPage : CustomCarouselPage
    {

        /// <summary>
        /// Static state read by the constructor and page methods, so it must be set before the page
        /// is created; MissionJoin supplies the mission id and the user id passed to the billable
        /// update.
        /// </summary>
        public static MissionsJoinUsersOutput MissionJoin;
        /// <summary>
        /// Invoices in page order; a page's invoiceIndex indexes this list, and an index equal to
        /// Count stands for the validation page.
        /// </summary>
        public static List<ExtendedInvoice> Invoices;
        public static int projectsCount;

        public double? mileageImageHeight;

        public double? invoiceImageHeight;

        /// <summary>
        /// True between OnAppearing and OnDisappearing; while false, LoadSwipeItems clears the
        /// title and warning buttons instead of showing the current page's.
        /// </summary>
        public bool isAppeared = false;

        /// <summary>
        /// Compared with Invoices.Count to decide whether the validation page shows its buttons.
        /// </summary>
        public List<Guid> InvoiceIdsToReject;

        /// <summary>
        /// Forward loading covers the current invoice plus four more; backward loading reaches five
        /// invoices back.
        /// </summary>
        private const int itemsToPreload = 5;

        /// <summary>
        /// The invoice page shown before the current change, whose checkbox state is saved when the
        /// user swipes away; null while the validation page is showing.
        /// </summary>
        public InvoiceSwipeItem previousInvoiceSwipeItem;

        /// <summary>
        /// Static, so LoadSwipeItems calls from every instance are serialized while they read and
        /// insert children.
        /// </summary>
        private static object objectToLock = new object();

        public MissionInvoicesCarouselPage()
        {
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(MissionInvoicesCarouselPage), new Dictionary<string, string>()
            {
                {"MissionId", MissionJoin.Id.ToString() },
            });
            // The loading dialog stays up while the first window is built: invoices 0 to 4, plus
            // the validation page when there are at most four invoices.
            using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
            {
                this.BackgroundColor = Color.White;
                InvoiceIdsToReject = new List<Guid>();
                this.PreLoadSwipeItems(0);
            }
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            var currentInvoiceSwipeItem = this.CurrentPage as InvoiceSwipeItem;

            // Saves the page being left before the reference is replaced; the update is posted to
            // the main thread and not awaited.
            if (previousInvoiceSwipeItem is InvoiceSwipeItem leftInvoiceSwipeItem)
                Device.InvokeOnMainThreadAsync(() => UpdateInvoiceIfNeeded(leftInvoiceSwipeItem));
            if (currentInvoiceSwipeItem != null)
                previousInvoiceSwipeItem = currentInvoiceSwipeItem;
            else
                previousInvoiceSwipeItem = null;

            // On Android the reload is queued to the main thread from a thread-pool task;
            // elsewhere it is queued directly.
            if (Device.RuntimePlatform == Device.Android)
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                        this.LoadSwipeItems());
                });
            else
                Device.BeginInvokeOnMainThread(() =>
                    this.LoadSwipeItems()
                    );

        }

        /// <summary>
        /// Compares the stored IsBillable with the checkbox matching the invoice kind (mileage or
        /// regular) and calls the update only when they differ, e.g. stored true with the box
        /// unchecked sends false for MissionJoin's user.
        /// </summary>
        async Task UpdateInvoiceIfNeeded(InvoiceSwipeItem invoiceSwipedItem)
        {
            if (!invoiceSwipedItem.SwipedInvoice.IsMileage && invoiceSwipedItem.SwipedInvoice.IsBillable == invoiceSwipedItem.IsBillableCkeckedForInvoice())
                return;
            if (invoiceSwipedItem.SwipedInvoice.IsMileage && invoiceSwipedItem.SwipedInvoice.IsBillable == invoiceSwipedItem.IsBillableCheckedForMileage())
                return;
            await ViewModel.Current.TryUpdateInvoiceBillable(invoiceSwipedItem.SwipedInvoice, MissionJoin.User_Id, invoiceSwipedItem.SwipedInvoice.IsMileage ? invoiceSwipedItem.IsBillableCheckedForMileage() : invoiceSwipedItem.IsBillableCkeckedForInvoice(), Device.BeginInvokeOnMainThread);


        }

        private void LoadSwipeItems()
        {
            lock (objectToLock)
            {
                var currentIndex = this.Children.IndexOf(this.CurrentPage);
                var currentInvoiceSwipeItem = this.CurrentPage as InvoiceSwipeItem;
                // Null when the current page is the validation page, which selects the second
                // branch below.
                int? invoiceIndex = currentInvoiceSwipeItem?.invoiceIndex;
                if (this.isAppeared && invoiceIndex != null)
                {//we are displaying a invoice
                    ViewModel.NavigationService.ChangeNavigationBarTitle(Invoices[invoiceIndex.Value].Name);
                    this.ShowOrHideSwipedInvoiceWarning(invoiceIndex.Value, true);
                }
                else if (this.isAppeared && invoiceIndex == null)
                {//we are displaying a validate invoice
                    ViewModel.NavigationService.ChangeNavigationBarTitle(ViewModel.Current.Localization.GetLocalizedString(ViewModel.Current.Localization.GetLocalizedString("company.mission.titlevalidate")));
                    this.ShowOrHideSwipedInvoiceWarning(0, false);
                    // Buttons show only while fewer invoices are marked for rejection than exist:
                    // with 3 invoices and 3 ids to reject they are hidden.
                    if (this.Children[currentIndex] is ValidateMissionSwipeItem validateMissionSwipeItem)
                        validateMissionSwipeItem.ChangeButttonsVisibility(this.InvoiceIdsToReject.Count < Invoices.Count);
                }
                else
                {//noting else to do
                    ViewModel.NavigationService.ChangeNavigationBarTitle("");
                    this.ShowOrHideSwipedInvoiceWarning(0, false);
                }

                // Grows the window around the newly shown invoice; the validation page triggers no
                // further loading.
                if (invoiceIndex != null)
                {
                    this.PreLoadSwipeItems(invoiceIndex.Value);
                }

            }
        }



        private void AddInvoiceSwipeItem(int invoiceIndex, int insertIndex)
        {
            // The label's total is Count + 1 so it counts the validation page; the first of three
            // invoices reads 1/4.
            this.Children.Insert(insertIndex, new InvoiceSwipeItem(Invoices[invoiceIndex], invoiceIndex, $"{invoiceIndex + 1}/{Invoices.Count + 1}", this));

        }

        /// <summary>
        /// Walks forward then backward from invoiceIndex; indices already present are ignored by
        /// DoPreLoadSwipeItem. With 3 invoices and index 0, forward visits 0 to 3, adding pages 0,
        /// 1 and 2, then the validation page at 3 (equal to Count); backward visits only 0.
        /// </summary>
        private void PreLoadSwipeItems(int invoiceIndex)
        {
            var lastIndex = MissionInvoicesCarouselPage.Invoices.Count;

            for (int i = invoiceIndex; i <= Math.Min(invoiceIndex + itemsToPreload - 1, lastIndex); i++)
            {
                this.DoPreLoadSwipeItem(lastIndex, i);
            }
            for (int i = invoiceIndex; i >= Math.Max(0, invoiceIndex - itemsToPreload); i--)
            {
                this.DoPreLoadSwipeItem(lastIndex, i);
            }
        }

        /// <summary>
        /// Adds a page only when it extends the current run: the validation page when
        /// InvoiceIndexToLoad equals Count and it is not already last; an invoice page appended
        /// when past the last invoice child and the run is not yet closed; or inserted at the front
        /// when it precedes the first child. An index already inside the run matches no branch. A
        /// missing or non-invoice end child counts as index -1.
        /// </summary>
        private void DoPreLoadSwipeItem(int lastIndex, int InvoiceIndexToLoad)
        {
            var lastChild = this.Children.LastOrDefault() as InvoiceSwipeItem;
            var lastchildIsInvoiceType = (lastChild as InvoiceSwipeItem);
            // True only when the last child is the validation page; once it is there nothing more
            // is appended.
            var lastchildIsValidationType = lastChild == null && this.Children.LastOrDefault() is ValidateMissionSwipeItem;
            var lastChildIndex = lastchildIsInvoiceType?.invoiceIndex ?? -1;
            var firstChild = this.Children.FirstOrDefault() as InvoiceSwipeItem;
            var firstChildIndex = firstChild?.invoiceIndex ?? -1;

            if (InvoiceIndexToLoad == lastIndex)
            {
                // We add the validation page here
                if (!lastchildIsValidationType)
                    this.Children.Add(new ValidateMissionSwipeItem(MissionInvoicesCarouselPage.MissionJoin, this));
            }
            else if (!lastchildIsValidationType && lastChildIndex < InvoiceIndexToLoad)
            {
                this.AddInvoiceSwipeItem(InvoiceIndexToLoad, this.Children.Count);
            }
            else if (firstChildIndex > InvoiceIndexToLoad)
            {
                this.AddInvoiceSwipeItem(InvoiceIndexToLoad, 0);
            }
        }


        /// <summary>
        /// Does nothing when the current page is not found or is already last; the page change it
        /// posts triggers OnCurrentPageChanged like a swipe.
        /// </summary>
        internal void MoveToNextIfPossible()
        {
            if (!Children.IsNullOrEmpty())
            {
                var currentIndex = this.Children.IndexOf(this.CurrentPage);
                if (currentIndex < 0 || currentIndex >= this.Children.Count - 1)
                    return;
                Device.BeginInvokeOnMainThread(() => this.CurrentPage = this.Children[currentIndex + 1]);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Uses the child position as the invoice index, which matches because loading starts
            // at index 0 and pages stay in order; the validation page sits at position Count and
            // is skipped.
            var currentIndex = this.Children.IndexOf(this.CurrentPage);
            if (currentIndex < MissionInvoicesCarouselPage.Invoices.Count)
            {
                ViewModel.NavigationService.ChangeNavigationBarTitle(MissionInvoicesCarouselPage.Invoices[currentIndex].Name);
                this.ShowOrHideSwipedInvoiceWarning(currentIndex, true);

            }
            this.isAppeared = true;

            // Swipe-back is disabled while the carousel is shown and restored in OnDisappearing.
            ViewModel.Current.Device.EnableOrDisablePopGesture(false);
        }

        protected override void OnDisappearing()
        {
            this.isAppeared = false;

            ViewModel.Current.Device.EnableOrDisablePopGesture(true);

            base.OnDisappearing();
        }
        /// <summary>
        /// An index outside Invoices leaves the warning buttons unchanged. Otherwise one button is
        /// collected for each condition that holds on the invoice, each with its own handler, and
        /// the set is handed over; an empty set or showWarnings false asks the navigation service
        /// to delete the buttons.
        /// </summary>
        public void ShowOrHideSwipedInvoiceWarning(int index = 0, bool showWarnings = true)
        {
            if (index < 0 || index >= Invoices.Count)
                return;
            var swipedInvoice = Invoices[index];
            if (showWarnings)
            {
                var buttons = new List<(string Icon, Action CommandAction)>();
                if (!swipedInvoice.BrokenRules.IsNullOrEmpty())
                    buttons.Add(("Misc/ic_warning", () => DisplayBrokenRules(swipedInvoice)));
                if (!swipedInvoice.Duplicates.IsNullOrEmpty())
                    buttons.Add(("Misc/ic_duplicated", () => ShowDuplicatedInvoiceWarning()));
                if (swipedInvoice.Category.IsMileage() && MileageHelpers.IsMileageDistanceModified(ViewModel.Current, swipedInvoice))
                    buttons.Add(("Misc/ic_warning_mileage", () => CommonView.ShowMileageDistanceModifiedWarning(swipedInvoice)));
                if (swipedInvoice.Category.IsMileage() && ViewModel.Current.ShouldCheckMissionOrderSyncValidity() && MileageHelpers.IsMileageTripDifferentFromMissionOrderTrip(swipedInvoice.GetMileageExpenses()))
                    buttons.Add(("Misc/ic_warning", () => CommonView.ShowMissionOrderTripIsDifferentThanMileageTripWarning()));

                var parsingInfoNotificationTypeAndIsVisible = InvoicesHelpersExtenstions.GetImageFeaturesInfoNotificationTypeAndVisibility(swipedInvoice);
                // Item1 is null when there is nothing to report; Alert gets the red icon and any
                // other type the orange one, and both open the same notification screen.
                if (parsingInfoNotificationTypeAndIsVisible.Item1 != null)
                {
                    if (parsingInfoNotificationTypeAndIsVisible.Item1.Value == NotificationType.Alert)
                        buttons.Add(("Misc/ic_error_red@2x.png", () => ViewModel.NavigationService.NavigateTo("NotificationMessagesXamlForm", swipedInvoice?.GetImageFeaturesInfo())));

                    else
                        buttons.Add(("Misc/ic_warning_orange@2x.png", () => ViewModel.NavigationService.NavigateTo("NotificationMessagesXamlForm", swipedInvoice?.GetImageFeaturesInfo())));
                }

                if (!buttons.IsNullOrEmpty())
                    ViewModel.NavigationService.AddOrDeleteWarningButtonItems(buttons, false);
                else
                    ViewModel.NavigationService.AddOrDeleteWarningButtonItems(null, true);
            }
            else
                ViewModel.NavigationService.AddOrDeleteWarningButtonItems(null, true);

        }

        /// <summary>
        /// Shows only the first broken rule, with its name as the title when a description exists
        /// and as the message otherwise.
        /// </summary>
        public void DisplayBrokenRules(ExtendedInvoice swipedInvoice)
        {
            if (swipedInvoice.BrokenRules != null && swipedInvoice.BrokenRules.Count >= 1)
            {
                var brokenRule = swipedInvoice.BrokenRules[0];
                if (brokenRule.Description != null)
                    UserDialogs.Instance.Alert(brokenRule.Description, brokenRule.Name);
                else
                    UserDialogs.Instance.Alert(brokenRule.Name);
            }


        }

        /// <summary>
        /// Shows the same localized alert for any duplicate, without listing the duplicates
        /// themselves.
        /// </summary>
        private void ShowDuplicatedInvoiceWarning()
        {
            var message = ViewModel.Current.Localization.GetLocalizedString("invoice.duplicated.warning.description");
            var title = ViewModel.Current.Localization.GetLocalizedString("invoice.duplicated.warning.title");
            UserDialogs.Instance.Alert(message, title);
        }
    }
}
