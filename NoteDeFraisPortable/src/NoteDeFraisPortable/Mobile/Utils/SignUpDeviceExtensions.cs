using System.Globalization;
using Bratera.Device;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Mobile.Utils
{
    /// <summary>
    /// What a sign-up form tells the server about the device: its installation id and its languages.
    /// </summary>
    public static class SignUpDeviceExtensions
    {
        /// <summary>
        /// The id of this installation of the app (see IDevice.SetMobileInstallId).
        /// </summary>
        public static string GetUniqueId(this IDevice device)
        {
            return Logger.GetMobileInstallId();
        }

        /// <summary>
        /// The device's language and region as a browser sends them ("fr-FR"), or the app's language.
        /// </summary>
        public static string GetBrowserLanguage(this LocalizationManager localization)
        {
            var culture = CultureInfo.CurrentUICulture;
            return string.IsNullOrEmpty(culture.Name) ? localization?.Language : culture.Name;
        }

        /// <summary>
        /// The two-letter code of the device's language ("fr"), or the app's language.
        /// </summary>
        public static string GetDevicePrimaryLanguage(this LocalizationManager localization)
        {
            var culture = CultureInfo.CurrentUICulture;
            return string.IsNullOrEmpty(culture.Name) ? localization?.Language : culture.TwoLetterISOLanguageName;
        }
    }
}
