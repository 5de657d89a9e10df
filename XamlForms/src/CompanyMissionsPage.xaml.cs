/*
 * Loads the missions awaiting approval into the list and opens the invoice carousel for a tapped
 * mission, or for a mission id passed in from a deep link. Every reload goes through
 * GetMissionAndPopulateList: on appearing, on pull-to-refresh, and on back when a mission was
 * selected. Each reload first clears selectedMission and the list. The carousel receives the
 * mission, its invoices and the user's project count through static members that are set just
 * before NavigateTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Bratera.Service;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanyMissionsPage : ContentPage
    {
        /// <summary>
        /// Replaced on every load and null until the first fetch assigns it;
        /// NavigateToDeepLinkMission runs only after that assignment.
        /// </summary>
        private List<MissionsJoinUsersOutput> missions;
        private MissionsJoinUsersOutput selectedMission;
        /// <summary>
        /// Kept from the constructor until a load reaches NavigateToDeepLinkMission, which then
        /// resets it whether or not a mission matched.
        /// </summary>
        private Guid? missionIdFromDeeplink = null;

        public CompanyMissionsPage(Guid? missionId = null)
        {
            ViewModel.Current.Device.AppCenterTrackEvent(
                "MissionsToValidatePage");

            InitializeComponent();
            selectedMission = null;
            Content.BackgroundColor = Color.White;
            lblMissionList.Text =
                ViewModel.Current.Localization.GetLocalizedString("company.mission.list");
            if (Device.RuntimePlatform == Device.iOS)
            {
                header.HeightRequest = Constants.IosHeaderHeight;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // PrimaryColor is parsed as a hex colour string.
                header.BackgroundColor = Color.FromHex(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor);
                header.HeightRequest = Constants.AndroidHeaderHeight;

                var returnHomeTapGestureRecognizer = new TapGestureRecognizer();
                returnHomeButton.GestureRecognizers.Add(returnHomeTapGestureRecognizer);
                returnHomeTapGestureRecognizer.Tapped += (s, e) =>
                {
                    ViewModel.NavigationService.NavigateTo("Main");
                };
            }

            // Only stored here, because the missions are not fetched until OnAppearing runs the
            // first load.
            missionIdFromDeeplink = missionId;
            ListeMissions.ItemTapped += (sender, e) =>
            {
                this.GetTappedMission(e);
            };
        }

        /// <summary>
        /// Passes true so no loading dialog appears. The reload is queued without being awaited, so
        /// the refresh indicator is cleared at once rather than when loading ends.
        /// </summary>
        private void OnRefresh(object sender, EventArgs e)
        {
            Device.InvokeOnMainThreadAsync(() => GetMissionAndPopulateList(true));
            if (ListeMissions.IsRefreshing)
            {
                ListeMissions.IsRefreshing = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Reloads only when a mission was selected; the reload also resets that selection.
            if (selectedMission != null)
            {
                Device.InvokeOnMainThreadAsync(() => GetMissionAndPopulateList(true));
            }

            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Device.InvokeOnMainThreadAsync(() => GetMissionAndPopulateList());
        }

        private void NavigateToDeepLinkMission()
        {
            // Compares each Guid Id with the nullable id, so an id that is not in the list leaves
            // selectedMission null and nothing opens.
            selectedMission = missions.FirstOrDefault(mission => mission.Id == missionIdFromDeeplink);

            if (selectedMission != null)
            {
                Device.InvokeOnMainThreadAsync(() => NavigateToMission());
            }

            missionIdFromDeeplink = null;
        }

        public async Task GetMissionAndPopulateList(bool shouldHideLoadingDialog = false)
        {
            // Cleared before the fetch so the list is empty while loading and a stale selection
            // cannot be navigated to.
            selectedMission = null;
            ListeMissions.ItemsSource = null;

            // When shouldHideLoadingDialog is true the using gets null and disposes nothing.
            // Otherwise disposing the loading dialog closes it at the end of the block, including
            // after an exception.
            using (shouldHideLoadingDialog
                ? null : UserDialogs.Instance.Loading(
                ViewModel.Current.Localization.GetLocalizedString(
                    "global.progress.loading")))
            {
                try
                {
                    missions = await ViewModel.Current.ListMissionsToValidate(this);

                    ListeMissions.RowHeight = Constants.ListMissionRowHeight;
                    missions.ForEach(mission =>
                    {
                        // Folds approver-only issues into HasIssues, so a mission shows as having
                        // issues when either flag is set.
                        mission.HasIssues = mission.HasIssues || mission.HasIssuesOnlyApproversCanSee;
                    });
                    ListeMissions.ItemsSource = missions;

                    // The empty-list alert appears only for users who cannot manage virtual card
                    // or mission order requests. Its OK action returns to Main on Android and goes
                    // back on other platforms.
                    if (missions != null &&
                        missions.Count == 0 &&
                        !ViewModel.Current.CanManageVirtualCardOrMissionOrderRequests())
                    {
                        UserDialogs.Instance.Alert(
                            new AlertConfig
                            {
                                Message = ViewModel.Current.Localization.GetLocalizedString(
                                    "company.mission.emptyListMessage"),
                                OnAction = () =>
                                {
                                    if (Device.RuntimePlatform == Device.Android)
                                    {
                                        ViewModel.NavigationService.NavigateTo("Main");
                                    }
                                    else
                                    {
                                        ViewModel.NavigationService.GoBack();
                                    }
                                }
                            });
                    }
                    else if (missionIdFromDeeplink != null)
                    {
                        // A pending deep link is handled only when the empty-list alert was not
                        // shown. With an empty list it just finds no match and clears the id.
                        NavigateToDeepLinkMission();
                    }
                }

                catch (Exception)
                {
                    // Any failure in the fetch ends here, and the list stays empty because
                    // ItemsSource was cleared above.
                    ViewModel.Current.Device.QueueToastFormXamlPage(
                        new ToastMessage(
                            string.Empty,
                            ViewModel.Current.Localization.GetLocalizedString(
                                "exception.client.unknownError"),
                            ToastState.Failed), this);
                }
            }
        }

        private void GetTappedMission(ItemTappedEventArgs e)
        {
            // Any item that is not a MissionsJoinUsersOutput gives null, which
            // CanValidateSelectedMission rejects with an alert.
            selectedMission = e.Item as MissionsJoinUsersOutput;

            Device.InvokeOnMainThreadAsync(() => NavigateToMission());
        }

        private async Task NavigateToMission()
        {
            if (!CanValidateSelectedMission(selectedMission))
            {
                // Clearing the selection lets the same row be tapped again after the error alert.
                ListeMissions.SelectedItem = null;
                return;
            }

            // These defaults remain if either request throws. A null invoice list then stops
            // navigation below, while the project count falls back to 0.
            List<ExtendedInvoice> listInvoices = null;
            int userPojectsCount = 0;
            using (UserDialogs.Instance.Loading(
                ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
            {
                try
                {
                    listInvoices =
                        await ViewModel.Current.GetInvoicesFromServer(
                            selectedMission.Id,
                            ViewModel.VersionName);

                    var userProjectsCountResponse =
                        await ViewModel.Current.CountProjects(selectedMission.User_Id);

                    // A null response is counted as zero projects.
                    userPojectsCount = userProjectsCountResponse?.Count ?? 0;
                }

                catch (Exception)
                {
                    // Nothing
                }
            }

            // Checked again because a reload that runs during the awaits sets selectedMission to
            // null.
            if (selectedMission != null)
            {
                // Only these three states open the carousel; a mission in any other state is
                // loaded but nothing opens.
                if ((selectedMission.State == MissionState.MissionValidatedByCurrentApprover) ||
                    (selectedMission.State == MissionState.MissionNotInValidationModifiable) ||
                    (selectedMission.State == MissionState.MissionNotInValidationNotModifiable))
                {
                    if (listInvoices != null)
                    {
                        // The carousel reads these static members, so they must be assigned before
                        // NavigateTo.
                        MissionInvoicesCarouselPage.MissionJoin = selectedMission;
                        MissionInvoicesCarouselPage.Invoices = listInvoices;
                        MissionInvoicesCarouselPage.projectsCount = userPojectsCount;
                        ViewModel.NavigationService.NavigateTo(
                            nameof(MissionInvoicesCarouselPage));
                    }
                }
            }
        }

        /// <summary>
        /// Shows the error alert itself when the mission is null, so a caller only has to return on
        /// false.
        /// </summary>
        public bool CanValidateSelectedMission(MissionsJoinUsersOutput mission)
        {
            if (mission == null)
            {
                UserDialogs.Instance.Alert(
                    ViewModel.Current.Localization.GetLocalizedString(
                        "company.mission.errorMessage"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the localized has-issues message with a warning title and an OK button.
        /// </summary>
        public void ShowWarning(object sender, EventArgs e)
        {
            UserDialogs.Instance.Alert(
                ViewModel.Current.Localization.GetLocalizedString("company.mission.hasIssues"),
                ViewModel.Current.Localization.GetLocalizedString("alert.warning.title"),
                ViewModel.Current.Localization.GetLocalizedString("choice.ok"));
        }
    }
}
