/*
 * Holds the constants and lookups used to build social sign-in requests for Google, Apple and
 * LinkedIn. Per-provider switches return the client id, response type, scope, authorization URL
 * and service callback, each null for an unknown provider. Other methods derive the app's custom
 * URL scheme and device platform from a Xamarin platform, the library platform enum, a user agent
 * or the state string. The second ';' field of the state string carries the language.
 */
using System;
using System.Linq;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model.SocialSSO;

namespace NoteDeFraisPortable.Helpers
{
    public static class SocialSSOHelpers
    {
        public const string GoogleClientID = "GOOGLE_CLIENT_ID_PLACEHOLDER";

        public const string LinkedInClientID = "LINKEDIN_CLIENT_ID_PLACEHOLDER";

        public const string AppleClientID = "APPLE_CLIENT_ID_PLACEHOLDER";

        public const string GoogleServiceCallBack = "verifySocialAuth/MobileGoogle";

        /// <summary>
        /// LinkedIn has separate Android, iOS and web callbacks, but GetServiceEndpoint returns
        /// only the web one.
        /// </summary>
        public const string LinkedInAndroidServiceCallBack = "socialSignup/verifySocialAuth/AndroidLinkedIn";

        public const string LinkedInIosServiceCallBack = "socialSignup/verifySocialAuth/iOSLinkedIn";

        public const string LinkedInWebServiceCallBack = "verifySocialAuth/LinkedIn";

        public const string AppleServiceCallBack = "verifySocialAuth/Apple";

        /// <summary>
        /// These three markers are searched for inside the state string by GetPlatformFromState.
        /// </summary>
        public const string AndroidPlatform = "androidPlatform";

        public const string iOSPlatform = "iOsPlatform";

        public const string FlutterPlatfom = "flutterPlatform";

        /// <summary>
        /// Response types and scopes are already URL-encoded, with %20 standing for a space, so
        /// they can go into a query string as they are.
        /// </summary>
        public const string GoogleResponseType = "code";

        public const string AppleResponseType = "code%20id_token";

        public const string LinkedInResponseType = "code";

        public const string GoogleScope = "email%20profile";

        public const string AppleScope = "name%20email";

        public const string LinkedInScope = "r_emailaddress%20r_liteprofile";

        /// <summary>
        /// None of the per-provider switches covers response mode; this value is Apple's alone.
        /// </summary>
        public const string AppleResponseMode = "form_post";

        public const string GoogleAuthorizationURI = "https://accounts.google.com/o/oauth2/v2/auth";

        public const string LinkedInAuthorizationURI = "https://www.linkedin.com/oauth/v2/authorization";

        public const string AppleAuthorizationURI = "https://appleid.apple.com/auth/authorize";

        public const string SchemeSeparator = "://";

        public const string Email = "email";

        public const string SocialAuthContext = "socialAuthContext";
        
        public const string Token = "token";

        public const string IsPrivateEmail = "isPrivateEmail";

        public const string SocialAuthError = "socialAuthError";

        public const string FirstName = "firstName";

        public const string LastName= "lastName";

        public const string UserMessage = "userMessage";

        /// <summary>
        /// Example: Apple gives "code%20id_token", requesting both an authorization code and an ID
        /// token. Any value outside the three providers gives null.
        /// </summary>
        public static string GetProviderResponseType(SocialSSoProviderType provider)
        {
            switch (provider)
            {
                case SocialSSoProviderType.Google:
                    return GoogleResponseType;
                case SocialSSoProviderType.Apple:
                    return AppleResponseType;
                case SocialSSoProviderType.LinkedIn:
                    return LinkedInResponseType;
                default: return null;
            }
        }

        public static string GetProviderScope(SocialSSoProviderType provider)
        {
            switch (provider)
            {
                case SocialSSoProviderType.Google:
                    return GoogleScope;
                case SocialSSoProviderType.Apple:
                    return AppleScope;
                case SocialSSoProviderType.LinkedIn:
                    return LinkedInScope;
                default: return null;
            }
        }

        /// <summary>
        /// For LinkedIn this gives the web callback, never the Android or iOS ones.
        /// </summary>
        public static string GetServiceEndpoint(SocialSSoProviderType provider)
        {
            switch (provider)
            {
                case SocialSSoProviderType.Google:
                    return GoogleServiceCallBack;
                case SocialSSoProviderType.Apple:
                    return AppleServiceCallBack;
                case SocialSSoProviderType.LinkedIn:
                    return LinkedInWebServiceCallBack;
                default: return null;
            }
        }

        public static string GetProviderAuthURL(SocialSSoProviderType provider)
        {
            switch (provider)
            {
                case SocialSSoProviderType.Google:
                    return GoogleAuthorizationURI;
                case SocialSSoProviderType.Apple:
                    return AppleAuthorizationURI;
                case SocialSSoProviderType.LinkedIn:
                    return LinkedInAuthorizationURI;
                default: return null;
            }
        }

        public static string GetProviderClientID(SocialSSoProviderType provider)
        {
            switch (provider)
            {
                case SocialSSoProviderType.Google:
                    return GoogleClientID;
                case SocialSSoProviderType.Apple:
                    return AppleClientID;
                case SocialSSoProviderType.LinkedIn:
                    return LinkedInClientID;
                default: return null;
            }
        }

        /// <summary>
        /// Takes Xamarin.Essentials platforms, while GetServiceMobileCustomScheme takes the
        /// Bratera.Device enum, which also has the new app platforms.
        /// </summary>
        public static string GetMobileCustomScheme(Xamarin.Essentials.DevicePlatform platform)
        {
            if (platform == Xamarin.Essentials.DevicePlatform.Android)
            {
                return "com.quadevo.quadevo://";
            }
            else if (platform == Xamarin.Essentials.DevicePlatform.iOS)
            {
                return "com.garvodex.bratera://";
            }

            return null;
        }

        /// <summary>
        /// Both new app platforms share one scheme, separate from those of the older Android and
        /// iOS apps.
        /// </summary>
        public static string GetServiceMobileCustomScheme(DevicePlatform platform)
        {
            switch (platform)
            {
                case DevicePlatform.Android:
                    return "com.quadevo.quadevo://";
                case DevicePlatform.iOS:
                    return "com.garvodex.bratera://";
                case DevicePlatform.NewAndroid:
                case DevicePlatform.NewIOS:
                    return "com.bratera.revamped://";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Checks are case-sensitive and run in order. A null or non-mobile agent gives null,
        /// Android is tested before iPhone, and "like Mac OS" also counts as iOS. Only the Android
        /// and iOS schemes can result here; GetDevicePlatformFromUserAgent is the method that
        /// detects "NewApp".
        /// </summary>
        public static string GetMobileCustomSchemeFromUserAgent(string userAgent)
        {
            if (userAgent is null)
            {
                return null;
            }

            if (!userAgent.Contains("Mobile"))
            {
                return null;
            }

            if (userAgent.Contains("Android"))
            {
                return GetServiceMobileCustomScheme(DevicePlatform.Android);
            }
            else if (userAgent.Contains("iPhone") || userAgent.Contains("like Mac OS"))
            {
                return GetServiceMobileCustomScheme(DevicePlatform.iOS);
            }

            return null;
        }

        /// <summary>
        /// "Mobile" is matched case-sensitively, while "NewApp", "Android" and "iPhone" ignore
        /// case, and "like Mac OS" is not checked. Example: an agent containing "Mobile", "newapp"
        /// and "iPhone" gives NewIOS. Any agent without "Mobile" gives Service.
        /// </summary>
        public static DevicePlatform GetDevicePlatformFromUserAgent(string userAgent)
        {
            if (userAgent is null || !userAgent.Contains("Mobile"))
            {
                return DevicePlatform.Service;
            }

            var isNewApp = userAgent.Contains("NewApp", StringComparison.OrdinalIgnoreCase);
            if (userAgent.Contains("Android", StringComparison.OrdinalIgnoreCase))
            {
                return isNewApp ? DevicePlatform.NewAndroid : DevicePlatform.Android;
            }
            else if (userAgent.Contains("iPhone", StringComparison.OrdinalIgnoreCase))
            {
                return isNewApp ? DevicePlatform.NewIOS : DevicePlatform.iOS;
            }

            return DevicePlatform.Service;
        }

        /// <summary>
        /// Markers are tested in the order iOS, Android, Flutter, so a state containing several
        /// markers takes the first match. The Flutter marker maps to NewIOS, and null or no marker
        /// gives Service.
        /// </summary>
        public static DevicePlatform GetPlatformFromState(string state)
        {
            if (state != null)
            {
                if (state.Contains(iOSPlatform)) { return DevicePlatform.iOS; }
                if (state.Contains(AndroidPlatform)) { return DevicePlatform.Android; }
                if (state.Contains(FlutterPlatfom)) { return DevicePlatform.NewIOS; }
            }

            return DevicePlatform.Service;
        }

        /// <summary>
        /// The language is the second ';'-separated field. Example: "x;fr" gives "fr", while "x" or
        /// "x; " gives null.
        /// </summary>
        public static string GetLanguageFromState(string state)
        {
            if (state != null)
            {
                var language = state.Split(';').ElementAtOrDefault(1);

                return string.IsNullOrWhiteSpace(language) ? null : language;
            }

            return null;
        }
    }
}
