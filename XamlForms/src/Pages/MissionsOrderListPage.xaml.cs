/*
 * Shows a list of mission orders bound to a MissionsOrderListViewModel, which is stored in the
 * page's BindingContext, with a dropdown that filters by mission order state. When the page
 * appears while FormatSelectorPage.ResponseUrl holds an export result, it either shows the result
 * message as a toast or offers to open or email the result file, and then clears that shared
 * value. Data refresh runs differently by platform: Android relies on an "OnAppearing" message,
 * and iOS refreshes from OnAppearing itself.
 */
using Acr.UserDialogs;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.Utils.CustomComponents;
using XamlForms.ViewModels;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionsOrderListPage : ContentPage
    {
        #region Constructors

        #region public
        public MissionsOrderListPage(bool isEmployeeContext, Object activity = null)
        {
            ViewModel.AppCenterTrackEvent("MissionOrdersListPage");
            IsEmployeeContext = isEmployeeContext;
            // The view model becomes the BindingContext here, before InitFilterView reads its
            // filter list.
            MissionsOrderListViewModel = new MissionsOrderListViewModel(IsEmployeeContext, activity);
            InitializeComponent();
            MissionOrdersCollectionView.ItemTemplate = CreateMissionOrderItemTemplate();

            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android, each "OnAppearing" message sent through MessagingCenter reruns
                // OnAppearing and then awaits a data refresh.
                MessagingCenter.Subscribe<object>(this, "OnAppearing", async (sender) =>
                {
                    OnAppearing();
                    await RefreshData();
                });
            }

            if (!IsEmployeeContext)
            {
                // Outside the employee context, the collection view is shown without its header.
                MissionOrdersCollectionView.Header = null;
            }

            InitFilterView();
        }
        #endregion

        #region private
        #endregion

        #endregion

        #region MVVM

        #region Properties
        public MissionsOrderListViewModel MissionsOrderListViewModel
        {
            get { return BindingContext as MissionsOrderListViewModel; }
            set { BindingContext = value; }
        }

        public bool IsEmployeeContext { get; set; }
        #endregion

        #region Methods

        #region public

        public async void ShowExportItems()
        {
            var actionSheetObservable = new System.Collections.ObjectModel.ObservableCollection<KeyValuePair<int, string>>();
            actionSheetObservable.Add(new KeyValuePair<int, string>(0, ViewModel.Current.Localization.GetLocalizedString("choice.cancel")));
            actionSheetObservable.Add(new KeyValuePair<int, string>(1, ViewModel.Current.Localization.GetLocalizedString("mission.form.openNavigator")));
            actionSheetObservable.Add(new KeyValuePair<int, string>(2, ViewModel.Current.Localization.GetLocalizedString("mission.form.sendMail")));
            // The entry with key 0 supplies the cancel button label, and the remaining entries
            // become the sheet's buttons.
            var cancelLabel = actionSheetObservable.First((x) => x.Key == 0).Value;
            var actionSheet = await DisplayActionSheet(null, cancelLabel, null, actionSheetObservable.Where((x) => x.Key != 0).Select((x) => x.Value).ToArray());
            // The chosen label is mapped back to its key. If no label matches, for example when
            // the sheet is dismissed, FirstOrDefault returns a default pair whose Key is 0, so it
            // is handled like cancel.
            var selectedActionKey = actionSheetObservable.FirstOrDefault(action => action.Value == actionSheet).Key;

            switch (selectedActionKey)
            {
                case 1:
                    ViewModel.NavigationService.NavigateToBrowser(new Uri(FormatSelectorPage.ResponseUrl.ResultFileUrl));
                    break;
                case 2:
                    SendMail(FormatSelectorPage.ResponseUrl.ResultFileUrl);
                    break;
                case 0: // Cancel it's a special case, handles later
                    break;
            }
            // The result is cleared after every choice, including cancel, so the sheet does not
            // open again the next time the page appears.
            FormatSelectorPage.ResponseUrl = null;
        }

        public void SendMail(string url)
        {
            // If the view model, current order or its extended order is null, the null-conditional
            // chain passes a null mission to the subject builder.
            ViewModel.Current.Device.SendEmail(null, ViewModel.Current.User.Mail, ViewModel.Current.GetExportEmailSubject(MissionsOrderListViewModel?.CurrentMissionOrder?.ExtendedMissionOrder?.Mission), url);
        }
        #endregion

        #endregion

        #endregion

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (FormatSelectorPage.ResponseUrl != null)
            {
                // A successful export with no file URL leaves nothing to open or send, so only its
                // message is shown. Any other response, whether failed or carrying a URL, goes to
                // the action sheet.
                if (FormatSelectorPage.ResponseUrl.IsSuccess && string.IsNullOrWhiteSpace(FormatSelectorPage.ResponseUrl.ResultFileUrl))
                {
                    ViewModel.Current.Device.QueueToast(FormatSelectorPage.ResponseUrl.UserMessage, "", ToastState.Information);
                    FormatSelectorPage.ResponseUrl = null;
                }
                else
                {
                    // The call is async void and is not awaited, so OnAppearing carries on while
                    // the sheet is open.
                    ShowExportItems();
                }
            }

            // On iOS, the manual pull to refresh doesn't work if RefreshData is awaited
            if (Device.RuntimePlatform == Device.iOS)
            {
                // The refresh is started on the main thread without being awaited.
                Device.InvokeOnMainThreadAsync(async () => await RefreshData());
            }
        }

        private async Task RefreshData()
        {
            await MissionsOrderListViewModel.RefreshData();
        }
        #endregion
        #region Methods

        #region private

        private void InitFilterView()
        {
            filterView.ItemsSource = MissionsOrderListViewModel.ListMissionOrderStateFilter.Select(x => x.Value).ToList();
            // The first filter entry is selected before the handler is attached.
            filterView.SelectedIndex = 0;
            filterView.ItemSelected += OnDropdownSelected;
        }

        private void OnDropdownSelected(object sender, ItemSelectedEventArgs e)
        {
            // The selected index maps by position into ListMissionOrderStateFilter, in the same
            // order used to build ItemsSource. For example, index 2 picks the third key-value
            // pair.
            var kvpItem = MissionsOrderListViewModel.ListMissionOrderStateFilter.ToList()[e.SelectedIndex];
            MissionsOrderListViewModel.SelectMissionOrderStateFilterCommand.Execute(kvpItem);
        }

        #endregion
        #endregion
    }
}
