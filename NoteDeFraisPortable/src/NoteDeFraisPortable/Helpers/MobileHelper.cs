using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using System;
using System.Diagnostics;
using System.Linq;

namespace NoteDeFraisPortable.Helpers
{
    public static class MobileHelper
    {
        #region Constants

        public const string IOsDataScheme = "com.garvodex.bratera";
        public const string AndroidDataScheme = "com.quadevo.quadevo";
        public const string NewMobileDataScheme = "com.bratera.revamped";
        public const string SchemeSeparator = "://";

        #endregion Constants

        #region Methods

        /// <summary>
        /// Returns null for any platform other than the four handled here.
        /// </summary>
        public static string GetPaymentMobileCustomScheme(DevicePlatform platform)
        {
            if (platform == DevicePlatform.Android)
            {
                return $"{AndroidDataScheme}{SchemeSeparator}";
            }
            else if (platform == DevicePlatform.iOS)
            {
                return $"{IOsDataScheme}{SchemeSeparator}";
            }
            else if (platform == DevicePlatform.NewAndroid || platform == DevicePlatform.NewIOS)
            {
                // The newer apps share one scheme and add a fixed path after the separator, unlike
                // the older platform schemes.
                return $"{NewMobileDataScheme}{SchemeSeparator}brateraCards";
            }

            return null;
        }

        public static DateTime GetDefaultDate(bool isUtc, bool isWaldoTest = false)
        {
            // A fixed date is used only when both the test context and the flag are set; in every
            // other case the current clock is used.
            if (ViewModel.IsUtContext() && isWaldoTest)
            {
                var fakeDateKind = isUtc ? DateTimeKind.Utc : DateTimeKind.Local;

                // The Kind follows isUtc, so callers get the same kind they would get from the
                // live clock.
                return new DateTime(2021, 1, 1, 0, 0, 0, fakeDateKind);
            }

            var currentDate = isUtc ? DateTime.UtcNow : DateTime.Now;

            return (currentDate);
        }

        /// <summary>
        /// This function helps to know wether we are in a ut context
        /// we use it to run ut, if the session is coming from ut context, we want to 
        /// do the same things as if the connection is comming from a waldo
        /// </summary>
        /// <returns></returns>
        public static bool GetIsWaldoTestContext(bool isWaldoTest = false)
        {
            // Outside the test context the flag is ignored and this always returns false.
            return ViewModel.IsUtContext() ? isWaldoTest : false;
        }

        /// <summary>
        /// get the user connection context by passing user-agent http header value
        /// </summary>
        /// <param name="userAgentHeader"></param>
        /// <returns></returns>
        public static InvoiceSource? GetUserConnectionSource(string userAgentHeader)
        {
            if (userAgentHeader == null)
                return null;

            //the userAgent header follow this pattern WP-1.0.0.0 | IPhone-1.0.0.0 | Android-1.0.0.0  | WebSite-Edge-14.14393
            //so we need to get the first part of the user agent : WP | IPhone | Android | WebSite
            //this first part is necessary to know the user connexion context (windows phone or ios...)
            var children_UserAgent = userAgentHeader.Split('-').First();

            // The match is case-sensitive; any prefix not listed here, including an empty one,
            // counts as Web.
            switch (children_UserAgent)
            {
                case "WP":
                    return InvoiceSource.WindowsPhone;
                case "IPhone":
                    return InvoiceSource.iOS;
                case "Android":
                    return InvoiceSource.Android;
            }

            return InvoiceSource.Web;
        }

        /// <summary>
        /// Get app/api version number from User-Agent header
        /// </summary>
        /// <param name="userAgent"></param>
        /// <returns></returns>
        [DebuggerStepThrough]
        public static string GetMobileVersionFromUserAgent(string userAgent)
        {
            if (userAgent.IsNullOrEmpty())
            {
                return null;
            }
            else if (!userAgent.Contains("App-Mobile", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // Only the part before the first '(' is read; a '(' at the start or missing gives
            // null.
            var index = userAgent.IndexOf('(');
            if (index <= 0)
            {
                return null;
            }

            var appAndDeviceInfo = userAgent.Substring(0, index);
            var appAndDeviceInfoParts = appAndDeviceInfo.Split('/');
            // Exactly one '/' is required; for "App-Mobile/2.3.1 (iOS)" this returns "2.3.1".
            if (appAndDeviceInfoParts == null || appAndDeviceInfoParts.Length != 2)
            {
                return null;
            }

            return appAndDeviceInfoParts[1].Trim();
        }

        /// <summary>
        /// Get if signup source is of mobile platform
        /// </summary>
        /// <param name="signupSource"></param>
        /// <returns></returns>
        public static bool IsMobileSignupSource(SignupSource? signupSource)
        {
            // Api counts as a mobile signup source alongside the phone platforms.
            return signupSource.HasValue
                && (signupSource.Value == SignupSource.iOS || signupSource.Value == SignupSource.Android || signupSource.Value == SignupSource.WindowsPhone
                    || signupSource.Value == SignupSource.Api);
        }

        #endregion Methods
    }
}
