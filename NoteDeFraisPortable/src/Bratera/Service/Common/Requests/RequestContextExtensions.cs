using System;
using Bratera.Service.Common;

namespace Bratera.Service.Common.Requests
{
    public static class RequestContextExtensions
    {
        private const string LastChangedByField = "LastChangedBy";
        private const string UserIdField = "UserId";
        private const string BackendUserDetailsField = "BackendUserDetails";
        private const string ShouldExportRealPdfField = "ShouldExportRealPdf";
        private const string CompanyIdField = "CompanyId";
        private const string CallerIpField = "CallerIp";
        private const string CorrelationIdField = "CorrelationId";
        private const string OperationNameField = "OperationName";
        private const string MobileInstallIdField = "MobileInstallId";
        private const string MobileVersionField = "MobileVersion";
        private const string UserAgentField = "UserAgent";
        /// <summary>
        /// This name lacks the Field suffix used by the other keys, but it is still only the
        /// storage key.
        /// </summary>
        private const string IsE2EContext = "IsE2EContext";
        private const string BrowserNameField = "BrowserName";
        private const string UserTokenField = "UserToken";
        private const string PartnerTokenField = "PartnerToken";
        private const string PublicApiTokenField = "PublicApiToken";
        private const string ClockOffsetField = "ClockOffset";
        private const string TokenThumbprintField = "TokenThumbprint";
        private const string WebSessionId = "WebSessionId";

        /// <summary>
        /// Gets who last updated a given entity. 
        /// By default, free text typed by users when modifying an entity using Phone apps.
        /// On AdminPortal, will be set from sso login.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetLastChangedBy(this IRequestContext context)
        {
            return context.GetLocalData(LastChangedByField) as string;
        }

        /// <summary>
        /// Sets who last updated a given entity. 
        /// By default, free text typed by users when modifying an entity using Phone apps.
        /// On AdminPortal, will be set from sso login.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetLastChangedBy(this IRequestContext context, string value)
        {
            context.SetLocalData(LastChangedByField, value);
        }

        /// <summary>
        /// Gets the user id currently impacted, if the context is user driven.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static Guid? GetUserId(this IRequestContext context)
        {
            return context.GetLocalData(UserIdField) as Guid?;
        }

        /// <summary>
        /// Sets the user id currently impacted, if the context is user driven.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetUserId(this IRequestContext context, Guid value)
        {
            context.SetLocalData(UserIdField, value);
        }

        /// <summary>
        /// Gets the backend user detailes to impact when a user driven task is being processed.
        /// This is required only for specific calls on AdminPortal.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static BackendUserDetails GetBackendUserDetails(this IRequestContext context)
        {
            return context.GetLocalData(BackendUserDetailsField) as BackendUserDetails;
        }

        /// <summary>
        /// Sets the backend user detailes to impact when a user driven task is being processed.
        /// This is required only for specific calls on AdminPortal.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetBackendUserDetails(this IRequestContext context, BackendUserDetails value)
        {
            context.SetLocalData(BackendUserDetailsField, value);
        }

        /// <summary>
        /// Gets the export setting for pdfs: when true real pdfs, are required instead of generating and returning the html content.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static bool? GetShouldExportRealPdf(this IRequestContext context)
        {
            return context.GetLocalData(ShouldExportRealPdfField) as bool?;
        }

        /// <summary>
        /// Sets the export setting for pdfs: when true real pdfs, are required instead of generating and returning the html content.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetShouldExportRealPdf(this IRequestContext context, bool? value)
        {
            context.SetLocalData(ShouldExportRealPdfField, value);
        }

        /// <summary>
        /// Gets the currently connected company id on behalf of whose process are going to be executed.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static Guid? GetCompanyId(this IRequestContext context)
        {
            return context.GetLocalData(CompanyIdField) as Guid?;
        }

        /// <summary>
        /// Sets the currently connected company id on behalf of whose process are going to be executed.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetCompanyId(this IRequestContext context, Guid value)
        {
            context.SetLocalData(CompanyIdField, value);
        }

        /// <summary>
        /// Gets the originating ip of the current user driven call being processed.
        /// IP are used in various processes, to protect agains potential abuses.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetCallerIp(this IRequestContext context)
        {

            return context.GetLocalData(CallerIpField) as string;

        }

        /// <summary>
        /// Sets the originating ip of the current user driven call being processed.
        /// IP are used in various processes, to protect agains potential abuses.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetCallerIp(this IRequestContext context, string value)
        {
            context.SetLocalData(CallerIpField, value);
        }

        /// <summary>
        /// Gets the correlation id to track any request accross any backend service, CosmosDb write & AppInsight traces.
        /// It is the only way to link back the traces from AppInsight to their Cosmos DB counterparts.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetCorrelationId(this IRequestContext context)
        {
            // Created lazily. The first read generates a GUID and stores it, so later reads in the
            // same context return the same id.
            var correlationId = context.GetLocalData(CorrelationIdField) as string;
            if (string.IsNullOrEmpty(correlationId))
            {
                correlationId = Guid.NewGuid().ToString();
                context.SetLocalData(CorrelationIdField, correlationId);
            }
            return correlationId;
        }

        /// <summary>
        /// Sets the correlation id to track any request accross any backend service, CosmosDb write & AppInsight traces.
        /// It is the only way to link back the traces from AppInsight to their Cosmos DB counterparts.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetCorrelationId(this IRequestContext context, string value)
        {
            context.SetLocalData(CorrelationIdField, value);
        }

        /// <summary>
        /// Gets the name of the processs currently executed.
        /// Used mostly to drive priority in some high concurrency queueing scenarios.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetOperationName(this IRequestContext context)
        {
            return context.GetLocalData(OperationNameField) as string;
        }

        /// <summary>
        /// Sets the name of the processs currently executed.
        /// Used mostly to drive priority in some high concurrency queueing scenarios.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetOperationName(this IRequestContext context, string value)
        {
            context.SetLocalData(OperationNameField, value);
        }

        /// <summary>
        /// Gets the mobile install id of the current device.
        /// This value is always set in the device at instantiation, and doesn't changed, until you reinstall the application.
        /// This means any changes to mobile install id, mean either an attack, or a huge angular issue.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetMobileInstallId(this IRequestContext context)
        {
            return context.GetLocalData(MobileInstallIdField) as string;
        }

        /// <summary>
        /// Sets the mobile install id of the current device.
        /// This value is always set in the device at instantiation, and doesn't changed, until you reinstall the application.
        /// This means any changes to mobile install id, mean either an attack, or a huge angular issue.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetMobileInstallId(this IRequestContext context, string value)
        {
            context.SetLocalData(MobileInstallIdField, value);
        }

        /// <summary>
        /// Gets the mobile version of the current device, based on its own mobile native packaging process version field.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetMobileVersion(this IRequestContext context)
        {
            return context.GetLocalData(MobileVersionField) as string;
        }

        /// <summary>
        /// Sets the mobile version of the current device, based on its own mobile native packaging process version field.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetMobileVersion(this IRequestContext context, string value)
        {
            context.SetLocalData(MobileVersionField, value);
        }

        /// <summary>
        /// Gets the caller user agent, such as an IE, Firefox or Chrome user agent.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetUserAgent(this IRequestContext context)
        {
            return context.GetLocalData(UserAgentField) as string;
        }

        /// <summary>
        /// Sets the caller user agent, such as an IE, Firefox or Chrome user agent.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetUserAgent(this IRequestContext context, string value)
        {
            context.SetLocalData(UserAgentField, value);
        }

        /// <summary>
        /// This is a security flag, to switch back and forth from Recaptcha protection to Secure E2E token prottection.
        /// If true, used and approved E2E token scheme that bypasses recaptcha protection for millions of API calls.
        /// If false, require re-CAPTCHA check.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static bool GetIsE2EContext(this IRequestContext context)
        {
            // The value is stored as a string. Only a case-insensitive "True" enables the flag;
            // null, a missing entry or any other text means false.
            return (context.GetLocalData(IsE2EContext) as string)?.Equals("True", StringComparison.OrdinalIgnoreCase) ?? false ;
        }

        /// <summary>
        /// This is a security flag, to switch back and forth from Recaptcha protection to Secure E2E token prottection.
        /// If true, used and approved E2E token scheme that bypasses recaptcha protection for millions of API calls.
        /// If false, require re-CAPTCHA check.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetIsE2EContext(this IRequestContext context, string value)
        {
            context.SetLocalData(IsE2EContext, value);
        }

        /// <summary>
        /// Gets the browser name used by the little spy ninja caller to access a public share link.
        /// Not used anymore but still supported.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetBrowserName(this IRequestContext context)
        {
            return context.GetLocalData(BrowserNameField) as string;
        }

        /// <summary>
        /// Sets the browser name used by the little spy ninja caller to access a public share link.
        /// Not used anymore but still supported.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetBrowserName(this IRequestContext context, string value)
        {
            context.SetLocalData(BrowserNameField, value);
        }

        /// <summary>
        /// Gets the user token used to authenticate the current API caller.
        /// </summary>
        /// <param name="context"></param>
        public static string GetUserToken(this IRequestContext context)
        {
            return context.GetLocalData(UserTokenField) as string;
        }

        public static void SetUserToken(this IRequestContext context, string userToken)
        {
            context.SetLocalData(UserTokenField, userToken);
        }

        /// <summary>
        /// Gets the partner token used to authenticate the current API caller (only for Partner API calls).
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetPartnerToken(this IRequestContext context)
        {
            return context.GetLocalData(PartnerTokenField) as string;
        }

        /// <summary>
        /// Sets the partner token used to authenticate the current API caller (only for Partner API calls).
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static void SetPartnerToken(this IRequestContext context, string userToken)
        {
            context.SetLocalData(PartnerTokenField, userToken);
        }

        /// <summary>
        /// Gets the public API token used to authenticate the current API caller.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetPublicApiToken(this IRequestContext context)
        {
            return context.GetLocalData(PublicApiTokenField) as string;
        }

        /// <summary>
        /// Sets the public API token used to authenticate the current API caller.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static void SetPublicApiToken(this IRequestContext context, string brateraPublicApiToken)
        {
            context.SetLocalData(PublicApiTokenField, brateraPublicApiToken);
        }


        /// <summary>
        /// Gets the clock offset for the current API caller (to deal with clock issues), token always has a time offset, BaseTypes.TokenOffset.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static TimeSpan GetClockOffset(this IRequestContext context)
        {
            // An absent or non-TimeSpan entry yields a zero offset rather than null.
            return context.GetLocalData(ClockOffsetField) as TimeSpan? ?? TimeSpan.Zero;
        }

        /// <summary>
        ///  Sets the clock offset for the current API caller (to deal with clock issues), token always has a time offset, BaseTypes.TokenOffset.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="dateTimeOffset"></param>
        public static void SetClockOffset(this IRequestContext context, TimeSpan dateTimeOffset)
        {
            context.SetLocalData(ClockOffsetField, dateTimeOffset);
        }

        /// <summary>
        /// Gets the token thumbprint, if the token contains a version.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetTokenThumbprint(this IRequestContext context)
        {
            // Returns an empty string rather than null when no thumbprint was set.
            return context.GetLocalData(TokenThumbprintField) as string ?? string.Empty;
        }

        /// <summary>
        ///  Sets the token thumbprint, if the token contains a version.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="tokenVersion"></param>
        public static void SetTokenThumbprint(this IRequestContext context, string tokenVersion)
        {
            context.SetLocalData(TokenThumbprintField, tokenVersion);
        }

        /// <summary>
        /// Gets the web session id created by the server: to track a browser 'session' accross a long journey.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetWebSessionId(this IRequestContext context)
        {
            return context.GetLocalData(WebSessionId) as string;
        }

        /// <summary>
        /// Sets the web session id created by the server: to track a browser 'session' accross a long journey.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public static void SetWebSessionId(this IRequestContext context, string value)
        {
            context.SetLocalData(WebSessionId, value);
        }
    }
}
