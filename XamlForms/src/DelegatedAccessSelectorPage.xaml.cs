/*
 * Lists the current user's delegated accesses, lets the user filter them by owner name or mail,
 * and on tap asks for confirmation before switching the session to the chosen delegated user. The
 * constructor sets up everything: the Android-only return button and top bar height, the tap
 * handler, and a search bar that exists only when there are accesses. Both the list and the filter
 * read ViewModel.Current.DelegatedAccesses, so clearing the search restores the full list.
 */
using System;
using System.Linq;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Bratera.Foundations.DotNetExtensions;
using XamlForms.Utils.CustomComponents;
using Xamarin.Forms.Xaml;
using System.Globalization;
using Acr.UserDialogs;
using System.Threading.Tasks;


namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DelegatedAccessSelectorPage : ContentPage
	{
        /// <summary>
        /// Height given to the top bar row on Android when navigation is shown, while 0 hides it.
        /// </summary>
        public const int rowTopBarHeight = 50;
        
        public DelegatedAccessSelectorPage (bool showNavigation = true)
		{
            ViewModel.Current.Device.AppCenterTrackEvent("DelegatedAccessSelectorPage");
			InitializeComponent ();

            if (Device.RuntimePlatform == Device.Android)
            {
                var returnTapGestureRecognizer = new TapGestureRecognizer();
                returnHomeButton.GestureRecognizers.Add(returnTapGestureRecognizer);

                returnTapGestureRecognizer.Tapped += (s, e) =>
                {
                    // Returns to main page
                    ViewModel.NavigationService.NavigateTo("Main");
                };

                // showNavigation only has effect on Android, and other platforms leave
                // rowTopBar.Height untouched.
                if (!showNavigation)
                {
                    rowTopBar.Height = 0;
                }
                else
                {
                    rowTopBar.Height = rowTopBarHeight;
                }
            }

            lblDelegatedAccesses.Text = ViewModel.Current.Localization.GetLocalizedString("list.user.delegatedAccess");
            delegatedAccessesListView.ItemTapped += (object sender, ItemTappedEventArgs e) => {
                // SelectedItem is cast, so list items must be ExtendedDelegatedUser; Id becomes
                // the delegation id and User_Id the delegated user id.
                var item = (ExtendedDelegatedUser)((ListView)sender).SelectedItem;
                OnUserSelected(item.Id, item.User_Id);
                return;
            };

            // Hidden by default; it is shown and its filter wired only when DelegatedAccesses has
            // items.
            SearchBarOwner.IsVisible = false;
            if(!ViewModel.Current.DelegatedAccesses.IsNullOrEmpty()) {
                SearchBarOwner.IsVisible = true;
                SearchBarOwner.Placeholder = ViewModel.Current.Localization.GetLocalizedString("list.owner.search.delegatedAccess");
                SearchBarOwner.TextChanged += (sender, e) =>
                {
                    if (!SearchBarOwner.Text.IsNullOrEmpty())
                    {
                        // The search text and every owner field are lowercased with invariant
                        // rules, so "dup" matches a last name "Dupont".
                        string searchText = SearchBarOwner.Text.ToLower(CultureInfo.InvariantCulture);

                        delegatedAccessesListView.ItemsSource = ViewModel.Current.DelegatedAccesses.Where((owner) =>
                        {
                            // Null or whitespace fields are skipped, and an owner matches if any
                            // of first name, last name or mail contains the text.
                            if (!string.IsNullOrWhiteSpace(owner.OwnerFirstName) && owner.OwnerFirstName.ToLowerInvariant().Contains(searchText))
                                return true;
                            if (!string.IsNullOrWhiteSpace(owner.OwnerLastName) && owner.OwnerLastName.ToLowerInvariant().Contains(searchText))
                                return true;
                            if (!string.IsNullOrWhiteSpace(owner.OwnerMail) && owner.OwnerMail.ToLowerInvariant().Contains(searchText))
                                return true;

                            return false;
                        });
                    }
                    else
                    {
                        // Empty text restores the unfiltered collection.
                        delegatedAccessesListView.ItemsSource = ViewModel.Current.DelegatedAccesses;
                    }
                };
            }
            PopulateDelegatedAccessesList();
        }

        private void PopulateDelegatedAccessesList()
        {
            delegatedAccessesListView.ItemsSource = ViewModel.Current.DelegatedAccesses;
        }

        public async Task OnUserSelected(Guid delegationId, Guid delegatedUserId)
        {
            var cfg = new ConfirmConfig
            {
                Message = ViewModel.Current.Localization.GetLocalizedString("account.swap.confirmation"),
                OnAction = async (ok) => {
                    // Cancelling does nothing; confirming switches to the delegated user under the
                    // current user's company id.
                    if (ok)
                        await Task.Run(() => {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ViewModel.Current.SwitchUser(
                                    ViewModel.Current.User.Company_Id,
                                    delegatedId: delegatedUserId,
                                    delegationId: delegationId
                                );

                                // Written as the string "True" only after SwitchUser has
                                // completed.
                                ViewModel.Current.Device.SetSetting("IsDelegateMode", bool.TrueString);
                            });
                        });
                }
            };

            // Shows the dialog and returns at once, and the switch happens later inside OnAction.
            Acr.UserDialogs.UserDialogs.Instance.Confirm(cfg);
            return;
        }
    }
}
