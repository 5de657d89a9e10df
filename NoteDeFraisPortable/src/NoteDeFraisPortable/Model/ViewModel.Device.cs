using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Serialization;
using Bratera.Service.Client;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.Payment;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// What the ViewModel keeps on the device for the app's screens: the user's mail, the PIN lock, the company
    /// logo, the state colours.
    /// </summary>
    public partial class ViewModel
    {
        private const string LocalAuthentificationSettingsKey = "LocalAuthentificationSettings";
        private const string LocalAuthentificationDelayStartKey = "LocalAuthentificationDelayStart";
        private const string LocalAuthentificationDisabledDateKey = "LocalAuthentificationDisabledDate";
        private const string CustomSplashSettingKey = "CustomSplash";
        private const string LogoFolderName = "Logo";
        private const string LogoFileName = "companyLogo";

        /// <summary>
        /// Time in the background after which the PIN is asked again, and time the PIN screen stays locked
        /// after too many wrong PINs.
        /// </summary>
        private static readonly TimeSpan LocalAuthentificationDelay = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan LocalAuthentificationDisabledDelay = TimeSpan.FromMinutes(5);

        public Action RefreshSlidingMenu { get; set; }

        public Func<Task> RefreshPaymentMenuItems { get; set; }

        public Task CheckMileageRulesTask { get; set; }

        public Task ComputeMileageTask { get; set; }

        public Task OnCustomFieldValueSelectedTask { get; set; }

        public string GetUserMail()
        {
            return Device.GetSetting(UserNameSettingKey);
        }

        public void SetUserMail(string userMail)
        {
            Device.SetSetting(UserNameSettingKey, userMail);
        }

        public string GetCountryNameFromCountryCode(string countryCode)
        {
            if (string.IsNullOrEmpty(countryCode))
                return null;
            return CountryManager?.AllCountriesAsDic?.TryGetValue(countryCode.ToUpperInvariant(), out var name) == true ? name : null;
        }

        public string GetUserCountryName()
        {
            return GetCountryNameFromCountryCode(User?.CountryCode);
        }

        /// <summary>
        /// The tags the device registers under for notifications: the user and the user's company.
        /// </summary>
        public string[] GetUserTags()
        {
            if (User == null)
                return null;
            return new[] { User.Id.ToString(), User.Company_Id.ToString() };
        }

        #region Local authentification (PIN)

        public Dictionary<string, string> GetLocalAuthentificationSettings()
        {
            return SerializationHelpers.FromSerializedString<Dictionary<string, string>>(Device.GetSetting(LocalAuthentificationSettingsKey), SerializationType.Json)
                ?? new Dictionary<string, string>();
        }

        public void SetLocalAuthentificationSettings(string userPin, string userWillUseBiometrics)
        {
            var settings = new Dictionary<string, string> { { "UserPIN", userPin }, { "UserWillUseBiometrics", userWillUseBiometrics } };
            Device.SetSetting(LocalAuthentificationSettingsKey, settings.ToSerializedString(SerializationType.Json, false));
        }

        public bool HasPinCodeConfigured()
        {
            return GetLocalAuthentificationSettings().TryGetValue("UserPIN", out var pin) && !string.IsNullOrWhiteSpace(pin);
        }

        /// <summary>
        /// The app went to the background: the PIN is asked when it comes back after the delay.
        /// </summary>
        public void StartLocalAuthentificationDelay()
        {
            Device.SetSetting(LocalAuthentificationDelayStartKey, DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Too many wrong PINs: the PIN screen stays locked for a while from this date.
        /// </summary>
        public void StartLocalAuthentificationDisabledDelay(DateTime disableDate)
        {
            Device.SetSetting(LocalAuthentificationDisabledDateKey, disableDate.ToUniversalTime().Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// isForDisableAction: whether the lock after wrong PINs is over; otherwise whether the app stayed in the
        /// background long enough for the PIN to be asked. No start date counts as finished.
        /// </summary>
        public bool IsLocalAuthentificationDelayFinished(bool isForDisableAction)
        {
            var key = isForDisableAction ? LocalAuthentificationDisabledDateKey : LocalAuthentificationDelayStartKey;
            var delay = isForDisableAction ? LocalAuthentificationDisabledDelay : LocalAuthentificationDelay;
            if (!long.TryParse(Device.GetSetting(key), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var ticks))
                return true;
            return DateTime.UtcNow - new DateTime(ticks, DateTimeKind.Utc) >= delay;
        }

        #endregion

        #region Company logo and splash

        public bool CompanyHasCustomLogo()
        {
            return CompanyThemeHandler?.CompanyTheme?.MobileLogoId != null;
        }

        /// <summary>
        /// Downloads the logo of the company or partner and keeps it on the device; false when the server has none.
        /// </summary>
        public async Task<bool> DownloadLogo(Guid companyOrPartnerId)
        {
            using (var logo = await Service.GetLogoForMobile(User?.UserToken, companyOrPartnerId))
            {
                if (logo == null)
                    return false;
                await SaveFileToDestination(LogoFileName, logo, LogoFolderName);
                return true;
            }
        }

        /// <summary>
        /// The logo kept by DownloadLogo, or null when the company has none.
        /// </summary>
        public async Task<Stream> GetCustomLogoStream()
        {
            if (!CompanyHasCustomLogo())
                return null;
            return await localDb.GetFileFromExternalStorage(Device.GetFilesDirectoryPath(LogoFolderName, false), LogoFileName, FileAccess.Read);
        }

        /// <summary>
        /// The splash screen shows the company's logo next time only for a user who can use the app.
        /// </summary>
        public void SetCustomSplashSettings(bool userCanUseApp)
        {
            Device.SetSetting(CustomSplashSettingKey, userCanUseApp && CompanyHasCustomLogo() ? bool.TrueString : null);
        }

        #endregion

        #region State colours

        /// <summary>
        /// The device's colours are made once per colour and kept.
        /// </summary>
        private void InitStateColors()
        {
            deviceSpecificColorBrushes = new Dictionary<string, object>();
        }

        private object GetDeviceColor(string rgb)
        {
            if (deviceSpecificColorBrushes == null)
                InitStateColors();
            lock (deviceSpecificColorBrushes)
            {
                if (!deviceSpecificColorBrushes.TryGetValue(rgb, out var brush))
                {
                    brush = Device.ToDeviceColorBrush(rgb);
                    deviceSpecificColorBrushes[rgb] = brush;
                }
                return brush;
            }
        }

        public object GetPlatformSpecificStateColor(bool isVehicleActive) => GetDeviceColor(StateStyle.GetStateColorForOldMobile(isVehicleActive));

        public object GetPlatformSpecificStateColor(CardState state) => GetDeviceColor(StateStyle.GetStateColorForOldMobile(state));

        public object GetPlatformSpecificStateColor(EventType state) => GetDeviceColor(StateStyle.GetStateColorForOldMobile(state));

        public object GetPlatformSpecificStateColor(InvoiceState state) => GetDeviceColor(StateStyle.GetStateColorForOldMobile(state));

        public object GetPlatformSpecificStateColor(MissionState state) => GetDeviceColor(StateStyle.GetStateColorForOldMobile(state));

        public object GetPlatformSpecificStateColor(VehicleState state) => GetDeviceColor(StateStyle.GetStateColorForOldMobile(state));

        public object GetPlatformSpecificStateColor(CompanyOnboardingVerificationStatus? state) => GetDeviceColor(StateStyle.GetStateColorForOldMobile(state));

        /// <summary>
        /// The booking state in the user's language.
        /// </summary>
        public static string GetBookingStateStr(BookingStateEnum state) => Current?.Localization?.GetLocalizedString($"booking.state.{state}") ?? state.ToString();

        /// <summary>
        /// The icon name of an expense type (the drawable names are the lower-case type names: flight, train, hotel ...).
        /// </summary>
        public static string GetExpenseTypeIconStr(ExpenseTypeEnum expenseType) => expenseType.ToString().ToLowerInvariant();

        #endregion
    }
}
