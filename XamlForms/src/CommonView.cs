using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Bratera.Helpers;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Behaviour shared by the pages: search bars, delayed search, sync, and the warnings of the
    /// validation pages.
    /// </summary>
    public static class CommonView
    {
        /// <summary>
        /// Shows the offline message, then leaves the page.
        /// </summary>
        public static async void GoBackWhenNoInternetConnection(string title, string message, Page page)
        {
            await UserDialogs.Instance.AlertAsync(message, title);
            ViewModel.NavigationService.GoBack();
        }

        /// <summary>
        /// A search bar with the localized placeholder that runs the filter with each new text.
        /// </summary>
        public static MySearchBar GetSearchBar(ref Color backgroundColor, string placeHolderloCKey, Func<string, Task> filterMethod)
        {
            var searchBar = new MySearchBar
            {
                Placeholder = ViewModel.Current.Localization.GetLocalizedString(placeHolderloCKey),
                BackgroundColor = backgroundColor,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            searchBar.TextChanged += async (sender, e) => await filterMethod(e.NewTextValue);
            return searchBar;
        }

        /// <summary>
        /// Runs the action with the current value after the delay, only if the value has not
        /// changed meanwhile (so typing runs one search, once the user pauses).
        /// </summary>
        public static async void DelayUIAction(int delayInMilliseconds, Func<string, Task> action, Func<string> getValue)
        {
            var value = getValue();
            await Task.Delay(delayInMilliseconds);
            if (value == getValue())
                await action(value);
        }

        /// <summary>
        /// Syncs the data of the view model (the current one by default) with the server.
        /// </summary>
        public static async Task Sync(IViewModel viewModel = null)
        {
            await (viewModel ?? ViewModel.Current).Sync(action => Device.BeginInvokeOnMainThread(action));
        }

        /// <summary>
        /// Leaves the page, after a sync of the employee's data; a manager's data is read from the
        /// server, so none is synced in the manager context.
        /// </summary>
        public static async Task SyncAndGoBack(bool isManagerContext)
        {
            if (!isManagerContext)
                await Sync();
            ViewModel.NavigationService.GoBack();
        }

        public static void ShowMissionOrderTripIsDifferentThanMileageTripWarning()
        {
            UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("missionOrder.tripChanged.message"));
        }

        /// <summary>
        /// Tells whether the distance of the mileage is above or below the distance computed for
        /// its trip.
        /// </summary>
        public static void ShowMileageDistanceModifiedWarning(ExtendedInvoice invoice)
        {
            MileageExpenses mileageExpenses = invoice?.GetMileageExpenses();
            if (mileageExpenses?.AutoComputedDistance == null || mileageExpenses.Occurence == 0)
                return;

            var distanceUnit = SettingsHelpers.GetDistanceUnit(ViewModel.Current.CompanySettings, invoice.OwnerConfigurationSettings);
            var unitStr = distanceUnit == DistanceUnitEnum.Km ? Constants.KmDistanceUnitStr : Constants.MiDistanceUnitStr;
            var key = mileageExpenses.Distance / mileageExpenses.Occurence > mileageExpenses.AutoComputedDistance.Value
                ? "mileage.distanceIncreasedWarning.description"
                : "mileage.distanceDecreasedWarning.description";
            UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString(key, mileageExpenses.AutoComputedDistance.Value, unitStr));
        }
    }
}
