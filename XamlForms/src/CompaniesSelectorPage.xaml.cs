/*
 * Shows the signed-in user's companies in a list and lets the user switch the active company.
 * Tapping an item asks for confirmation. If the user accepts, the swap runs on the main thread
 * behind a loading dialog. On success the session is logged out, rebuilt from the returned login
 * result, and navigation goes to a main route. Each attempt, successful or not, is sent as a
 * tracking event with the old and new company ids. On Android the page also wires its return-home
 * button and sets its top bar height.
 */
using Acr.UserDialogs;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompaniesSelectorPage : ContentPage
    {
        /// <summary>
        /// showNavigation only has an effect on Android: false collapses the top bar row to height
        /// 0, and true sets it to 50.
        /// </summary>
        public CompaniesSelectorPage(bool showNavigation = true)
        {
            InitializeComponent();
            ViewModel.Current.Device.AppCenterTrackEvent("CompaniesSelectorPage");

            if (Device.RuntimePlatform == Device.Android)
            {
                TapGestureRecognizer TapReturnHomeButton = new TapGestureRecognizer();
                returnHomeButton.GestureRecognizers.Add(TapReturnHomeButton);
                TapReturnHomeButton.Tapped += (s, e) =>
                {
                    ViewModel.NavigationService.NavigateTo("Main");
                };

                if (showNavigation == false)
                {
                    rowTopBar.Height = 0;
                }
                else
                {
                    rowTopBar.Height = 50;
                }
            }

            lblCompanyUser.Text = ViewModel.Current.Localization.GetLocalizedString("list.user.companies");
            // When the user has no companies, ItemsSource is left unset and the list stays empty.
            InitCompanyList();

            companiesListView.ItemTapped += (object sender, ItemTappedEventArgs e) =>
            {
                // The item is read from the sender's SelectedItem rather than from e.Item, and is
                // cast to the element type that InitCompanyList binds.
                LightUserCompanyResult selectedChoice = (LightUserCompanyResult)((ListView)sender).SelectedItem;
                OnCompanySelected(selectedChoice.Id);
            };
        }

        // Init of listView of user companies
        private void InitCompanyList()
        {
            List<LightUserCompanyResult> userCompaniesResult = ViewModel.Current.User.UserCompanies;

            if (!userCompaniesResult.IsNullOrEmpty())
            {
                companiesListView.ItemsSource = userCompaniesResult;
            }
        }

        /// <summary>
        /// Click event of listView element.
        /// Asks the user to confirm switching to the selected company.
        /// </summary>
        public void OnCompanySelected(Guid CompanyId)
        {
            var confirmConfig = new ConfirmConfig
            {
                Message = ViewModel.Current.Localization.GetLocalizedString("company.swap.confirmation"),
                OnAction = (ok) =>
                {
                    // Cancelling does nothing. The swap task is not awaited, so OnAction returns
                    // at once.
                    if (ok) Device.InvokeOnMainThreadAsync(() => SwapCompany(CompanyId));
                }
            };

            UserDialogs.Instance.Confirm(confirmConfig);
        }

        /// <summary>
        /// Swap to another currentCompanyId if swapCompanyAPI works fine
        /// </summary>
        public async Task SwapCompany(Guid CompanyId)
        {

            // The loading dialog is closed only when this block ends, which is after navigation or
            // the error alert and after tracking.
            using (var watcher = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.downloading"), null, null, true))
            {
                // The id is captured before the swap so the tracking event records the company
                // being left, even after ProcessLoginResult updates the user.
                Guid currentCompanyId = ViewModel.Current.User.Company_Id;
                Bratera.Service.Common.LoginResult result = await ViewModel.Current.SwapCompany(CompanyId);
                // A null result counts as a failure, the same as IsSuccess being false.
                bool doesSwapCompanySucceed = (result != null && result.IsSuccess);
                if (doesSwapCompanySucceed)
                {
                    // The old session is logged out first, and only then is the swap's result
                    // applied as a fresh login.
                    await ViewModel.Current.Logout(false);
                    await ViewModel.Current.ProcessLoginResult(result);

                    // iOS navigates with a different route key than the other platforms.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        ViewModel.NavigationService.NavigateTo("FromListCompaniesOrDelegatedAccessBacktoMain");
                    }
                    else
                    {
                        ViewModel.NavigationService.NavigateTo("Main");
                    }
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(ViewModel.Current.Localization.GetLocalizedString("company.swap.error"), ViewModel.Current.Localization.GetLocalizedString("exception.client.unknownError"), ViewModel.Current.Localization.GetLocalizedString("choice.ok"));
                }
                // This runs after both branches, so failed swaps are tracked as well as successful
                // ones.
                ViewModel.Current.Device.AppCenterTrackEvent(
                    "SwapCompany",
                    new Dictionary<string, string>
                    {
                        { "CurrentCompanyId", currentCompanyId.ToString() },
                        { "CompanyToSwapToId", CompanyId.ToString() },
                        { "DoesSwapCompanySucceed", doesSwapCompanySucceed.ToString() }
                    }
                );
            }
        }
    }
}
