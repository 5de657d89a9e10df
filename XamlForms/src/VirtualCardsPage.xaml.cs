/*
 * Builds and binds its own view model, then reloads the virtual card list through that view
 * model's fetch command each time the page appears, when a card template asks for a refresh, and
 * on Android when an "OnVirtualCardsPageAppearing" message arrives. On disappearing it disposes
 * any loading dialog still showing and removes the Android message subscription made in the
 * constructor.
 */
using System;
using Acr.UserDialogs;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XamlForms.ViewModels;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VirtualCardsPage
    {
        private readonly VirtualCardsPageViewModel _viewModel;

        public Action<object> ListViewItemSelectedCallback { get; }

        /// <summary>
        /// Binding context and callback are assigned before InitializeComponent, so they already
        /// exist when the XAML loads.
        /// </summary>
        public VirtualCardsPage(bool isEmployeeContext, CardType? cardType = null)
        {
            _viewModel = new VirtualCardsPageViewModel(isEmployeeContext, cardType, null);
            BindingContext = _viewModel;
            ListViewItemSelectedCallback = OnListViewItemSelectedCallback;

            RegisterListeners();

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            Device.InvokeOnMainThreadAsync(async () =>
            {
                await _viewModel.GetVirtualCardsCommand.ExecuteAsync();
            });

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            if (_viewModel.LoadingDialog != null && _viewModel.LoadingDialog.IsShowing)
                _viewModel.LoadingDialog.Dispose();

            // Cleared even when the dialog was not showing, so the page holds no dialog reference
            // after disappearing.
            _viewModel.LoadingDialog = null;

            UnregisterListeners();

            base.OnDisappearing();
        }

        private async void CardViewTemplate_RefreshDataEventHandler()
        {
            await _viewModel.GetVirtualCardsCommand.ExecuteAsync();
        }

        private void OnListViewItemSelectedCallback(object sender)
        {
            if (!(sender is ListView listView))
                return;

            // Resetting the selection leaves no row highlighted and lets the same card be selected
            // again.
            listView.SelectedItem = null;
        }

        private void RegisterListeners()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Subscribe<object>(this, "OnVirtualCardsPageAppearing",
                (sender) =>
                {
                    Device.InvokeOnMainThreadAsync(async () =>
                    {
                    await _viewModel.GetVirtualCardsCommand.ExecuteAsync();
                    });
                });
            }
        }

        private void UnregisterListeners()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Unsubscribe<object>(this, "OnVirtualCardsPageAppearing");
            }
        }  
    }
}
