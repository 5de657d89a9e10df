/*
 * Wraps many server endpoints as extension methods on IBrateraBaseClient. Each method builds a
 * relative URL and query string, mostly with string.Format and the invariant culture, then passes
 * it with an optional body and timeout to a GET, POST, PUT, DELETE or stream call. The second
 * group of methods supplies those call helpers for InternalBrateraBaseClient. The typed helpers
 * decode response bodies from MessagePack, and the stream helpers wrap the raw bytes in a
 * MemoryStream. The Safe helpers catch every exception and turn it into a BaseResponse-derived
 * error object through ReturnDefaultErrorResponse, which tracks telemetry and localizes the
 * message when a current ViewModel and Device exist. The class has no fields, and the sync calls
 * share one URL builder that masks the user token before tracing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates.Models;
using Bratera.Service.Api;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Bratera.Service.Common.InvoicesCollector;
using Bratera.Service.Payment.Swan.Models;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Card;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Payment;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.WebContracts;
using HttpContent = System.Net.Http.HttpContent;
using NoteDeFraisPortable.Model.Service;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.WebService.Card;
using NoteDeFraisPortable.WebService.Vehicles;
using NoteDeFraisPortable.Model.CrossGuestControl;
using ModelExtensions = Bratera.Service.Common.ModelExtensions;
using Constants = NoteDeFraisPortable.Constants;

namespace Bratera.Service.Client
{
    /// <summary>
    /// Bratera.WebAPI client class which provides ready-to-use endpoints.
    /// </summary>
    public static class IBrateraBaseClientExtensions
    {
        #region Extension methods

        /// <summary>
        /// Nullable BaseResponse extension method on UserMessage
        /// </summary>
        /// <param name="response"> the object to query on </param>
        /// <param name="defaultString"> the string defined by default </param>
        /// <returns> Returns the userMessage if the response object is not null. Otherwise, return teh default string. </returns>
        public static string GetUserMessageOrDefault(this BaseResponse response, string defaultString)
        {
            // A null response yields defaultString. A non-null response returns its UserMessage
            // even when that message is null.
            if (response != null)
            {
                return response.UserMessage;
            }
            else
            {
                return defaultString;
            }
        }
        #endregion

        /// <summary>
        /// Posts the credentials in the body and the two flags in the query. With both flags false,
        /// the URL is login/?overrideCompanyIsTest=False&amp;isTest=False. Interpolation uses the
        /// current culture, but booleans print the same in every culture, so the URL never varies
        /// by locale.
        /// </summary>
        public static Task<LoginResult> Login(this IBrateraBaseClient client, LoginRequest loginRequest, bool overrideCompanyIsTest = false, bool isTest = false)
        {
            // The two flags go into the query string, and the credentials go in the POST body.
            return client.CallPOST<LoginResult, LoginRequest>($"login/?overrideCompanyIsTest={overrideCompanyIsTest}&isTest={isTest}", loginRequest);
        }
        /// <summary>
        /// Marked obsolete, so every caller gets a compiler warning that points to the POST
        /// overload. Only login and password are encoded. language, version and integrationId go in
        /// as given, so a null version sends version= with no value, and language defaults to fr.
        /// The two Login overloads differ only by parameters, so a call that passes a LoginRequest
        /// always binds to the POST one.
        /// </summary>
        [Obsolete("[GET] Login is deprecated, please use the method [POST] Login instead.")]
        public static Task<LoginResult> Login(this IBrateraBaseClient client, string login, string mdp, string language = "fr", string version = null, bool setLightSession = false, bool isTest = false, bool overrideCompanyIsTest = false, string integrationId = null)
        {
            // The login and password are URL-encoded so special characters survive the query
            // string. The random GUID makes each request URL different.
            return client.CallGET<LoginResult>($"login/?login={System.Net.WebUtility.UrlEncode(login)}&pass={System.Net.WebUtility.UrlEncode(mdp)}&language={language}&version={version}&rnd={Guid.NewGuid().ToString()}&setLightSession={setLightSession}&isTest={isTest}&overrideCompanyIsTest={overrideCompanyIsTest}&integrationId={integrationId}");
        }

        /// <summary>
        /// Sends the whole token input as the POST body with no query string. The reply is decoded
        /// into the same LoginResult type the password logins return.
        /// </summary>
        public static Task<LoginResult> LoginWithMicrosoftToken(this IBrateraBaseClient client, Bratera.Service.MicrosoftTeams.Models.LoginWithMicrosoftTokenInput loginWithMicrosoftTokenInput)
        {
            return client.CallPOST<LoginResult, Bratera.Service.MicrosoftTeams.Models.LoginWithMicrosoftTokenInput>($"loginWithMicrosoftToken/", loginWithMicrosoftTokenInput);
        }

        /// <summary>
        /// The token goes into the query without URL encoding, so it must contain only characters
        /// that survive a query string unchanged. A null token sends userToken= with nothing after
        /// it.
        /// </summary>
        public static Task<LogoutResult> Logout(this IBrateraBaseClient client, string userToken)
        {
            return client.CallGET<LogoutResult>(string.Format(CultureInfo.InvariantCulture, "logout/?userToken={0}", userToken));
        }

        /// <summary>
        /// A plain GET whose only value is the company id string as given. The reply is decoded as
        /// a LogoutResult, the same type Logout uses.
        /// </summary>
        public static Task<LogoutResult> DesactivateAndUnsubscribeEmails(this IBrateraBaseClient client, string companyId)
        {
            return client.CallGET<LogoutResult>(string.Format(CultureInfo.InvariantCulture, "desactivateAndUnsubscribe/?companyId={0}", companyId));
        }

        /// <summary>
        /// A non-null overrideUtcNow prints in the invariant general pattern (month/day/year, then
        /// a 24-hour time) and is not URL encoded. With every default, only userToken varies:
        /// sendEmail=False, setLightSession=False, overrideUtcNow=, overrideCompanyIsTest=False and
        /// isSilent=False.
        /// </summary>
        public static Task<LoginResult> RefreshUserToken(this IBrateraBaseClient client, string userToken, bool sendEmail = false, bool setLightSession = false, DateTime? overrideUtcNow = null, bool overrideCompanyIsTest = false, bool isSilent = false)
        {
            // A null overrideUtcNow formats as an empty value. Booleans format as "True" or
            // "False".
            return client.CallGET<LoginResult>(string.Format(CultureInfo.InvariantCulture, "refreshUserToken/?userToken={0}&sendEmail={1}&setLightSession={2}&overrideUtcNow={3}&overrideCompanyIsTest={4}&isSilent={5}",
                userToken, sendEmail, setLightSession, overrideUtcNow, overrideCompanyIsTest, isSilent));
        }

        /// <summary>
        /// The six query values follow the argument order. userEventSource prints as its enum
        /// member name, and the two booleans print as True or False. The ticks string and
        /// validation code are inserted exactly as given, the new password data travels in the POST
        /// body through the Safe POST, and the reply wraps a LoginResult.
        /// </summary>
        public static Task<UpdateUserPasswordResponse<LoginResult>> ResetPassword(this IBrateraBaseClient client, string expirationDateInTicksStr, string validationCode, bool isTemporaryLoginContext, bool setLightSession, UserEventSource userEventSource, bool isPasswordExpiredContext, UpdateUserPasswordInput updateInput)
        {
            return client.CallPOSTSafe<UpdateUserPasswordResponse<LoginResult>, UpdateUserPasswordInput>(string.Format(CultureInfo.InvariantCulture, "updateNotSignedInUserPassword/?expirationDateInTicksStr={0}&validationCode={1}&isTemporaryLoginContext={2}&setLightSession={3}&userEventSource={4}&isPasswordExpiredContext={5}",expirationDateInTicksStr, validationCode, isTemporaryLoginContext,setLightSession, userEventSource, isPasswordExpiredContext), updateInput);
        }

        /// <summary>
        /// Posts only the mail input and has no query string. ResetUserPasswordUsingPost targets
        /// the same forgetPassword/ path but adds overrideUtcNow, and ResetUserPassword reaches it
        /// by GET with the mail in the query.
        /// </summary>
        public static Task<ResetUserPasswordResponse> ForgetPassword(this IBrateraBaseClient client, BaseMailInput baseMailInput)
        {
            return client.CallPOSTSafe<ResetUserPasswordResponse, BaseMailInput>("forgetPassword/", baseMailInput);
        }

        /// <summary>
        /// Nullable paging values left null become empty query values. For example, page null,
        /// pageSize 20, sortBy null and isDesc true give
        /// page=&amp;pageSize=20&amp;sortBy=&amp;isDesc=True. userFunction always prints a member
        /// name, Employee by default. The delegation filter is the POST body.
        /// </summary>
        public static Task<ListAndPagesCountResponse<ExtendedDelegatedUser>> GetDelegatedUsersWithPaging(this IBrateraBaseClient client, string userToken, UserDelegatedFilter userDelegatedFilter, UserFunction userFunction = UserFunction.Employee, int? page = null, int? pageSize = null, UserDelegationSortBy? sortBy = null, bool? isDesc = null)
        {
            return client.CallPOSTSafe<ListAndPagesCountResponse<ExtendedDelegatedUser>, UserDelegatedFilter>(
                string.Format(CultureInfo.InvariantCulture, "delegatedUser/paging/?userToken={0}&userFunction={1}&page={2}&pageSize={3}&sortBy={4}&isDesc={5}",
                userToken, userFunction, page, pageSize, sortBy, isDesc), userDelegatedFilter);
        }
        /// <summary>
        /// Interpolation prints userRights as its enum member name, or as nothing when it is null.
        /// A default call therefore ends in userRights= with no value.
        /// </summary>
        public static Task<CountResponse> AccessDelegatesCount(this IBrateraBaseClient client, string userToken, ModelExtensions.UserRightsEnum? userRights = null)
        {
            return client.CallGETSafe<CountResponse>($"accessDelegatesCount/?userToken={userToken}&userRights={userRights}");
        }
        /// <summary>
        /// companyId prints in the hyphenated Guid form, and a null lastSyncToken or clientVersion
        /// arrives as an empty value. The relation request naming the delegated user is the POST
        /// body, and the reply is a LoginResult for the switched session.
        /// </summary>
        public static Task<LoginResult> SwitchUser(this IBrateraBaseClient client, string userToken, Guid companyId, UserDelegatedRelationRequest userDelegatedRelationRequest, string lastSyncToken = null, string clientVersion = null)
        {
            return client.CallPOSTSafe<LoginResult, UserDelegatedRelationRequest>(
                string.Format(CultureInfo.InvariantCulture, "delegatedUser/switchUser/?userToken={0}&companyId={1}&lastSyncToken={2}&clientVersion={3}",
                userToken, companyId, lastSyncToken, clientVersion), userDelegatedRelationRequest);
        }
        /// <summary>
        /// The stream is posted as the body and is not wrapped in a using block here, so the caller
        /// owns it and disposes it after the task ends. Only the optional time override goes in the
        /// query, and it is empty when null.
        /// </summary>
        public static Task<ResultCodeEnum> Saml2(this IBrateraBaseClient client, Stream streamToPost, DateTime? overrideUtcNow = null)
        {
            return client.CallPOST<ResultCodeEnum, Stream>(string.Format(CultureInfo.InvariantCulture, "saml2/?overrideUtcNow={0}", overrideUtcNow), streamToPost);
        }

        /// <summary>
        /// The partner name is a path segment, not a query value. The URL is redirectToSSO/
        /// followed directly by the name as given, with no encoding and no trailing slash.
        /// </summary>
        public static Task<ExternalRedirectionLinkResponse> RedirectToGTSSO(this IBrateraBaseClient client, string partnerName)
        {
            return client.CallGET<ExternalRedirectionLinkResponse>(string.Format(CultureInfo.InvariantCulture, "redirectToSSO/{0}", partnerName));
        }

        /// <summary>
        /// This path has no slash before the question mark, unlike most paths in this class, and
        /// the code is inserted unencoded. The reply is a bare ResultCodeEnum rather than a
        /// response object.
        /// </summary>
        public static Task<ResultCodeEnum> TravelPlanetSSO(this IBrateraBaseClient client, string code)
        {
            return client.CallGET<ResultCodeEnum>(string.Format(CultureInfo.InvariantCulture, "TravelPlanet/SSO?code={0}", code));
        }

        /// <summary>
        /// lastSyncToken fills the lastSyncDate query value. withImage stays false, so the path is
        /// sync/. The input body may be null, and the request is allowed three minutes.
        /// </summary>
        public static Task<SyncResult> Sync(this IBrateraBaseClient client, string userToken, string lastSyncToken, string clientVersion, SyncInput syncInput = null, bool shouldRecomputeInvoiceValues = false, DateTime? overrideUtcNow = null, Guid? correlationId = null, bool isTest = false)
        {
            var urlOfSync = GetRelativeUrlForSync(userToken, lastSyncToken, clientVersion, true, shouldRecomputeInvoiceValues, overrideUtcNow, correlationId, isTest);
            // Sync always sends noChanges as true. Use SyncWithResult to control that flag.
            return client.CallPOST<SyncResult, SyncInput>(urlOfSync,syncInput, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Every interpolated value is a string, so culture has no effect. The invoice id is passed
        /// as a string rather than a Guid and is inserted as given. The sync input goes in the POST
        /// body.
        /// </summary>
        public static Task<BaseResponse> SplitInvoiceByCategories(this IBrateraBaseClient client, string userToken, string invoiceId, string clientVersion, SyncInput syncInput)
        {
            return client.CallPOST<BaseResponse, SyncInput>($"splitInvoiceByCategories/?userToken={userToken}&invoiceId={invoiceId}&clientVersion={clientVersion}", syncInput);
        }

        /// <summary>
        /// The request matches Sync except that noChanges is a parameter, false by default, so the
        /// caller decides the flag. Both calls share GetRelativeUrlForSync and the three-minute
        /// timeout, so a URL change there affects both.
        /// </summary>
        public static Task<SyncResult> SyncWithResult(this IBrateraBaseClient client, string userToken, string lastSyncToken, string clientVersion, SyncInput syncInput = null,
            bool noChanges = false, bool shouldRecomputeInvoiceValues = false, DateTime? overrideUtcNow = null, Guid? correlationId = null, bool isTest = false)
        {
            var urlOfSync = GetRelativeUrlForSync(userToken, lastSyncToken, clientVersion, noChanges, shouldRecomputeInvoiceValues, overrideUtcNow, correlationId, isTest);
            return client.CallPOST<SyncResult, SyncInput>(urlOfSync, syncInput, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Sends the image and the sync input together as form data. The input is serialized first
        /// and placed in a one-entry dictionary, which is then combined with the image stream into
        /// form content named by fileName. Unlike the other sync calls, this method is async so it
        /// can dispose that content only after the POST has finished.
        /// </summary>
        public static async Task<SyncResult> SyncWithImage(this IBrateraBaseClient client, string userToken, string fileName, SyncInput syncInput, Stream imageContent, string lastSyncToken,
            string clientVersion, bool noChanges = false, bool shouldRecomputeInvoiceValues = false, DateTime? overrideUtcNow = null, Guid? correlationId = null, bool isTest = false, bool withImage = false)
        {
            // The dictionary gets exactly one key, syncInput, which ToFormDataContent receives
            // alongside the image stream and file name.
            var form = new Dictionary<string, string>();
            // The sync input travels as a MessagePack-serialized form field next to the image
            // part, not as the request body.
            var encodedSyncInput = syncInput.ToSerializedString(SerializationType.MessagePack, false);
            form.Add("syncInput", encodedSyncInput);
            // withImage defaults to false here. Only when a caller sets it does the path become
            // syncWithImage with the &doResize=True&fileType= suffix, because this method never
            // passes doResize or fileType and the builder defaults apply.
            var urlOfSync = GetRelativeUrlForSync(userToken, lastSyncToken, clientVersion, noChanges, shouldRecomputeInvoiceValues, overrideUtcNow, correlationId, isTest, withImage);

            // The await sits inside the using block, so the form content is disposed only after
            // the POST task has completed. Returning the task without awaiting would dispose the
            // content while the request might still be reading it.
            using (var httpContent = imageContent.ToFormDataContent(fileName, form))
                return await client.CallPOST<SyncResult, HttpContent>(urlOfSync, httpContent, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// The caller builds and owns the content. This overload returns the task without awaiting
        /// it, so the caller must keep the content undisposed until that task completes. With
        /// withImage left at its default of false, the content is posted to the plain sync path.
        /// </summary>
        public static Task<SyncResult> SyncWithImage(this IBrateraBaseClient client, string userToken, string lastSyncToken, string clientVersion,HttpContent httpContent = null, bool noChanges = false, bool shouldRecomputeInvoiceValues = false, DateTime? overrideUtcNow = null, Guid? correlationId = null, bool isTest = false, bool withImage = false)
        {
            var urlOfSync = GetRelativeUrlForSync(userToken, lastSyncToken, clientVersion, noChanges, shouldRecomputeInvoiceValues, overrideUtcNow, correlationId, isTest, withImage);

            return client.CallPOST<SyncResult, HttpContent>(urlOfSync, httpContent, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Builds the URL for every sync call in this class. For example, withImage false,
        /// userToken T, lastSyncToken null, noChanges true, clientVersion 1.0 and the other values
        /// defaulted give
        /// sync/?userToken=T&amp;lastSyncDate=&amp;noChanges=True&amp;clientVersion=1.0&amp;shouldRecomputeInvoiceValues=False&amp;overrideUtcNow=&amp;correlationId=&amp;isTest=False.
        /// No caller here passes doResize or fileType, so an image URL always ends with
        /// &amp;doResize=True&amp;fileType=.
        /// </summary>
        private static string GetRelativeUrlForSync(string userToken, string lastSyncToken, string clientVersion, bool noChanges, bool shouldRecomputeInvoiceValues, DateTime? overrideUtcNow, Guid? correlationId, bool isTest, bool withImage = false, bool doResize = true, string fileType = null)
        {
            // The path is "syncWithImage" or "sync", followed by the shared query string. A null
            // argument formats as an empty value, so a missing lastSyncToken sends "lastSyncDate="
            // with nothing after it.
            var relativeUrl = (
                withImage ?
                "syncWithImage" :
                "sync")
                + string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "/?userToken={0}&lastSyncDate={1}&noChanges={2}&clientVersion={3}&shouldRecomputeInvoiceValues={4}&overrideUtcNow={5}&correlationId={6}&isTest={7}",
                    userToken, lastSyncToken, noChanges, clientVersion, shouldRecomputeInvoiceValues, overrideUtcNow, correlationId, isTest);
            // doResize and fileType are appended only for image uploads, so the plain sync URL
            // never carries them.
            if (withImage)
            {
                // For example, with doResize true and fileType null, this appends
                // "&doResize=True&fileType=" to the sync URL.
                relativeUrl = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}&doResize={1}&fileType={2}", relativeUrl, doResize, fileType);
            }

            // The token is masked before logging so it never reaches the trace. The empty check is
            // required because string.Replace throws ArgumentException when the value to replace
            // is empty.
            Logger.Trace(string.IsNullOrEmpty(userToken) ? relativeUrl : relativeUrl.Replace(userToken, "***"));

            // The returned URL still holds the real token; only the traced copy shows asterisks.
            // Replace swaps every occurrence, so any other query value that happens to contain the
            // token text is masked in the trace as well.
            return relativeUrl;
        }

        /// <summary>
        /// Uses the same URL as SyncWithResult. Only the converter differs: it hands back the body
        /// bytes so the caller can decode them itself.
        /// </summary>
        public static Task<byte[]> SyncRaw(this IBrateraBaseClient client, string userToken, string lastSyncToken, string clientVersion, SyncInput syncInput = null, bool noChanges = false, bool shouldRecomputeInvoiceValues = false, DateTime? overrideUtcNow = null, Guid? correlationId = null, bool isTest = false)
        {
            var urlOfSync = GetRelativeUrlForSync(userToken, lastSyncToken, clientVersion, noChanges, shouldRecomputeInvoiceValues, overrideUtcNow, correlationId, isTest);
            // The identity converter returns the raw response bytes without deserializing them.
            return client.CallPOST<byte[], SyncInput>(urlOfSync,syncInput, result => result, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// The three identifiers are strings inserted as given, and there is no user token in this
        /// query. The reply wraps a SyncResult, and the call is allowed three minutes, matching the
        /// sync posts.
        /// </summary>
        public static Task<BaseResponse<SyncResult>> GetUserSyncResult(this IBrateraBaseClient client, string userIdStr, string companyIdStr, string syncIdStr)
        {
            return client.CallGET<BaseResponse<SyncResult>>(string.Format(CultureInfo.InvariantCulture, "syncResult/?userIdStr={0}&companyIdStr={1}&syncIdStr={2}&authKey=AUTH_KEY_PLACEHOLDER", userIdStr, companyIdStr, syncIdStr), TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// For example, code c, mail a@b and the default landing page produce
        /// saml/?code=c&amp;state=a@b;Default. Neither the code nor the mail is URL encoded, so
        /// both must already be query-safe. The landing page prints as its enum member name.
        /// </summary>
        public static Task<ResultCodeEnum> LoginWithAADWebAuthorizationCode(this IBrateraBaseClient client, string code, string userMail, SsoLandingPage landingPage = SsoLandingPage.Default)
        {
            // The state parameter joins the mail and the landing page with a semicolon, in that
            // order.
            return client.CallGET<ResultCodeEnum>(string.Format(CultureInfo.InvariantCulture, "saml/?code={0}&state={1};{2}", code, userMail, landingPage));
        }

        /// <summary>
        /// Only the path differs from the SAML variant, so both endpoints read the same state
        /// layout, and a change to that layout must be made in both methods.
        /// </summary>
        public static Task<ResultCodeEnum> LoginWithOpenIdWebAuthorizationCode(this IBrateraBaseClient client, string code, string userMail, SsoLandingPage landingPage = SsoLandingPage.Default)
        {
            // Same state layout as the SAML variant: mail, then landing page, separated by a
            // semicolon.
            return client.CallGET<ResultCodeEnum>(string.Format(CultureInfo.InvariantCulture, "openid/?code={0}&state={1};{2}", code, userMail, landingPage));
        }

        /// <summary>
        /// The token is inserted unencoded, and setLightSession prints as True or False. The reply
        /// is a bare result code with no message or details.
        /// </summary>
        public static Task<ResultCodeEnum> LoginWithDelegatedUserToken(this IBrateraBaseClient client, string token, bool setLightSession = false)
        {
            return client.CallGET<ResultCodeEnum>(string.Format(CultureInfo.InvariantCulture, "delegatedLogin/login/?token={0}&setLightSession={1}", token, setLightSession));
        }

        /// <summary>
        /// A GET whose only query value is the token. The reply is a plain BaseResponse with no
        /// payload.
        /// </summary>
        public static Task<BaseResponse> AuthSetSession(this IBrateraBaseClient client, string token)
        {
            return client.CallGET<BaseResponse>(string.Format(CultureInfo.InvariantCulture, "auth/setSession/?token={0}", token));
        }

        /// <summary>
        /// The JWT request travels in the POST body to jwt/, so no token value appears in the URL.
        /// </summary>
        public static Task<LoginResult> LoginWithAADJwtToken(this IBrateraBaseClient client, JwtLoginRequest jwtLoginRequest)
        {
            return client.CallPOST<LoginResult, JwtLoginRequest>("jwt/", jwtLoginRequest);
        }

        /// <summary>
        /// Plain string concatenation turns a null token or path into an empty string, so a null
        /// path sends path= at the end of the URL. The token is not encoded either.
        /// </summary>
        public static Task<ResultCodeEnum> RedirectToWebUsingToken(this IBrateraBaseClient client,
            string userToken, string path)
        {
            // The path is appended without encoding, so it must already be query-safe.
            return client.CallGET<ResultCodeEnum>("redirect/web/?userToken=" + userToken + "&path=" + path);
        }

        /// <summary>
        /// The cancellation token is passed by name so that the optional timeout and header
        /// parameters before it keep their defaults. language is inserted unencoded.
        /// </summary>
        public static Task<BaseResponse<CompanyThemeAndSsoSettings>> GetCompanySsoSettingsAndCompanyTheme(
            this IBrateraBaseClient client, string userMail, string language, CancellationToken cancellationToken = default)
        {
            // The mail is URL-encoded because it may contain characters such as "+" that would
            // otherwise be misread in the query.
            return client.CallGETSafe<BaseResponse<CompanyThemeAndSsoSettings>>(
                string.Format(CultureInfo.InvariantCulture, "ssoConfigurationAndCompanyTheme/?userMail={0}&language={1}", System.Net.WebUtility.UrlEncode(userMail), language), cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Only the email is URL encoded. language, ip, both captcha values and the validation code
        /// go in as given. Every parameter defaults to null, so a bare call sends six empty values.
        /// </summary>
        public static Task<OneClickSignUpResult> GetOneClickSignUpInformation(this IBrateraBaseClient client, string language = null,
            string email = null, string ip = null, string captchaToken = null, string captchaAction = null, string validationCode = null)
        {
            return client.CallGETSafe<OneClickSignUpResult>(
                string.Format(CultureInfo.InvariantCulture, "oneClick/?language={0}&email={1}&ip={2}&captchaToken={3}&captchaAction={4}&validationCode={5}",
                    language, System.Net.WebUtility.UrlEncode(email), ip, captchaToken, captchaAction, validationCode));
        }

        /// <summary>
        /// There is no slash between createCompany and the question mark, and the query key
        /// UserEventSource starts with a capital letter. With defaults, the tail reads
        /// UserEventSource=&amp;externalIntegrationUrlParams=&amp;visibilityDelayInMinutes=90, and
        /// the company input is the POST body.
        /// </summary>
        public static Task<CreateCompanyResponse> CreateCompany(this IBrateraBaseClient client, CreateCompanyInput companyInput, bool setLightSession = false,
            DateTime? overrideUtcNow = null, UserEventSource? userEventSource = null, string externalIntegrationUrlParams = null, int visibilityDelayInMinutes = 90)
        {
            return client.CallPOSTSafe<CreateCompanyResponse, CreateCompanyInput>(
                string.Format(CultureInfo.InvariantCulture, "createCompany?setLightSession={0}&overrideUtcNow={1}&UserEventSource={2}&externalIntegrationUrlParams={3}&visibilityDelayInMinutes={4}",
                    setLightSession, overrideUtcNow, userEventSource, externalIntegrationUrlParams, visibilityDelayInMinutes), companyInput);
        }

        /// <summary>
        /// Posts the company input with no query string, so none of CreateCompany's options, such
        /// as the 90-minute visibility delay, are sent.
        /// </summary>
        public static Task<CreateCompanyResponse> CreateCompanyNew(this IBrateraBaseClient client, CreateCompanyInput companyInput)
        {
            return client.CallPOSTSafe<CreateCompanyResponse, CreateCompanyInput>("createCompanyNew", companyInput);
        }

        /// <summary>
        /// A plain GET with no user token. Its only value is the company Guid in hyphenated form.
        /// </summary>
        public static Task<BaseResponse> ReportCompanyToIntercom(this IBrateraBaseClient client, Guid companyId)
        {
            return client.CallGET<BaseResponse>(string.Format(CultureInfo.InvariantCulture, "reportCompanyToIntercom/?companyId={0}", companyId));
        }

        #region Receipts

        /// <summary>
        /// Uploads one receipt image. The eighteen values other than the client and the stream go
        /// to ClientHelpers.GetAddImageUrl in this method's own order, and that helper builds the
        /// whole query. The stream is the body, and the reply bytes become a bool.
        /// </summary>
        public static Task<bool> AddImage(this IBrateraBaseClient client, string userToken, Guid imageId, Stream imageContent, object context, GpsData gpsData, bool doOcr, bool doResize,
            bool isEncrypted = false, string fileType = null, string imageName = null, Guid? missionId = null, InvoiceUseType invoiceUseType = InvoiceUseType.Invoice, InvoiceSource invoiceSource = InvoiceSource.Web,
            PhotoSource? photoSource = null, bool isMultiPagesInvoice = false, string softwareVersionName = null, bool? doSplit = null, DateTime? utcNowOverride = null, string queueName = null)
        {
            // The helper's URL is then used as a format string with no arguments, so it must
            // contain no braces, which string.Format would read as format items.
            var url = ClientHelpers.GetAddImageUrl(userToken, imageId, context, gpsData, doOcr, doResize, isEncrypted, fileType, imageName, missionId, invoiceUseType, invoiceSource, photoSource, isMultiPagesInvoice, softwareVersionName, doSplit, utcNowOverride, queueName);
            // Image uploads allow 3 minutes. The response bytes are converted to a bool by
            // GetBoolFromByteArray.
            return client.CallPOST<bool, Stream>(string.Format(CultureInfo.InvariantCulture, url), imageContent, ClientHelpers.GetBoolFromByteArray, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Follows the AddImage upload pattern. ClientHelpers builds the vehicle URL from four
        /// values, and the stream is posted with a three-minute limit; the reply bytes become a
        /// bool.
        /// </summary>
        public static Task<bool> AddVehicleRegistrationImage(this IBrateraBaseClient client, string userToken, Guid vehicleId, Stream imageContent, string imageName = null, bool isViewAdminProVehicle = false)
        {
            var url = ClientHelpers.GetAddVehicleRegistrationImageUrl(userToken, vehicleId, imageName, isViewAdminProVehicle);

            return client.CallPOST<bool, Stream>(string.Format(CultureInfo.InvariantCulture, url), imageContent, ClientHelpers.GetBoolFromByteArray, TimeSpan.FromMinutes(3));
        }


        /// <summary>
        /// Posts a payment receipt image. ClientHelpers.GetAddPaymentReceiptUrl takes imageName
        /// before gpsData, unlike this method's parameter order, so any change to this call must
        /// follow the helper's order, not this one.
        /// </summary>
        public static Task<bool> AddImageForPaymentReceipt(this IBrateraBaseClient client, string userToken, Guid imageId, Stream imageContent, GpsData gpsData, bool doResize, string fileType = null,
            string imageName = null, Guid? missionId = null, InvoiceSource invoiceSource = InvoiceSource.Web, string softwareVersionName = null, PhotoSource? photoSource = null, bool? doSplit = null)
        {
            var url = ClientHelpers.GetAddPaymentReceiptUrl(userToken, imageId, imageName, gpsData, doResize, fileType, missionId, invoiceSource, softwareVersionName, photoSource, doSplit);
            return client.CallPOST<bool, Stream>(string.Format(CultureInfo.InvariantCulture, url), imageContent, ClientHelpers.GetBoolFromByteArray, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Null width and height send empty width= and height= values. With getWormVersion false,
        /// the path is plain image/. The reply is read as a stream with a three-minute limit.
        /// </summary>
        public static Task<Stream> GetImage(this IBrateraBaseClient client, string userToken, Guid imageId, bool getPdfAsPreviewImage = false,
            int? width = null, int? height = null, string fileType = null, bool getWormVersion = false, bool isCallerMobile = false, bool isForTranslation = false)
        {
            // "worm/" is inserted into the path only when getWormVersion is set. For example,
            // "image/worm/?userToken=...".
            return client.CallGETStreamSafe(string.Format(CultureInfo.InvariantCulture, "image/" + (getWormVersion ? "worm/" : string.Empty) + "?userToken={0}&imageId={1}&width={2}&height={3}&getPdfAsPreviewImage={4}&fileType={5}&isCallerMobile={6}&isForTranslation={7}",
                userToken, imageId, width, height, getPdfAsPreviewImage, fileType, isCallerMobile, isForTranslation), TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Deletion is a GET request to image/delete/, not an HTTP DELETE request.
        /// </summary>
        public static Task<bool> DeleteImage(this IBrateraBaseClient client, string userToken, Guid imageId)
        {
            // The response bytes are converted to a bool by GetBoolFromByteArray instead of being
            // deserialized from MessagePack.
            return client.CallGET<bool>(string.Format(CultureInfo.InvariantCulture, "image/delete/?userToken={0}&imageId={1}", userToken, imageId), ClientHelpers.GetBoolFromByteArray);
        }

        /// <summary>
        /// The angle prints as its enum member name. The reply is read as a stream within a
        /// three-minute limit.
        /// </summary>
        public static Task<Stream> RotateImage(this IBrateraBaseClient client, string userToken, Guid imageId, RotationAngleEnum rotationAngle)
        {
            return client.CallGETStreamSafe(string.Format(CultureInfo.InvariantCulture, "image/rotate/?userToken={0}&imageId={1}&rotationAngle={2}",
                userToken, imageId, rotationAngle), TimeSpan.FromMinutes(3));
        }
        #endregion

        #region Attached files

        /// <summary>
        /// The file name is URL encoded, so a b.pdf arrives as a+b.pdf, because WebUtility encodes
        /// a space as a plus sign. A null photoSource sends photoSource=, and elementType prints
        /// its member name. Unlike AddInvoiceAttachedFile, this method uses the plain POST.
        /// </summary>
        public static Task<AddAttachedFileResponse> AddAttachedFile(this IBrateraBaseClient client, string userToken, Guid elementId, Stream fileContent, string fileName, PhotoSource? photoSource, bool isEncrypted, ElementType elementType,
            string softwareVersionName = null)
        {
            return client.CallPOST<AddAttachedFileResponse, Stream>(
                string.Format(CultureInfo.InvariantCulture, "attachedFile/add/?userToken={0}&elementId={1}&isEncrypted={2}&photoSource={3}&fileName={4}&softwareVersionName={5}&elementType={6}",
                userToken, elementId, isEncrypted, photoSource, System.Net.WebUtility.UrlEncode(fileName), softwareVersionName, elementType), fileContent, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Lists files for any kind of element. elementType, written as its member name, says which
        /// kind of element elementId refers to.
        /// </summary>
        public static Task<GetAttachedFilesMetadataResponse> GetAttachedFiles(this IBrateraBaseClient client, string userToken, Guid elementId, ElementType elementType, bool isCallerMobile = false)
        {
            return client.CallGETSafe<GetAttachedFilesMetadataResponse>(
                string.Format(CultureInfo.InvariantCulture, "attachedFiles/?userToken={0}&elementId={1}&isCallerMobile={2}&elementType={3}",
                userToken, elementId, isCallerMobile, elementType));
        }

        /// <summary>
        /// This is the only attached-file removal here sent with the DELETE verb; the invoice and
        /// vehicle versions use GET. A null userFunction sends userFunction=.
        /// </summary>
        public static Task<DeleteAttachedFileResponse> DeleteAttachedFile(this IBrateraBaseClient client, string userToken, Guid elementId, Guid fileId, ElementType elementType, UserFunction? userFunction = null)
        {
            return client.CallDELETESafe<DeleteAttachedFileResponse>(
                string.Format(CultureInfo.InvariantCulture, "attachedFile/delete/?userToken={0}&elementId={1}&fileId={2}&userFunction={3}&elementType={4}",
                userToken, elementId, fileId, userFunction, elementType));
        }

        /// <summary>
        /// The file ids travel as a list in the POST body. The element id, function and element
        /// type go in the query.
        /// </summary>
        public static Task<DeleteAttachedFileResponse> BatchDeleteAttachedFiles(this IBrateraBaseClient client, string userToken, Guid elementId, List<Guid> attachedFilesId, ElementType elementType, UserFunction? userFunction = null)
        {
            return client.CallPOSTSafe<DeleteAttachedFileResponse, List<Guid>>(
                string.Format(CultureInfo.InvariantCulture, "attachedFiles/batchDelete/?userToken={0}&elementId={1}&userFunction={2}&elementType={3}",
                userToken, elementId, userFunction, elementType), attachedFilesId);
        }

        /// <summary>
        /// Returns the file content as a stream within three minutes. isCallerMobile defaults to
        /// False in the query.
        /// </summary>
        public static Task<Stream> GetAttachedFile(this IBrateraBaseClient client, string userToken, Guid elementId, Guid fileId, ElementType elementType, bool isCallerMobile = false)
        {
            return client.CallGETStreamSafe(string.Format(CultureInfo.InvariantCulture, "attachedFile/?userToken={0}&elementId={1}&fileId={2}&elementType={3}&isCallerMobile={4}",
                userToken, elementId, fileId, elementType, isCallerMobile), TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Encodes the file name like AddAttachedFile, but addresses the file by invoiceId under
        /// file/add/ and sends it through the Safe POST. userFunction is empty when null.
        /// </summary>
        public static Task<AddAttachedFileResponse> AddInvoiceAttachedFile(this IBrateraBaseClient client, string userToken, Guid invoiceId, Stream fileContent, string fileName, PhotoSource?
            photoSource, bool isEncrypted, string softwareVersionName = null, UserFunction? userFunction = null)
        {
            return client.CallPOSTSafe<AddAttachedFileResponse, Stream>(
                string.Format(CultureInfo.InvariantCulture, "file/add/?userToken={0}&invoiceId={1}&isEncrypted={2}&photoSource={3}&fileName={4}&softwareVersionName={5}&userFunction={6}",
                userToken, invoiceId, isEncrypted, photoSource, System.Net.WebUtility.UrlEncode(fileName), softwareVersionName, userFunction), fileContent, TimeSpan.FromMinutes(3));
        }


        /// <summary>
        /// For example, with getWormVersion true the URL starts with file/worm/?userToken=.
        /// </summary>
        public static Task<Stream> GetInvoiceAttachedFile(this IBrateraBaseClient client, string userToken, Guid invoiceId, Guid fileId, bool getWormVersion = false, bool isCallerMobile = false)
        {
            // "worm/" is inserted into the path only when getWormVersion is set.
            return client.CallGETStreamSafe(string.Format(CultureInfo.InvariantCulture, "file/" + (getWormVersion ? "worm/" : "") + "?userToken={0}&invoiceId={1}&fileId={2}&isCallerMobile={3}",
                userToken, invoiceId, fileId, isCallerMobile), TimeSpan.FromMinutes(3));
        }

        /// <summary>Fetches invoices attached files for a given user and a given invoice ID.</summary>
        /// <param name="client">The InternalBrateraBaseClient.</param>
        /// <param name="userToken">The userToken that identifies the user.</param>
        /// <param name="invoiceId">The InvoiceID that identifies the receipt.</param>
        /// <returns></returns>
        public static Task<GetAttachedFilesMetadataResponse> GetInvoiceAttachedFiles(this IBrateraBaseClient client, string userToken, Guid invoiceId, bool getWormVersion = false, bool isCallerMobile = false, bool filterOnAttachedFilesWithSourceMobile = false)
        {
            // The "i" value is regenerated on each call, so every request URL differs.
            return client.CallGETSafe<GetAttachedFilesMetadataResponse>(
                string.Format(CultureInfo.InvariantCulture, "files/?userToken={0}&invoiceId={1}&i={2}&isCallerMobile={3}&filterOnAttachedFilesWithSourceMobile={4}",
                userToken, invoiceId, RandomNumberGeneratorExtensions.RandomEncryptedNumberGenerator(), isCallerMobile, filterOnAttachedFilesWithSourceMobile));
        }

        /// <summary>
        /// Mirrors the invoice file listing for vehicles under vehicle/files/, with the same random
        /// value and the same two mobile flags.
        /// </summary>
        public static Task<GetAttachedFilesMetadataResponse> GetVehicleAttachedFiles(this IBrateraBaseClient client, string userToken, Guid vehicleId, bool isCallerMobile = false, bool filterOnAttachedFilesWithSourceMobile = false)
        {
            // The "i" value is regenerated on each call, so every request URL differs.
            return client.CallGETSafe<GetAttachedFilesMetadataResponse>(
                string.Format(CultureInfo.InvariantCulture, "vehicle/files/?userToken={0}&vehicleId={1}&i={2}&isCallerMobile={3}&filterOnAttachedFilesWithSourceMobile={4}",
                userToken, vehicleId, RandomNumberGeneratorExtensions.RandomEncryptedNumberGenerator(), isCallerMobile, filterOnAttachedFilesWithSourceMobile));
        }

        /// <summary>Gets the the attached file with given ID.</summary>
        /// <param name="client">The InternalBrateraBaseClient.</param>
        /// <param name="userToken">The userToken that identifies the user.</param>
        /// <param name="vehicleId">The vehicle ID that identifies a vehicle.</param>
        /// <param name="fileId">The file ID that identifies a file.</param>
        /// <returns></returns>
        public static Task<Stream> GetVehicleAttachedFile(this IBrateraBaseClient client, string userToken, Guid vehicleId, Guid fileId, bool isCallerMobile = false)
        {
            // No random value is added here, unlike the vehicle file listing, so repeated calls
            // with the same ids build the same URL.
            return client.CallGETStreamSafe(string.Format(CultureInfo.InvariantCulture, "vehicle/file/?userToken={0}&vehicleId={1}&fileId={2}&isCallerMobile={3}",
                userToken, vehicleId, fileId, isCallerMobile), TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Removal is a GET request to vehicle/deleteFile/, not an HTTP DELETE request.
        /// </summary>
        public static Task<DeleteAttachedFileResponse> DeleteVehicleAttachedFile(this IBrateraBaseClient client, string userToken, Guid vehicleId, Guid fileId)
        {
            return client.CallGETSafe<DeleteAttachedFileResponse>(
                string.Format(CultureInfo.InvariantCulture, "vehicle/deleteFile/?userToken={0}&vehicleId={1}&fileId={2}",
                userToken, vehicleId, fileId));
        }

        /// <summary>
        /// The file name is URL encoded. Unlike the invoice upload, this method sends no software
        /// version or user function.
        /// </summary>
        public static Task<AddAttachedFileResponse> AddVehicleAttachedFile(this IBrateraBaseClient client, string userToken, Guid vehicleId, Stream fileContent, string fileName, PhotoSource?
            photoSource, bool isEncrypted)
        {
            return client.CallPOSTSafe<AddAttachedFileResponse, Stream>(
                string.Format(CultureInfo.InvariantCulture, "vehicle/addFile/?userToken={0}&vehicleId={1}&isEncrypted={2}&fileName={3}&photoSource={4}",
                userToken, vehicleId, isEncrypted, System.Net.WebUtility.UrlEncode(fileName), photoSource), fileContent, TimeSpan.FromMinutes(3));
        }
        #endregion

        /// <summary>
        /// Null paging and sorting values become empty, and a set sortBy prints its enum member
        /// name.
        /// </summary>
        public static Task<ListAndPagesCountResponse<VehicleAssignmentWithVehicleNameAndType>> GetUserVehiculeAssignements(this IBrateraBaseClient client, string userToken, int? page = null, int? pageSize = null, VehicleAssignmentSortBy? sortBy = null, bool? isDesc = null)
        {
            return client.CallGET<ListAndPagesCountResponse<VehicleAssignmentWithVehicleNameAndType>>(
                string.Format(CultureInfo.InvariantCulture, "getUserVehiculeAssignements/?userToken={0}&page={1}&pageSize={2}&sortBy={3}&isDesc={4}",
                userToken, page, pageSize, sortBy, isDesc));
        }

        /// <summary>
        /// The mission filters are the POST body. useNewMissionDateFilters is empty when null and
        /// otherwise prints True or False.
        /// </summary>
        public static Task<ListCompanyMissionsFilteredResponse> ListCompanyMissionsFiltered(this IBrateraBaseClient client, string userToken, Guid companyId, UserFunction userFunction, MissionFilters missionFilters, bool? useNewMissionDateFilters = null)
        {
            return client.CallPOSTSafe<ListCompanyMissionsFilteredResponse, MissionFilters>(
                string.Format(CultureInfo.InvariantCulture, "listCompanyMissions/?userToken={0}&companyId={1}&userFunction={2}&useNewMissionDateFilters={3}",
                userToken, companyId, userFunction, useNewMissionDateFilters), missionFilters);
        }

        /// <summary>
        /// The email is URL encoded, so a plus sign in it survives. language defaults to EN here,
        /// whereas the obsolete Login defaults to fr.
        /// </summary>
        public static Task<ExternalRedirectionLinkResponse> VerifySSO(this IBrateraBaseClient client, string userMail, SsoLandingPage landingPage = SsoLandingPage.Default, string language = "EN")
        {
            return client.CallGETSafe<ExternalRedirectionLinkResponse>(
                string.Format(CultureInfo.InvariantCulture, "verifySSO/?email={0}&landingPage={1}&language={2}", System.Net.WebUtility.UrlEncode(userMail), landingPage, language));
        }

        /// <summary>
        /// The reply decodes to a bare string, not a response object, so there is no result code to
        /// check. The name is inserted unencoded.
        /// </summary>
        public static Task<string> GetSSOMailBySSOName(this IBrateraBaseClient client, string name)
        {
            return client.CallGET<string>(string.Format(CultureInfo.InvariantCulture, "GetSSOMailBySSOName/?name={0}", name));
        }

        /// <summary>
        /// The domain name is the only query value and is inserted as given.
        /// </summary>
        public static Task<BaseResponse<PartnerSettingsResult>> GetPartnerSettings(this IBrateraBaseClient client, string domainName)
        {
            return client.CallGET<BaseResponse<PartnerSettingsResult>>(string.Format(CultureInfo.InvariantCulture, "partner/settings/?domainName={0}", domainName));
        }

        /// <summary>
        /// Both branches return the same list type, so a caller cannot tell which endpoint
        /// answered. isDesc is a plain bool that defaults to true, so the query always carries
        /// isDesc=True or isDesc=False.
        /// </summary>
        public static Task<ListAndPagesCountResponse<ExtendedVirtualCard>> GetVirtualCards(this IBrateraBaseClient client,
            string userToken, UserFunction userFunction, int? page = null, int? pageSize = null, BudgetsSortBy? sortBy = null, bool isDesc = true, BudgetFilters virtualCardsFilters = null, bool shouldCallBudgetApiInstead = false)
        {
            // When shouldCallBudgetApiInstead is set, the request goes to the budgets endpoint
            // with no company id. Otherwise it posts to the virtual card paging endpoint.
            return shouldCallBudgetApiInstead ? client.GetBudgets(userToken, userFunction, page, pageSize, sortBy, isDesc, virtualCardsFilters) : client.CallPOSTSafe<ListAndPagesCountResponse<ExtendedVirtualCard>, BudgetFilters>(
                string.Format(CultureInfo.InvariantCulture, "virtualCards/paging/?userToken={0}&userFunction={1}&page={2}&pageSize={3}&sortBy={4}&isDesc={5}",
                userToken, userFunction, page, pageSize, sortBy, isDesc), virtualCardsFilters);
        }


        /// <summary>
        /// In the old branch, the query carries seven values in this order: token, company,
        /// function, page, pageSize, sortBy, isDesc. The filters, which may be null, are the body
        /// in either branch.
        /// </summary>
        public static Task<ListAndPagesCountResponse<ExtendedVirtualCard>> ListCompanyVirtualCardsWithPaging(this IBrateraBaseClient client,
            string userToken, Guid companyId, UserFunction userFunction, int? page = null, int? pageSize = null, BudgetsSortBy? sortBy = null, bool isDesc = true, BudgetFilters virtualCardsFilters = null, bool shouldCallNewBudgetApi = false)
        {
            // The new budget API receives companyId, unlike the GetVirtualCards switch, which
            // leaves it empty.
            return shouldCallNewBudgetApi ? client.GetBudgets(userToken, userFunction, page, pageSize, sortBy, isDesc, virtualCardsFilters, companyId) : client.CallPOSTSafe<ListAndPagesCountResponse<ExtendedVirtualCard>, BudgetFilters>(
                string.Format(CultureInfo.InvariantCulture, "listCompanyVirtualCards/paging/?userToken={0}&companyId={1}&userFunction={2}&page={3}&pageSize={4}&sortBy={5}&isDesc={6}",
                userToken, companyId, userFunction, page, pageSize, sortBy, isDesc), virtualCardsFilters);
        }

        /// <summary>
        /// Here isDesc comes before sortBy in the query, the reverse of most paging calls in this
        /// class. All five nullable values are empty when null.
        /// </summary>
        public static Task<ListAndPagesCountResponse<ExtendedTransaction>> GetBrateraCardTransactions(this IBrateraBaseClient client, string userToken, ModelExtensions.TransactionFilters transactionFilters,
            UserFunction? userFunction = null, int? page = null, int? pageSize = null, bool? isDesc = null, TransactionsSortBy? sortBy = null)
        {
            return client.CallPOSTSafe<ListAndPagesCountResponse<ExtendedTransaction>, ModelExtensions.TransactionFilters>(
                string.Format(CultureInfo.InvariantCulture, "payment/transactions/?userToken={0}&userFunction={1}&page={2}&pageSize={3}&isDesc={4}&sortBy={5}",
                userToken, userFunction, page, pageSize, isDesc, sortBy), transactionFilters);
        }

        /// <summary>
        /// The card id comes before userFunction in the query and prints in hyphenated Guid form.
        /// </summary>
        public static Task<BaseResponse<ExtendedVirtualCard>> GetVirtualCardById(this IBrateraBaseClient client,
            string userToken, UserFunction userFunction, Guid virtualCardId)
        {
            return client.CallGETSafe<BaseResponse<ExtendedVirtualCard>>(
                string.Format(CultureInfo.InvariantCulture, "virtualCards/?userToken={0}&virtualCardId={1}&userFunction={2}",
                userToken, virtualCardId, userFunction));
        }

        /// <summary>
        /// cardType defaults to CardType.Alvonor and prints its member name. The state change is
        /// allowed three minutes.
        /// </summary>
        public static Task<UpdateVirtualCardStateResponse> UpdateVirtualCardState(this IBrateraBaseClient client,
            string userToken, UpdateCardStateInput updateInput, UserFunction userFunction, DateTime? overrideUtcNow = null, CardType cardType = CardType.Alvonor)
        {
            return client.CallPOSTSafe<UpdateVirtualCardStateResponse, UpdateCardStateInput>(
                string.Format(CultureInfo.InvariantCulture, "virtualCard/updateVirtualCardState/?userToken={0}&userFunction={1}&overrideUtcNow={2}&cardType={3}",
                userToken, userFunction, overrideUtcNow, cardType), updateInput, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Only the user token goes in the query. The body is the same budget input type that
        /// AddOrUpdateBudget posts.
        /// </summary>
        public static Task<BaseResponse<ExtendedVirtualCard>> RequestNewVirtualCard(this IBrateraBaseClient client,
            string userToken, BudgetAddOrUpdateInput cardRequestInput)
        {
            return client.CallPOSTSafe<BaseResponse<ExtendedVirtualCard>, BudgetAddOrUpdateInput>(
                string.Format(CultureInfo.InvariantCulture, "virtualCard/requestNew/?userToken={0}",
                userToken), cardRequestInput);
        }

        /// <summary>
        /// Posts the update input with the user function in the query. The reply wraps a
        /// VirtualCard, not the ExtendedVirtualCard the other card calls return.
        /// </summary>
        public static Task<BaseResponse<VirtualCard>> UpdateVirtualCard(this IBrateraBaseClient client, string userToken, UserFunction userFunction, VirtualCardUpdateInput updateInput)
        {
            return client.CallPOSTSafe<BaseResponse<VirtualCard>, VirtualCardUpdateInput>(
                string.Format(CultureInfo.InvariantCulture, "virtualCard/update/?userToken={0}&userFunction={1}",
                userToken, userFunction), updateInput);
        }

        /// <summary>
        /// The operation type is sent under the query key opertionType, spelled as it stands, and
        /// prints as its enum member name.
        /// </summary>
        public static Task<BaseResponse<ExtendedVirtualCard>> AddOrUpdateBudget(this IBrateraBaseClient client,
            string userToken, BudgetAddOrUpdateInput budgetAddOrUpdateInput, AddOrUpdateOrDeleteOperationType opertionType, UserFunction userFunction)
        {
            return client.CallPOSTSafe<BaseResponse<ExtendedVirtualCard>, BudgetAddOrUpdateInput>(
                string.Format(CultureInfo.InvariantCulture, "payment/budget/addOrUpdate/?userToken={0}&opertionType={1}&userFunction={2}",
                userToken, opertionType, userFunction), budgetAddOrUpdateInput);
        }

        /// <summary>
        /// Interpolation builds this URL, and there is no user token. isTest defaults to true here,
        /// unlike most calls in this class, and a null redirectType sends redirectType=.
        /// </summary>
        public static Task<BaseResponse<string>> GenerateSwanOAuthLink(this IBrateraBaseClient client, SwanAuthLinkType authLinkType, Guid userId, string accountMembershipId, string redirectType = null, bool isTest = true)
        {
            return client.CallGETSafe<BaseResponse<string>>(
                $"payment/swan/generate-oauth-link/?authLinkType={authLinkType}&userId={userId}&accountMembershipId={accountMembershipId}&redirectType={redirectType}&isTest={isTest}");
        }

        public static Task<BaseResponse<BudgetsAmounts>> RetriveCompanyBudgetAmounts(this IBrateraBaseClient client, string userToken)
        {
            // The body is posted as null, so no filter is applied from the client side.
            return client.CallPOSTSafe<BaseResponse<BudgetsAmounts>, BudgetFilters>(
                string.Format(CultureInfo.InvariantCulture, "payment/budgets/amounts/?userToken={0}",
                userToken), null);
        }

        /// <summary>
        /// dateTimeOffset is an optional int and is empty when null. The filter body may also be
        /// null, since it defaults to null.
        /// </summary>
        public static Task<HasMissionsToValidateResponse> HasCompanyMissions(this IBrateraBaseClient client, string userToken, Guid companyId, UserFunction userFunction, MissionFilters missionFilters = null, int? dateTimeOffset = null, bool? useNewMissionDateFilters = null)
        {
            return client.CallPOSTSafe<HasMissionsToValidateResponse, MissionFilters>(
                string.Format(CultureInfo.InvariantCulture, "hasCompanyMissions/?userToken={0}&companyId={1}&userFunction={2}&dateTimeOffset={3}&useNewMissionDateFilters={4}",
                userToken, companyId, userFunction, dateTimeOffset, useNewMissionDateFilters), missionFilters);
        }

        /// <summary>
        /// companyLinkId is optional. When it is null, the query ends with companyLinkId=.
        /// </summary>
        public static Task<BaseResponse<BankingInformation>> GetBankingInformation(this IBrateraBaseClient client, string userToken, Guid? companyLinkId = null)
        {
            return client.CallGETSafe<BaseResponse<BankingInformation>>(
                string.Format(CultureInfo.InvariantCulture, "payment/banking/?userToken={0}&companyLinkId={1}",
                userToken, companyLinkId));
        }

        /// <summary>
        /// Removal is a GET request to file/delete/. A null userFunction leaves that value empty.
        /// </summary>
        public static Task<DeleteAttachedFileResponse> DeleteInvoiceAttachedFile(this IBrateraBaseClient client, string userToken, Guid invoiceId, Guid fileId, UserFunction? userFunction = null)
        {
            return client.CallGETSafe<DeleteAttachedFileResponse>(
                string.Format(CultureInfo.InvariantCulture, "file/delete/?userToken={0}&invoiceId={1}&fileId={2}&userFunction={3}",
                userToken, invoiceId, fileId, userFunction));
        }

        /// <summary>
        /// The id list is the POST body. The invoice and user function go in the query.
        /// </summary>
        public static Task<DeleteAttachedFileResponse> BatchDeleteInvoiceAttachedFiles(this IBrateraBaseClient client, string userToken, Guid invoiceId, List<Guid> attachedFilesId, UserFunction? userFunction = null)
        {
            return client.CallPOSTSafe<DeleteAttachedFileResponse, List<Guid>>(
                string.Format(CultureInfo.InvariantCulture, "files/batchDelete/?userToken={0}&invoiceId={1}&userFunction={2}",
                userToken, invoiceId, userFunction), attachedFilesId);
        }

        /// <summary>
        /// budgetId comes before userFunction in the query. The reply wraps an ExtendedVirtualCard,
        /// the same type the virtual card calls return.
        /// </summary>
        public static Task<BaseResponse<ExtendedVirtualCard>> GetBudgetById(this IBrateraBaseClient client, string userToken, UserFunction userFunction, Guid budgetId)
        {
            return client.CallGETSafe<BaseResponse<ExtendedVirtualCard>>(string.Format(CultureInfo.InvariantCulture, "payment/budget/?userToken={0}&budgetId={1}&userFunction={2}", userToken, budgetId, userFunction));
        }

        /// <summary>
        /// Needs only the user token; the reply wraps a BudgetsInfo.
        /// </summary>
        public static Task<BaseResponse<BudgetsInfo>> GetBudgetsInfo(this IBrateraBaseClient client, string userToken)
        {
            return client.CallGETSafe<BaseResponse<BudgetsInfo>>(string.Format(CultureInfo.InvariantCulture, "payment/budget/budgetInfo/?userToken={0}", userToken));
        }

        /// <summary>
        /// With no company id, the query ends in companyId=. The call is allowed three minutes.
        /// </summary>
        public static Task<BaseResponse> MigrateAlvonorCardNumbersAndCryptograms(this IBrateraBaseClient client, Guid? companyId = null)
        {
            return client.CallGETSafe<BaseResponse>(
                string.Format(CultureInfo.InvariantCulture, "payment/alvonor/migrate/?companyId={0}", companyId), TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// GetVirtualCards and ListCompanyVirtualCardsWithPaging both call this method when they
        /// switch to the budget API. Its path begins with payments/, while the other budget calls
        /// use payment/. A null companyId, as passed from GetVirtualCards, sends companyId=.
        /// </summary>
        public static Task<ListAndPagesCountResponse<ExtendedVirtualCard>> GetBudgets(this IBrateraBaseClient client,
            string userToken, UserFunction userFunction, int? page = null, int? pageSize = null, BudgetsSortBy? sortBy = null, bool isDesc = true, BudgetFilters budgetFilters = null, Guid? companyId = null)
        {
            return client.CallPOSTSafe<ListAndPagesCountResponse<ExtendedVirtualCard>, BudgetFilters>(
                string.Format(CultureInfo.InvariantCulture, "payments/budgets/paging/?userToken={0}&userFunction={1}&page={2}&pageSize={3}&sortBy={4}&isDesc={5}&companyId={6}",
                userToken, userFunction, page, pageSize, sortBy, isDesc, companyId), budgetFilters);
        }


        /// <summary>
        /// The filter body defaults to null. The count comes back wrapped in a
        /// PrimitiveBaseResponse of int.
        /// </summary>
        public static Task<PrimitiveBaseResponse<int>> GetUserBudgetsCount(this IBrateraBaseClient client,
            string userToken, BudgetFilters budgetFilters = null)
        {
            return client.CallPOSTSafe<PrimitiveBaseResponse<int>, BudgetFilters>(
                string.Format(CultureInfo.InvariantCulture, "payment/budgets/count/?userToken={0}", userToken), budgetFilters);
        }

        public static Task<BaseResponse> LinkBudgetToCard(this IBrateraBaseClient client, string userToken, BudgetCardLink budgetCardLink)
        {
            // Payment-provider calls use the shared PaymentServiceProviderTimeOut instead of the
            // default timeout.
            return client.CallPOST<BaseResponse, BudgetCardLink>(
                string.Format(CultureInfo.InvariantCulture, "payment/budget/link/?userToken={0}", userToken), budgetCardLink, Constants.PaymentServiceProviderTimeOut);
        }

        public static Task<BaseResponse<string>> SuspendPhysicalCard(this IBrateraBaseClient client, string userToken, UserFunction userFunction, Guid brateraCardId)
        {
            // The card id is sent as its string form in the request body, not in the query.
            return client.CallPOST<BaseResponse<string>, string>(
                string.Format(CultureInfo.InvariantCulture, "payment/physicalCard/suspend/?userToken={0}&userFunction={1}", userToken, userFunction), brateraCardId.ToString(), Constants.PaymentServiceProviderTimeOut);
        }

        /// <summary>
        /// Uses PUT rather than POST, with the identifier string as the body and the shared payment
        /// timeout.
        /// </summary>
        public static Task<BaseResponse<string>> ActivatePhysicalCard(this IBrateraBaseClient client, string userToken, string identifier)
        {
            return client.CallPUT<BaseResponse<string>, string>(
                string.Format(CultureInfo.InvariantCulture, "payment/physicalCard/activate/?userToken={0}", userToken),
                identifier, Constants.PaymentServiceProviderTimeOut);
        }

        public static Task<BaseResponse<string>> ResumePhysicalCard(this IBrateraBaseClient client, string userToken, UserFunction userFunction, Guid brateraCardId, DevicePlatform? devicePlatform = null)
        {
            // The card id goes in the body as a string. The device platform goes in the query and
            // is empty when null.
            return client.CallPOST<BaseResponse<string>, string>(
                string.Format(CultureInfo.InvariantCulture, "payment/physicalCard/resume/?userToken={0}&userFunction={1}&devicePlatform={2}", userToken, userFunction, devicePlatform), brateraCardId.ToString(), Constants.PaymentServiceProviderTimeOut);
        }

        /// <summary>
        /// redirectUrl is inserted unencoded, so a redirect address that has its own query string
        /// must be encoded by the caller first. A null devicePlatform gives devicePlatform=.
        /// </summary>
        public static Task<BaseResponse<string>> GetPhysicalCardSensitiveData(this IBrateraBaseClient client, string userToken, string redirectUrl = null, DevicePlatform? devicePlatform = null)
        {
            return client.CallGETSafe<BaseResponse<string>>(
                string.Format(CultureInfo.InvariantCulture, "payment/physicalCard/sensitiveData/?userToken={0}&redirectUrl={1}&devicePlatform={2}",
                userToken, redirectUrl, devicePlatform));
        }

        /// <summary>
        /// Uses the same query shape as the physical card call, under payment/card/.
        /// </summary>
        public static Task<BaseResponse<string>> GetVirtualCardSensitiveData(this IBrateraBaseClient client, string userToken, string redirectUrl = null, DevicePlatform? devicePlatform = null)
        {
            return client.CallGETSafe<BaseResponse<string>>(
                string.Format(CultureInfo.InvariantCulture, "payment/card/sensitiveData/?userToken={0}&redirectUrl={1}&devicePlatform={2}",
                userToken, redirectUrl, devicePlatform));
        }

        /// <summary>
        /// Uses the shared payment timeout. shouldBringPhysicalCard and shouldRefreshCard always
        /// appear as True or False.
        /// </summary>
        public static Task<BaseResponse<BrateraCard>> GetBrateraCardByUserId(this IBrateraBaseClient client, string userToken,
            UserFunction userFunction, Guid userId, bool shouldBringPhysicalCard = false, bool shouldRefreshCard = false)
        {
            return client.CallGETSafe<BaseResponse<BrateraCard>>(
                string.Format(CultureInfo.InvariantCulture, "payment/brateraCard/?userToken={0}&userId={1}&userFunction={2}&shouldBringPhysicalCard={3}&shouldRefreshCard={4}",
                userToken, userId, userFunction, shouldBringPhysicalCard, shouldRefreshCard), Constants.PaymentServiceProviderTimeOut);
        }

        /// <summary>
        /// userId comes before userFunction in the query, and both ids are Guids in hyphenated
        /// form.
        /// </summary>
        public static Task<BaseResponse<string>> GetBrateraCardUrl(this IBrateraBaseClient client, string userToken,
            Guid userId, UserFunction userFunction)
        {
            return client.CallGETSafe<BaseResponse<string>>(
                string.Format(CultureInfo.InvariantCulture, "payment/brateraCardUrl/?userToken={0}&userId={1}&userFunction={2}",
                userToken, userId, userFunction));
        }

        /// <summary>
        /// Both dates print in the invariant general pattern (month/day/year, then a 24-hour time)
        /// and are not encoded. A null employeeId sends employeeId=, and allEmployees prints True
        /// or False.
        /// </summary>
        public static Task<GetPeriodicStatsForEmployeeResponse> GetPeriodicStatsForEmployee(this IBrateraBaseClient client, string userToken, DateTime dateStart, DateTime dateEnd, int dateTimeOffset, Guid? employeeId, bool allEmployees)
        {
            return client.CallGETSafe<GetPeriodicStatsForEmployeeResponse>(
                string.Format(CultureInfo.InvariantCulture, "stats/periodic/?userToken={0}&dateStart={1}&dateEnd={2}&dateTimeOffset={3}&employeeId={4}&allEmployees={5}",
                userToken, dateStart, dateEnd, dateTimeOffset, employeeId, allEmployees));
        }




        /// <summary>
        /// The element type is cast to int, so it prints as a number, 0 for the default value. Null
        /// currency and country give currency=&amp;country=. The rate dates are the body, and the
        /// cancellation token is passed by name.
        /// </summary>
        public static Task<List<CurrencyOutput>> GetCurrencies(this IBrateraBaseClient client, List<DateTime> rateDates, string userCurrency = null, string userCountry = null, CancellationToken cancellationToken = default, ExchangeRateElementType exchangeRateElementType = default)
        {
            return client.CallPOST<List<CurrencyOutput>, List<DateTime>>(
                string.Format(CultureInfo.InvariantCulture, "currencies/?currency={0}&country={1}&exchangeRateElementType={2}", userCurrency, userCountry, (int)exchangeRateElementType),
                rateDates,
                cancellationToken: cancellationToken
            );
        }

        /// <summary>
        /// Posts only the dates, with no currency, country or element type in the URL.
        /// </summary>
        public static Task<List<CurrencyOutput>> GetCurrenciesNew(this IBrateraBaseClient client, List<DateTime> rateDates)
        {
            return client.CallPOST<List<CurrencyOutput>, List<DateTime>>(
                "currencies/",
                rateDates
            );
        }

        /// <summary>
        /// userEventSource is empty when null and otherwise prints its member name. The settings
        /// input is the POST body.
        /// </summary>
        public static Task<UpdateSettingsResponse> UpdateSettings(this IBrateraBaseClient client, string userToken, UpdateSettingsInput updatedUser, bool setLightSession = false, UserEventSource? userEventSource = null)
        {
            return client.CallPOSTSafe<UpdateSettingsResponse, UpdateSettingsInput>(
                string.Format(CultureInfo.InvariantCulture, "updateSettings/?userToken={0}&setLightSession={1}&userEventSource={2}",
                userToken, setLightSession, userEventSource), updatedUser);
        }

        /// <summary>
        /// Only the token goes in the query. The dissociation input is the body.
        /// </summary>
        public static Task<BaseResponse> DissociateInvoice(this IBrateraBaseClient client, string userToken, DissociationOperationInput dissociationOperationInput)
        {
            return client.CallPOSTSafe<BaseResponse, DissociationOperationInput>(string.Format(CultureInfo.InvariantCulture, "dissociateInvoice/?userToken={0}",
                userToken), dissociationOperationInput);
        }

        /// <summary>
        /// Only the token goes in the query. The list of invoices to copy is the body, and the
        /// reply wraps an ElementsMultiOperationsResult of ModifiedInvoice.
        /// </summary>
        public static Task<BaseResponse<ElementsMultiOperationsResult<ModifiedInvoice>>> DuplicateInvoices(this IBrateraBaseClient client, string userToken, List<InvoiceToDuplicateInput> invoicesToDuplicate)
        {
            return client.CallPOSTSafe<BaseResponse<ElementsMultiOperationsResult<ModifiedInvoice>>, List<InvoiceToDuplicateInput>>(string.Format(CultureInfo.InvariantCulture, "duplicateInvoices/?userToken={0}",
                userToken), invoicesToDuplicate);
        }

        /// <summary>
        /// Posts to duplicateMission/ (singular) with the list of mission inputs as the body.
        /// </summary>
        public static Task<BaseResponse<List<DuplicateMission>>> DuplicateMissions(this IBrateraBaseClient client, string userToken, List<DuplicateMissionInput> missionsToDuplicate)
        {
            return client.CallPOSTSafe<BaseResponse<List<DuplicateMission>>, List<DuplicateMissionInput>>(string.Format(CultureInfo.InvariantCulture, "duplicateMission/?userToken={0}",
                userToken), missionsToDuplicate);
        }

        public static Task<DuplicatedInvoicesResponse> GetDuplicatedInvoices(this IBrateraBaseClient client, string userToken, Invoice invoice)
        {
            // A 5-second timeout keeps the duplicate check short. When the timeout is hit, the
            // safe wrapper returns a TimeOut response.
            return client.CallPOSTSafe<DuplicatedInvoicesResponse, Invoice>(string.Format(CultureInfo.InvariantCulture, "getDuplicatedInvoices/?userToken={0}",
                userToken), invoice, TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// The ids to check are the POST body. The reply wraps a list of dictionaries that map a
        /// Guid to a string.
        /// </summary>
        public static Task<BaseResponse<List<Dictionary<Guid, string>>>> GetDuplicatedInvoicesInBatch(this IBrateraBaseClient client, string userToken, Guid userId, List<Guid> invoiceIds, UserFunction? userFunction = null)
        {
            return client.CallPOSTSafe<BaseResponse<List<Dictionary<Guid, string>>>, List<Guid>>(string.Format(CultureInfo.InvariantCulture, "getDuplicatedInvoices/batch/?userToken={0}&userId={1}&userFunction={2}",
                userToken, userId, userFunction), invoiceIds);
        }

        /// <summary>
        /// There is no user token. A null utcNow sends overrideUtcNow=, and a set value prints in
        /// the invariant date pattern.
        /// </summary>
        public static Task<BaseResponse> TriggerAutoNDF(this IBrateraBaseClient client, DateTime? utcNow = null)
        {
            return client.CallGET<BaseResponse>(string.Format(CultureInfo.InvariantCulture, "autoNdf/?overrideUtcNow={0}", utcNow));
        }

        /// <summary>
        /// companyId is a string here and is inserted as given, while userId is an optional Guid
        /// that is empty when null.
        /// </summary>
        public static Task<BaseResponse> TriggerAutoNDFByElement(this IBrateraBaseClient client, string companyConfigurationReference, string companyId, Guid? userId = null, DateTime? utcNow = null)
        {
            return client.CallGET<BaseResponse>(string.Format(CultureInfo.InvariantCulture, "trigger/autoNdf/?companyConfigurationReference={0}&companyId={1}&userId={2}&overrideUtcNow={3}", companyConfigurationReference, companyId, userId, utcNow));
        }

        /// <summary>
        /// The time override goes under the key utcNow, not overrideUtcNow. The call is allowed
        /// three minutes.
        /// </summary>
        public static Task<ExportMissionResponse> PrintMission(this IBrateraBaseClient client, string userToken, Guid missionId, UserFunction? userFunction = null, DateTime? utcNow = null)
        {
            return client.CallGETSafe<ExportMissionResponse>(
                string.Format(CultureInfo.InvariantCulture, "exportMission/printPdf/?userToken={0}&missionId={1}&userFunction={2}&utcNow={3}",
                userToken, missionId, userFunction, utcNow), TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// The ten query values follow the argument order. With defaults, the tail reads
        /// userFunction=&amp;utcNow=&amp;includeReceipts=&amp;isTest=False&amp;dateTimeOffset=0&amp;queueNameOverride=&amp;shouldSendExportViaMail=False.
        /// </summary>
        public static Task<ExportMissionResponse> ExportMission(this IBrateraBaseClient client, string userToken, Guid missionId, Guid formatId, UserFunction? userFunction = null, DateTime? utcNow = null, bool? includeReceipts = null, bool isTest = false, int dateTimeOffset = 0, string queueNameOverride = null, bool shouldSendExportViaMail = false)
        {
            return client.CallGETSafe<ExportMissionResponse>(
                string.Format(CultureInfo.InvariantCulture, "exportMission/?userToken={0}&missionId={1}&formatId={2}&userFunction={3}&utcNow={4}&includeReceipts={5}&isTest={6}&dateTimeOffset={7}&queueNameOverride={8}&shouldSendExportViaMail={9}",
                userToken, missionId, formatId, userFunction, utcNow, includeReceipts, isTest, dateTimeOffset, queueNameOverride, shouldSendExportViaMail), TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Posts the whole format object, with only the token in the query.
        /// </summary>
        public static Task<BaseResponse<ExportFormat>> AddOrUpdateExportFormat(this IBrateraBaseClient client, string userToken, ExportFormat newExportFormat)
        {
            return client.CallPOSTSafe<BaseResponse<ExportFormat>, ExportFormat>(
                string.Format(CultureInfo.InvariantCulture, "exportFormat/addOrUpdate/?userToken={0}", userToken), newExportFormat);
        }

        /// <summary>
        /// The thirteen query values follow the argument order. overrideTimeOut travels only as a
        /// query value, and the client's own limit stays at three minutes whatever it holds.
        /// </summary>
        public static Task<ExportInvoicesResponse> ExportInvoices(this IBrateraBaseClient client, string userToken, Guid formatId, InvoiceFiltersForExport invoiceFiltersForExport, UserFunction userFunction,
            bool getExportDetailsOnly = false, DateTime? utcNow = null, int dateTimeOffset = 0, bool? includeReceipts = null, bool? isProvisionExport = null, bool isTest = false, MissionTypeFilter? missionTypeFilter = null, bool isFromMissionView = false, int? overrideTimeOut = null, string queueNameOverride = null)
        {
            return client.CallPOSTSafe<ExportInvoicesResponse, InvoiceFiltersForExport>(
                string.Format(CultureInfo.InvariantCulture, "exportInvoices/?userToken={0}&formatId={1}&userFunction={2}&getExportDetailsOnly={3}&utcNow={4}&dateTimeOffset={5}&includeReceipts={6}&isProvisionExport={7}&isTest={8}&missionTypeFilter={9}&isFromMissionView={10}&overrideTimeOut={11}&queueNameOverride={12}",
                userToken, formatId, userFunction, getExportDetailsOnly, utcNow, dateTimeOffset, includeReceipts, isProvisionExport, isTest, missionTypeFilter, isFromMissionView, overrideTimeOut, queueNameOverride), invoiceFiltersForExport, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Here userFunction comes before formatId, unlike ExportInvoices. The transaction filters
        /// are the body, with a three-minute limit.
        /// </summary>
        public static Task<ExportInvoicesResponse> ExportTransactions(this IBrateraBaseClient client, string userToken, Guid formatId, UserFunction userFunction, ModelExtensions.TransactionFilters transactionFilters)
        {
            return client.CallPOSTSafe<ExportInvoicesResponse, ModelExtensions.TransactionFilters>(
                string.Format(CultureInfo.InvariantCulture, "exportTransactions/?userToken={0}&userFunction={1}&formatId={2}",
                userToken, userFunction, formatId), transactionFilters, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// sortBy and isDesc are empty when null. The vehicle filters are the body.
        /// </summary>
        public static Task<ExportDataResponse> ExportVehicles(this IBrateraBaseClient client, string userToken, Guid companyId, VehicleFilters vehicleFilters, VehiclesSortBy? sortBy = null, bool? isDesc = null)
        {
            return client.CallPOSTSafe<ExportDataResponse, VehicleFilters>(
                string.Format(CultureInfo.InvariantCulture, "company/export/vehicles/?userToken={0}&companyId={1}&sortBy={2}&isDesc={3}",
                userToken, companyId, sortBy, isDesc), vehicleFilters);
        }
        /// <summary>
        /// Defaults send getExportDetailsOnly=False and shouldBringGroups=True. The user filters
        /// are the body.
        /// </summary>
        public static Task<ExportDataResponse> ExportUsers(this IBrateraBaseClient client, string userToken, Guid companyId, UserFilters userFilters, UsersSortBy? sortBy = null, bool? isDesc = null, bool getExportDetailsOnly = false, bool shouldBringGroups = true)
        {
            return client.CallPOSTSafe<ExportDataResponse, UserFilters>(
                string.Format(CultureInfo.InvariantCulture,
                "company/export/users/?userToken={0}&companyId={1}&sortBy={2}&isDesc={3}&getExportDetailsOnly={4}&shouldBringGroups={5}",
                userToken, companyId, sortBy, isDesc, getExportDetailsOnly, shouldBringGroups), userFilters);
        }
        /// <summary>
        /// exportFileType prints its enum member name. The general filters are the body.
        /// </summary>
        public static Task<ExportDataResponse> GenericExport(this IBrateraBaseClient client, string userToken,
            ExportFileType exportFileType, GeneralFilters generalFilters, UserFunction userFunction, bool getExportDetailsOnly = false, DateTime? overrideUtcNow = null)
        {
            return client.CallPOSTSafe<ExportDataResponse,
                GeneralFilters>(
                string.Format(CultureInfo.InvariantCulture, "genericExport/?userToken={0}&exportFileType={1}&userFunction={2}&getExportDetailsOnly={3}&overrideUtcNow={4}",
                    userToken, exportFileType, userFunction, getExportDetailsOnly, overrideUtcNow), generalFilters);
        }

        /// <summary>
        /// A null operationType or restitutionParent_Id sends an empty value. advanceComment goes
        /// in unencoded, so it must be query-safe.
        /// </summary>
        public static Task<UpdateMissionStateResponse> AddOrUpdateAdvance(this IBrateraBaseClient client,
            string userToken, UserFunction userFunction, Invoice advanceInvoice, OperationType? operationType = null, Guid? restitutionParent_Id = null, bool overrideCompanyIsTest = false, string advanceComment = null)
        {
            return client.CallPOSTSafe<UpdateMissionStateResponse, Invoice>(
                string.Format(CultureInfo.InvariantCulture, "advance/addOrUpdate/?userToken={0}&userFunction={1}&operationType={2}&restitutionParent_Id={3}&overrideCompanyIsTest={4}&advanceComment={5}",
                userToken, userFunction, operationType, restitutionParent_Id, overrideCompanyIsTest, advanceComment), advanceInvoice);
        }

        /// <summary>
        /// comment is inserted unencoded, like advanceComment. A null operationType sends
        /// operationType=.
        /// </summary>
        public static Task<BaseResponse> AddOrUpdateMissionOrder(this IBrateraBaseClient client, string userToken, UserFunction userFunction, Invoice missionOrderInvoice, OperationType? operationType = null, string comment = null, DateTime? overrideUtcNow = null)
        {
            return client.CallPOSTSafe<BaseResponse, Invoice>(
                string.Format(CultureInfo.InvariantCulture, "missionOrder/addOrUpdate/?userToken={0}&userFunction={1}&operationType={2}&comment={3}&overrideUtcNow={4}",
                userToken, userFunction, operationType, comment, overrideUtcNow), missionOrderInvoice);
        }

        /// <summary>
        /// operationType is the non-nullable add, update or delete enum, so the key always carries
        /// a member name.
        /// </summary>
        public static Task<BaseResponse<VehicleInDb>> AddOrUpdateVehicle(this IBrateraBaseClient client,
            string userToken, AddOrUpdateOrDeleteOperationType operationType, AddOrUpdateVehicleInput addOrUpdateVehicleInput)
        {
            return client.CallPOSTSafe<BaseResponse<VehicleInDb>, AddOrUpdateVehicleInput>(
                string.Format(CultureInfo.InvariantCulture, "vehicles/addOrUpdate/?userToken={0}&operationType={1}",
                userToken, operationType), addOrUpdateVehicleInput);
        }

        /// <summary>
        /// Posts the caller's prepared content without disposing it, so the caller keeps the
        /// content alive until the task ends and then disposes it.
        /// </summary>
        public static Task<BaseResponse<VehicleInDb>> AddOrUpdateVehicleWithImages(this IBrateraBaseClient client,
            string userToken, AddOrUpdateOrDeleteOperationType operationType, HttpContent httpContent, string fileName, Dictionary<string, string> valuesToAddAsMultiPartString)
        {
            return client.CallPOSTSafe<BaseResponse<VehicleInDb>, HttpContent>(
                string.Format(CultureInfo.InvariantCulture, "vehicles/addOrUpdateWithImages/?userToken={0}&operationType={1}",
                userToken, operationType), httpContent);
        }

        /// <summary>
        /// The state update is allowed three minutes. The time override is empty when null.
        /// </summary>
        public static Task<UpdateVehicleStateResponse> UpdateVehicleState(this IBrateraBaseClient client, string userToken,
            UpdateVehicleStateInput updateInput, UserFunction userFunction, DateTime? overrideUtcNow = null)
        {
            return client.CallPOSTSafe<UpdateVehicleStateResponse, UpdateVehicleStateInput>(
                string.Format(CultureInfo.InvariantCulture, "vehicle/updateVehicleState/?userToken={0}&userFunction={1}&overrideUtcNow={2}",
                userToken, userFunction, overrideUtcNow), updateInput, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Posts the whole vehicle with only the token in the query.
        /// </summary>
        public static Task<UpdateVehicleStateResponse> CreateOrUpdateAndSubmitVehicle(this IBrateraBaseClient client, string userToken,
            Vehicle vehicle)
        {
            return client.CallPOSTSafe<UpdateVehicleStateResponse, Vehicle>(
                string.Format(CultureInfo.InvariantCulture, "vehicle/createAndSubmitVehicle/?userToken={0}",
                userToken), vehicle);
        }

        /// <summary>
        /// The caller builds the multipart content, keeps it alive until the task ends, and
        /// disposes it afterwards.
        /// </summary>
        public static Task<UpdateVehicleStateResponse> CreateOrUpdateAndSubmitVehicleWithImages(this IBrateraBaseClient client,
            string userToken, HttpContent httpContent)
        {
            return client.CallPOSTSafe<UpdateVehicleStateResponse, HttpContent>(
                string.Format(CultureInfo.InvariantCulture, "vehicle/createOrUpdateAndSubmitVehicleWithImages/?userToken={0}",
                userToken), httpContent);
        }

        /// <summary>
        /// Sends the same first seven query values as ExportInvoices under prototype/. It does not
        /// pass the three-minute limit that ExportInvoices uses.
        /// </summary>
        public static Task<ExportInvoicesResponse> ExportInvoicesPrototype(this IBrateraBaseClient client, string userToken,
            Guid formatId, InvoiceFiltersForExport invoiceFiltersForExport, UserFunction userFunction, bool getExportDetailsOnly = false, DateTime? utcNow = null, int dateTimeOffset = 0, bool? includeReceipts = null)
        {
            return client.CallPOSTSafe<ExportInvoicesResponse, InvoiceFiltersForExport>(
                string.Format(CultureInfo.InvariantCulture, "prototype/exportInvoices/?userToken={0}&formatId={1}&userFunction={2}&getExportDetailsOnly={3}&utcNow={4}&dateTimeOffset={5}&includeReceipts={6}",
                userToken, formatId, userFunction, getExportDetailsOnly, utcNow, dateTimeOffset, includeReceipts), invoiceFiltersForExport);
        }

        /// <summary>
        /// A null exportUseType or userFunction gives an empty value, and isInvoicesExport defaults
        /// to False.
        /// </summary>
        public static Task<GetExportMissionFormatsResponse> GetExportMissionFormats(this IBrateraBaseClient client, string userToken, bool isInvoicesExport = false, ExportUseType? exportUseType = null, UserFunction? userFunction = null)
        {
            // The random GUID in "rnd" makes each request URL different.
            return client.CallGETSafe<GetExportMissionFormatsResponse>(
                string.Format(CultureInfo.InvariantCulture, "exportMissionFormats/?userToken={0}&isInvoicesExport={1}&rnd={2}&exportUseType={3}&userFunction={4}",
                userToken, isInvoicesExport, Guid.NewGuid().ToString(), exportUseType, userFunction));
        }
        /// <summary>
        /// doSplitOnSubmit is sent under the key doSplitMissionOnSubmit and defaults to True. The
        /// state update is allowed three minutes.
        /// </summary>
        public static Task<UpdateMissionStateResponse> UpdateMissionStatus(this IBrateraBaseClient client,
            string userToken, UpdateMissionStateInput updateInput, UserFunction? userFunction = null, bool doSplitOnSubmit = true, DateTime? overrideUtcNow = null, bool isTest = false, bool overrideCompanyIsTest = false, bool doRealPdfExport = true)
        {
            return client.CallPOSTSafe<UpdateMissionStateResponse, UpdateMissionStateInput>(
                string.Format(CultureInfo.InvariantCulture, "updateMissionStatus/?userToken={0}&userFunction={1}&doSplitMissionOnSubmit={2}&overrideUtcNow={3}&isTest={4}&overrideCompanyIsTest={5}",
                userToken, userFunction, doSplitOnSubmit, overrideUtcNow, isTest, overrideCompanyIsTest), updateInput, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// The eleven query values follow the argument order, and every nullable one left null is
        /// empty, so a bare call fills only the token. The filter body may also be null.
        /// </summary>
        public static Task<List<ExtendedInvoice>> GetInvoices(this IBrateraBaseClient client, string userToken, UserFunction?
            userFunction = null, InvoiceFilters invoiceFilters = null, int? page = null, int? pageSize = null, InvoicesSortBy? sortBy = null,
            bool? isDesc = null, int? dateTimeOffset = null, string clientVersion = null, bool? getDuplicates = null, bool? getGuestDuplicates = null, bool? shouldAdjustInvoicesDates = null)
        {
            return client.CallPOST<List<ExtendedInvoice>, InvoiceFilters>(
                string.Format(CultureInfo.InvariantCulture, "invoices/?userToken={0}&userFunction={1}&page={2}&pageSize={3}&sortBy={4}&isDesc={5}&dateTimeOffset={6}&clientVersion={7}&getDuplicates={8}&getGuestDuplicates={9}&shouldAdjustInvoicesDates={10}",
                userToken, userFunction, page, pageSize, sortBy, isDesc, dateTimeOffset, clientVersion, getDuplicates, getGuestDuplicates, shouldAdjustInvoicesDates), invoiceFilters);
        }

        /// <summary>
        /// A null userFunction or clientVersion sends an empty value. The mission order id prints
        /// in hyphenated Guid form.
        /// </summary>
        public static Task<BaseResponse<ExtendedInvoice>> GetMissionOrderDetails(this IBrateraBaseClient client,
            string userToken, Guid missionOrderId, UserFunction? userFunction = null, string clientVersion = null)
        {
            return client.CallGETSafe<BaseResponse<ExtendedInvoice>>(
                string.Format(CultureInfo.InvariantCulture, "missionsOrderDetails/?userToken={0}&missionOrderId={1}&userFunction={2}&clientVersion={3}",
                userToken, missionOrderId, userFunction, clientVersion));
        }

        /// <summary>
        /// userMileageDistanceUnit prints its member name, or nothing when null. The invoice ids
        /// are the POST body.
        /// </summary>
        public static Task<BaseResponse<InvoicesToPrepare>> PrepareMissionsToSubmit(this IBrateraBaseClient client, string userToken, List<Guid> invoicesIds, bool overrideCompanyIsTest = false, Bratera.Service.Common.Model.Mileages.DistanceUnitEnum? userMileageDistanceUnit = null)
        {
            return client.CallPOSTSafe<BaseResponse<InvoicesToPrepare>, List<Guid>>(
                string.Format(CultureInfo.InvariantCulture, "invoices/prepareMissions/?userToken={0}&&overrideCompanyIsTest={1}&userMileageDistanceUnit={2}",
                userToken, overrideCompanyIsTest, userMileageDistanceUnit), invoicesIds);
        }

        /// <summary>
        /// Uses the same path and ids as PrepareMissionsToSubmit, but the reply type is
        /// InvoicesToPrepareResponse and no distance unit is sent.
        /// </summary>
        public static Task<InvoicesToPrepareResponse> PrepareMissionsToSubmitMobile(this IBrateraBaseClient client, string userToken, List<Guid> invoicesIds, bool overrideCompanyIsTest = false)
        {
            return client.CallPOSTSafe<InvoicesToPrepareResponse, List<Guid>>(
                string.Format(CultureInfo.InvariantCulture, "invoices/prepareMissions/?userToken={0}&&overrideCompanyIsTest={1}",
                userToken, overrideCompanyIsTest), invoicesIds);
        }

        /// <summary>
        /// The path starts with a capital S. The list of prepared missions is the body.
        /// </summary>
        public static Task<UpdateMissionStateResponse> SubmitAll(this IBrateraBaseClient client, string userToken,
            List<MissionToPrepare> missionToPrepare)
        {
            return client.CallPOSTSafe<UpdateMissionStateResponse, List<MissionToPrepare>>(
                string.Format(CultureInfo.InvariantCulture, "SubmitAll/?userToken={0}",
                userToken), missionToPrepare);
        }

        /// <summary>
        /// Posts the invoice with only the token in the query. The reply wraps a list of duplicate
        /// details.
        /// </summary>
        public static Task<BaseResponse<List<DuplicatedCrossGuestInvoiceDetails>>> GetCrossGuestDuplicates(this IBrateraBaseClient client,
            string userToken, Invoice invoice)
        {
            return client.CallPOSTSafe<BaseResponse<List<DuplicatedCrossGuestInvoiceDetails>>, Invoice>(
                string.Format(CultureInfo.InvariantCulture, "getCrossGuestDuplicates/?userToken={0}", userToken), invoice);
        }

        /// <summary>
        /// The comment input travels in the POST body, so its text needs no URL encoding.
        /// </summary>
        public static Task<SendCommentResponse> SendComment(this IBrateraBaseClient client, string userToken, SendCommentInput commentInput)
        {
            return client.CallPOSTSafe<SendCommentResponse, SendCommentInput>(
                string.Format(CultureInfo.InvariantCulture, "mission/comment/?userToken={0}", userToken), commentInput);
        }

        /// <summary>
        /// A GET with the token and mission id; the reply carries the mission's comments.
        /// </summary>
        public static Task<GetCommentsResponse> GetComments(this IBrateraBaseClient client, string userToken, Guid missionId)
        {
            return client.CallGETSafe<GetCommentsResponse>(
                string.Format(CultureInfo.InvariantCulture, "mission/comments/?userToken={0}&missionId={1}", userToken, missionId));
        }

        /// <summary>
        /// The body is deserialized as MessagePack. Failures throw to the caller, unlike
        /// CallGETSafe.
        /// </summary>
        public static async Task<T> CallGET<T>(
            this InternalBrateraBaseClient client,
            string relativeUrl,
            TimeSpan? overrideTimeout = null,
            Dictionary<string, string> headers = null,
            CancellationToken cancellationToken = default)

        {
            // MessagePack is the default wire format for every unsafe GET in this class.
            return await client.CallGET<T>(relativeUrl, e => e.FromBinary<T>(SerializationType.MessagePack), overrideTimeout, headers: headers, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Works like CallGET but with the DELETE verb. It uses the same MessagePack decoding and
        /// forwards the timeout, headers and cancellation token the same way, and failures reach
        /// the caller.
        /// </summary>
        public static async Task<T> CallDELETE<T>(
            this InternalBrateraBaseClient client,
            string relativeUrl,
            TimeSpan? overrideTimeout = null,
            Dictionary<string, string> headers = null,
            CancellationToken cancellationToken = default)
        {
            return await client.CallDELETE<T>(relativeUrl, e => e.FromBinary<T>(SerializationType.MessagePack), overrideTimeout, headers: headers, cancellationToken: cancellationToken);

        }

        /// <summary>
        /// T must be a BaseResponse with a parameterless constructor, so an error instance can be
        /// created when the call fails.
        /// </summary>
        public static async Task<T> CallGETSafe<T>(
            this InternalBrateraBaseClient client, string relativeUrl, TimeSpan? overrideTimeout = null, Dictionary<string, string> headers = null, string overrideAuthHeader = null, CancellationToken cancellationToken = default)
            where T : BaseResponse, new()
        {
            // Passes the fixed method name GET, so the shared helper takes its GET branch.
            return await CallGetOrDeleteSafe<T>(client, relativeUrl, "GET", overrideTimeout, headers, cancellationToken);
        }

        public static async Task<T> CallDELETESafe<T>(
            this InternalBrateraBaseClient client, string relativeUrl, TimeSpan? overrideTimeout = null, Dictionary<string, string> headers = null, string overrideAuthHeader = null, CancellationToken cancellationToken = default)
            where T : BaseResponse, new()
        {
            // Passes DELETE. Any name other than GET would take the same branch in the shared
            // helper.
            return await CallGetOrDeleteSafe<T>(client, relativeUrl, "DELETE", overrideTimeout, headers, cancellationToken);
        }

        /// <summary>
        /// Errors never propagate from here. Any exception becomes a T whose ResultCode and
        /// UserMessage describe the failure, so callers must check ResultCode rather than catch.
        /// </summary>
        private static async Task<T> CallGetOrDeleteSafe<T>(
            this InternalBrateraBaseClient client, string relativeUrl, string httpMethod, TimeSpan? overrideTimeout = null, Dictionary<string, string> headers = null, CancellationToken cancellationToken = default)
            where T : BaseResponse, new()
        {
            // The whole awaited call sits inside the try, so any exception it raises becomes an
            // error response. A cancellation through the token is classified as an unknown error
            // unless the client wraps it in a BrateraClientException.
            try
            {
                // The method name is compared case-insensitively. Any value other than GET is sent
                // as DELETE.
                if (httpMethod.Equals("GET", StringComparison.OrdinalIgnoreCase))
                    return await client.CallGET(relativeUrl, e => e.FromBinary<T>(SerializationType.MessagePack), overrideTimeout, headers: headers, cancellationToken: cancellationToken);

                return await client.CallDELETE(relativeUrl, e => e.FromBinary<T>(SerializationType.MessagePack), overrideTimeout, headers: headers, cancellationToken: cancellationToken);
            }
            catch (Exception ex)
            {
                // The relative URL, query included, is passed on so the tracked event records
                // which request failed.
                return ReturnDefaultErrorResponse<T>(relativeUrl, ex);
            }
        }
        /// <summary>
        /// Public, so other code can build the same error objects. With a current ViewModel and
        /// Device, the exception is classified, tracked and given a localized message; otherwise a
        /// NetworkError response with a fixed message is built. For example, a
        /// BrateraClientException with IsTimeOut true and IsServiceError false yields
        /// SocketTimeOutError with the serviceTimeout message key.
        /// </summary>
        public static T ReturnDefaultErrorResponse<T>(string relativeUrl, Exception ex)
           where T : BaseResponse, new()
        {
            // Without a current ViewModel and Device there is no telemetry and no localization to
            // use. TrackAndReturn reads ViewModel.Current.Localization, so in this case the
            // response is built by hand with a fixed English message.
            if (ViewModel.Current != null && ViewModel.Current.Device != null)
            {
                // Only BrateraClientException carries the service, timeout and status-code flags.
                // Any other exception is treated as unknown.
                var clientEx = ex as BrateraClientException;
                // For a non-client exception, clientEx is null here and is still passed on to
                // TrackAndReturn, which then records the status code as NULL.
                if (clientEx == null)
                {
                    // Unexpected exceptions are reported as full exceptions. Service errors below
                    // are reported only as events, and timeouts are reported only through the
                    // tracked event in TrackAndReturn.
                    ViewModel.AppCenterReportException(ex);
                    return TrackAndReturn<T>(ResultCodeEnum.UnknownError, relativeUrl, clientEx, "exception.client.unknownError");
                }

                // The service-error check runs before the timeout check, so an exception with both
                // flags set is classed as HttpError.
                if (clientEx.IsServiceError)
                {
                    // Service errors reach telemetry as an event rather than as a full exception
                    // report.
                    ViewModel.AppCenterReportExceptionAsEvent(ex);
                    return TrackAndReturn<T>(ResultCodeEnum.ServiceError, relativeUrl, clientEx, "exception.client.serviceError");
                }

                if (clientEx.IsTimeOut)
                {
                    return TrackAndReturn<T>(ResultCodeEnum.SocketTimeOutError, relativeUrl, clientEx, "exception.client.serviceTimeout");
                }
                // Client exceptions that are neither service errors nor timeouts map to
                // NetworkConnectionUnavailable, but they use the unknown-error message.
                return TrackAndReturn<T>(ResultCodeEnum.NetworkError, relativeUrl, clientEx, "exception.client.unknownError");
            }
            else
            {
                // There is no localization in this branch, so the English text below is the only
                // message. new T() works because of the new() constraint.
                T r = new T();
                r.ResultCode = ResultCodeEnum.NetworkError;
                r.UserMessage = "Unable to contact bratera.com, please check your internet connectivity";
                // The technical description goes into Details, not into the user message.
                r.Details = ex.Describe();
                return r;
            }
        }

        /// <summary>
        /// The event name is "Client." followed by the result code, for example "Client.TimeOut".
        /// </summary>
        private static T TrackAndReturn<T>(ResultCodeEnum code, string relativeUrl, BrateraClientException clientEx, string locKey)
            where T : BaseResponse, new()
        {
            // For example, ResultCodeEnum.SocketTimeOutError gives the event name
            // Client.SocketTimeOutError.
            string eventName = "Client." + code.ToString();
            // A fresh dictionary is created on each call, so the two Add calls below cannot
            // collide on a key.
            Dictionary<string, string> eventInfo = new Dictionary<string, string>();
            // The status code is reported as the literal "NULL" when there is no client exception
            // or when it has no status code.
            eventInfo.Add("StatusCode", clientEx != null && clientEx.StatusCode.HasValue ? clientEx.StatusCode.ToString() : "NULL");
            // The URL is recorded with its query string exactly as it was built.
            eventInfo.Add("URL", relativeUrl);
            ViewModel.AppCenterTrackEvent(eventName, eventInfo);
            // Activator.CreateInstance<T> has the same effect as new T() under the new()
            // constraint.
            T r = Activator.CreateInstance<T>();
            r.ResultCode = code;
            // The message is looked up from the key, so the localization resources must contain
            // every key passed in.
            r.UserMessage = ViewModel.Current.Localization.GetLocalizedString(locKey);
            return r;
        }

        /// <summary>
        /// The converter runs on the raw body bytes. A non-null body is wrapped in a MemoryStream
        /// that starts at position zero, ready to read.
        /// </summary>
        public static async Task<Stream> CallGETStream(
            this InternalBrateraBaseClient client,
            string relativeUrl,
            TimeSpan? overrideTimeout = null,
            string overrideAuthHeader = null,
            Dictionary<string, string> headers = null,
            CancellationToken cancellationToken = default)
        {
            // An empty (null) body becomes a null stream instead of an exception.
            return await client.CallGET<Stream>(relativeUrl, e => e == null ? null : new MemoryStream(e), overrideTimeout, overrideAuthHeader, headers, cancellationToken);
        }

        /// <summary>
        /// Wraps CallGETStream and swallows every failure, so a download failure never throws to
        /// the caller.
        /// </summary>
        public static async Task<Stream> CallGETStreamSafe(
            this InternalBrateraBaseClient client,
            string relativeUrl,
            TimeSpan? overrideTimeout = null,
            string overrideAuthHeader = null,
            Dictionary<string, string> headers = null,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // All four options are passed straight through to CallGETStream in the same order.
                return await client.CallGETStream(relativeUrl, overrideTimeout, overrideAuthHeader, headers, cancellationToken);
            }
            catch (Exception)
            {
                // Every failure, including timeouts and cancellation, comes back as null with no
                // telemetry. Callers must null-check the stream and cannot tell why it is missing.
                return null;
            }
        }

        public static async Task<T> CallPUT<T, I>(
            this InternalBrateraBaseClient client,
            string relativeUrl,
            I postObject,
            TimeSpan? overrideTimeout = null,
            string overrideAuthHeader = null,
            Dictionary<string, string> headers = null,
            CancellationToken cancellationToken = default)
            where I : class
        {
            // Like CallPOST, this throws on failure; CallPUTSafe is the version that converts
            // errors into a response.
            return await client.CallPUT<T, I>(relativeUrl, postObject, e => e.FromBinary<T>(SerializationType.MessagePack), overrideTimeout, overrideAuthHeader, headers, cancellationToken);
        }

        /// <summary>
        /// This is not async and not wrapped, so exceptions reach the caller through the returned
        /// task. Use CallPOSTSafe to get an error response instead.
        /// </summary>
        public static Task<T> CallPOST<T, I>(
            this InternalBrateraBaseClient client,
            string relativeUrl,
            I postObject,
            TimeSpan? overrideTimeout = null,
            string overrideAuthHeader = null,
            Dictionary<string, string> headers = null,
            CancellationToken cancellationToken = default)
            where I : class
        {
            // The MessagePack converter is supplied here, so every caller of this overload gets
            // decoded objects without naming a format.
            return client.CallPOST<T, I>(relativeUrl, postObject, e => e.FromBinary<T>(SerializationType.MessagePack), overrideTimeout, overrideAuthHeader, headers, cancellationToken);
        }

        public static async Task<T> CallPUTSafe<T, I>(
            this InternalBrateraBaseClient client, string relativeUrl, I postObject, TimeSpan? overrideTimeout = null, Dictionary<string, string> headers = null, CancellationToken cancellationToken = default)
            where I : class
            where T : BaseResponse, new()
        {
            // Passes the fixed name PUT. This method takes no auth header override, so the
            // helper's default of null applies to every Safe PUT.
            return await CallPostOrPutSafe<T, I>(client, relativeUrl, postObject, "PUT", overrideTimeout, headers, cancellationToken);
        }

        public static async Task<T> CallPOSTSafe<T, I>(
            this InternalBrateraBaseClient client, string relativeUrl, I postObject, TimeSpan? overrideTimeout = null, Dictionary<string, string> headers = null, CancellationToken cancellationToken = default, string overrideAuthHeader = null)
            where I : class
            where T : BaseResponse, new()
        {
            // Forwards overrideAuthHeader to the shared helper along with the fixed name POST.
            return await CallPostOrPutSafe<T, I>(client, relativeUrl, postObject, "POST", overrideTimeout, headers, cancellationToken, overrideAuthHeader);
        }

        /// <summary>
        /// Any exception is turned into an error response of type T, so callers see the failure
        /// only through ResultCode and UserMessage.
        /// </summary>
        private static async Task<T> CallPostOrPutSafe<T, I>(InternalBrateraBaseClient client, string relativeUrl, I postObject, string httpMethod, TimeSpan? overrideTimeout = null, Dictionary<string, string> headers = null, CancellationToken cancellationToken = default, string overrideAuthHeader = null)
            where I : class
            where T : BaseResponse, new()
        {
            // The error handling matches CallGetOrDeleteSafe: the try covers the whole awaited
            // call, whichever verb is chosen.
            try
            {
                // The method name is compared case-insensitively. Any value other than POST is
                // sent as PUT.
                if (httpMethod.Equals("post", StringComparison.OrdinalIgnoreCase))
                    return await client.CallPOST<T, I>(relativeUrl, postObject, e => e.FromBinary<T>(SerializationType.MessagePack), overrideTimeout, overrideAuthHeader, headers, cancellationToken);
                return await client.CallPUT<T, I>(relativeUrl, postObject, e => e.FromBinary<T>(SerializationType.MessagePack), overrideTimeout, overrideAuthHeader, headers, cancellationToken);
            }
            catch (Exception ex)
            {
                // Uses the same ReturnDefaultErrorResponse as the GET and DELETE helpers, so every
                // Safe call classifies failures the same way.
                return ReturnDefaultErrorResponse<T>(relativeUrl, ex);
            }
        }

        #region Multi credentials

        /// <summary>
        /// relation defaults to Management and prints its member name. search is inserted
        /// unencoded, so spaces or ampersands in it must be encoded first. shouldBringAllUsers and
        /// shouldBringGroups both default to True.
        /// </summary>
        public static Task<ListAndPagesCountResponse<UserResult>> ListUsersWithPaging(this IBrateraBaseClient client, string userToken, Guid companyId, ListUserRelation relation = ListUserRelation.Management,
            bool excludeSelf = true, string search = null, int? page = null, int? pageSize = null, UsersSortBy? sortBy = null, bool? isDesc = null, UserState? userState = null, bool shouldBringAllUsers = true, bool shouldBringGroups = true)
        {
            return client.CallGETSafe<ListAndPagesCountResponse<UserResult>>(
                string.Format(CultureInfo.InvariantCulture, "listUsers/paging/?userToken={0}&companyId={1}&relation={2}&search={3}&page={4}&pageSize={5}&sortBy={6}&isDesc={7}&userState={8}&shouldBringAllUsers={9}&shouldBringGroups={10}",
                userToken, companyId, relation, search, page, pageSize, sortBy, isDesc, userState, shouldBringAllUsers, shouldBringGroups));
        }

        /// <summary>
        /// Uses the plain POST, with the user filters, which may be null, as the body.
        /// </summary>
        public static Task<ListAndPagesCountResponse<UserResult>> ListCompanyUsersWithPaging(this IBrateraBaseClient client, string userToken, Guid companyId, UserFilters userFilters = null,
            int? page = null, int? pageSize = null, UsersSortBy? sortBy = null, bool? isDesc = null, bool shouldBringGroups = true)
        {
            return client.CallPOST<ListAndPagesCountResponse<UserResult>, UserFilters>(
                string.Format(CultureInfo.InvariantCulture, "listCompanyUsers/paging/?userToken={0}&companyId={1}&page={2}&pageSize={3}&sortBy={4}&isDesc={5}&shouldBringGroups={6}",
                userToken, companyId, page, pageSize, sortBy, isDesc, shouldBringGroups), userFilters);
        }

        /// <summary>
        /// Uses the same path as ForgetPassword, plus overrideUtcNow, which is empty when null.
        /// </summary>
        public static Task<ResetUserPasswordResponse> ResetUserPasswordUsingPost(this IBrateraBaseClient client, BaseMailInput baseMailInput, DateTime? utcNow = null)
        {
            return client.CallPOSTSafe<ResetUserPasswordResponse, BaseMailInput>(string.Format(CultureInfo.InvariantCulture, "forgetPassword/?overrideUtcNow={0}", utcNow), baseMailInput);
        }

        /// <summary>
        /// The mail is URL encoded; the language is not.
        /// </summary>
        public static Task<ResendValidationMailResponse> ResendValidationCodeForPotentialBot(this IBrateraBaseClient client, string mail, string language)
        {
            return client.CallGET<ResendValidationMailResponse>(
                string.Format(CultureInfo.InvariantCulture, "resendValidationCode/?mail={0}&language={1}",
                System.Net.WebUtility.UrlEncode(mail), language));
        }
        #endregion

        /// <summary>
        /// There is no user token; the only value is the time override, which is empty when null.
        /// </summary>
        public static Task<BaseResponse> NotifyUsersWithExpiredPassword(this IBrateraBaseClient client, DateTime? utcNow = null)
        {
            return client.CallGETSafe<BaseResponse>(
                string.Format(CultureInfo.InvariantCulture, "sendMailExpiredPassword/?overrideUtcNow={0}", utcNow));
        }

        /// <summary>
        /// The GET form of the password reset. The mail is encoded, and a null language sends
        /// language=.
        /// </summary>
        public static Task<ResetUserPasswordResponse> ResetUserPassword(this IBrateraBaseClient client, string userMail, string language = null)
        {
            return client.CallGETSafe<ResetUserPasswordResponse>(
                string.Format(CultureInfo.InvariantCulture, "forgetPassword/?userMail={0}&language={1}", System.Net.WebUtility.UrlEncode(userMail), language));
        }

        /// <summary>
        /// The event name comes first and is not encoded; the mail comes second and is encoded.
        /// </summary>
        public static Task<BaseResponse> ReportDeviceEvent(this IBrateraBaseClient client, string userMail, string eventName)
        {
            return client.CallGETSafe<BaseResponse>(string.Format(CultureInfo.InvariantCulture, "deviceEvent/?eventName={0}&userMail={1}", eventName, System.Net.WebUtility.UrlEncode(userMail)));
        }

        /// <summary>
        /// overrideDurationInSec is empty when null. The transaction is the POST body.
        /// </summary>
        public static Task<MobilePaymentResponse> MobilePayment(this IBrateraBaseClient client,
            string userToken, MobilePaymentTransaction transaction, int? overrideDurationInSec = null)
        {
            return client.CallPOSTSafe<MobilePaymentResponse, MobilePaymentTransaction>(
                string.Format(CultureInfo.InvariantCulture, "mobilePayment/?userToken={0}&overrideDurationInSec={1}",
                userToken, overrideDurationInSec), transaction);
        }

        /// <summary>
        /// The reply decodes to a bare int, with no result code to check.
        /// </summary>
        public static Task<int> GetActiveUsersCount(this IBrateraBaseClient client, string userToken)
        {
            return client.CallGET<int>(string.Format(CultureInfo.InvariantCulture, "getActiveUsersCount/?userToken={0}", userToken));
        }

        /// <summary>
        /// The contact id prints in hyphenated Guid form. The reply wraps the contact together with
        /// its company.
        /// </summary>
        public static Task<BaseResponse<ContactWithContactCompany>> GetContactDetails(this IBrateraBaseClient client,
            string userToken, Guid contactId)
        {
            return client.CallGET<BaseResponse<ContactWithContactCompany>>(string.Format(CultureInfo.InvariantCulture,
                "contact/?userToken={0}&contactId={1}", userToken, contactId));
        }

        /// <summary>
        /// Eight nullable query values follow the token, and each is empty when null. The filters
        /// are the POST body.
        /// </summary>
        public static Task<ListAndPagesCountResponse<ContactWithContactCompany>> GetContactsWithPaging(
            this IBrateraBaseClient client, string userToken, ContactAndCompanyContactFilters contactAndCompanyContactFilters,
            int? page = null, int? pageSize = null, ContactsSortBy? sortBy = null, bool? isDesc = null, int? dateTimeOffset = null, Guid? userId = null, UserFunction? userFunction = null)
        {
            return client.CallPOST<ListAndPagesCountResponse<ContactWithContactCompany>, ContactAndCompanyContactFilters>(
                string.Format(CultureInfo.InvariantCulture, "contacts/paging/?userToken={0}&page={1}&pageSize={2}&sortBy={3}&isDesc={4}&dateTimeOffset={5}&userId={6}&userFunction={7}",
                userToken, page, pageSize, sortBy, isDesc, dateTimeOffset, userId, userFunction), contactAndCompanyContactFilters);
        }

        /// <summary>
        /// Posts the contact with its company. The reply wraps only the Contact part.
        /// </summary>
        public static Task<BaseResponse<Contact>> AddOrUpdateContact(this IBrateraBaseClient client, string userToken,
            ContactWithContactCompany newContact)
        {
            return client.CallPOST<BaseResponse<Contact>, ContactWithContactCompany>(
                string.Format(CultureInfo.InvariantCulture, "contact/addOrUpdate/?userToken={0}",
                userToken), newContact);
        }

        /// <summary>
        /// Removal is a GET request to contact/Delete/, with a capital D in the path.
        /// </summary>
        public static Task<BaseResponse<Contact>> DeleteContact(this IBrateraBaseClient client, string userToken, Guid contactId)
        {
            return client.CallGET<BaseResponse<Contact>>(string.Format(CultureInfo.InvariantCulture,
                "contact/Delete/?userToken={0}&contactId={1}", userToken, contactId));
        }

        /// <summary>
        /// Lists the contacts linked to one invoice. Paging and sorting values are empty when null.
        /// </summary>
        public static Task<ListAndPagesCountResponse<ContactWithContactCompany>> GetInvoiceContactsWithPaging(this IBrateraBaseClient client,
            string userToken, Guid invoiceId, int? page = null, int? pageSize = null, ContactsSortBy? sortBy = null, bool? isDesc = null, int? dateTimeOffset = null)
        {
            return client.CallGET<ListAndPagesCountResponse<ContactWithContactCompany>>(
                string.Format(CultureInfo.InvariantCulture, "invoiceContacts/paging/?userToken={0}&invoiceId={1}&page={2}&pageSize={3}&sortBy={4}&isDesc={5}&dateTimeOffset={6}",
                userToken, invoiceId, page, pageSize, sortBy, isDesc, dateTimeOffset));
        }
        /// <summary>
        /// rejectRuleException defaults to False. The invoice is the POST body, and the reply wraps
        /// an invoice.
        /// </summary>
        public static Task<BaseResponse<Invoice>> TryUpdateInvoiceByValidator(this IBrateraBaseClient client, string userToken, Guid userId, Invoice invoice, bool rejectRuleException = false)
        {
            return client.CallPOST<BaseResponse<Invoice>, Invoice>(
                string.Format(CultureInfo.InvariantCulture, "invoice/updateByValidator/?userToken={0}&userId={1}&rejectRuleException={2}",
                userToken, userId, rejectRuleException), invoice);
        }

        /// <summary>
        /// The company id prints in hyphenated Guid form, and the reply wraps one ContactCompany.
        /// </summary>
        public static Task<BaseResponse<ContactCompany>> GetContactCompanyDetails(this IBrateraBaseClient client, string userToken, Guid contactCompanyId)
        {
            return client.CallGET<BaseResponse<ContactCompany>>(string.Format(CultureInfo.InvariantCulture,
                "contactCompany/?userToken={0}&contactCompanyId={1}", userToken, contactCompanyId));
        }

        /// <summary>
        /// The path is contactCompanies/ with no paging segment, although the query carries paging
        /// values that are empty when null.
        /// </summary>
        public static Task<ListAndPagesCountResponse<ContactCompany>> GetContactCompaniesWithPaging(
            this IBrateraBaseClient client, string userToken, int? page = null, int? pageSize = null, ContactCompaniesSortBy? sortBy = null, bool? isDesc = null, int? dateTimeOffset = null)
        {
            return client.CallGET<ListAndPagesCountResponse<ContactCompany>>(
                string.Format(CultureInfo.InvariantCulture, "contactCompanies/?userToken={0}&page={1}&pageSize={2}&sortBy={3}&isDesc={4}&dateTimeOffset={5}",
                userToken, page, pageSize, sortBy, isDesc, dateTimeOffset));
        }

        /// <summary>
        /// Posts the company object with only the token in the query.
        /// </summary>
        public static Task<BaseResponse<ContactCompany>> AddOrUpdateContactCompany(this IBrateraBaseClient client, string userToken,
            ContactCompany newContactCompany)
        {
            return client.CallPOST<BaseResponse<ContactCompany>, ContactCompany>(
                string.Format(CultureInfo.InvariantCulture, "contactCompany/addOrUpdate/?userToken={0}",
                userToken), newContactCompany);
        }

        /// <summary>
        /// Removal is a GET request to contactCompany/Delete/, with a capital D in the path.
        /// </summary>
        public static Task<BaseResponse<ContactCompany>> DeleteContactCompany(this IBrateraBaseClient client, string userToken, Guid contactCompanyId)
        {
            return client.CallGET<BaseResponse<ContactCompany>>(string.Format(CultureInfo.InvariantCulture,
                "contactCompany/Delete/?userToken={0}&contactCompanyId={1}", userToken, contactCompanyId));
        }

        /// <summary>
        /// The date prints in the invariant general pattern. A null invoiceIdBeingEdited or userId
        /// sends an empty value, and toReimburse defaults to True.
        /// </summary>
        public static Task<ComputesMileagesResponse> ComputeCummulatedDistanceMobile(this IBrateraBaseClient client, string userToken, Guid vehicleId, decimal currentDistance, DateTime date, Guid? invoiceIdBeingEdited = null, Guid? userId = null, bool toReimburse = true)
        {
            // The distance is sent under the query name "kilometers", and it is formatted with the
            // invariant culture so the decimal separator is a dot.
            return client.CallGETSafe<ComputesMileagesResponse>(
                string.Format(CultureInfo.InvariantCulture, "computeCummulatedDistance/?userToken={0}&vehicleId={1}&kilometers={2}&date={3}&invoiceIdBeingEdited={4}&userId={5}&toReimburse={6}",
                userToken, vehicleId, currentDistance, date, invoiceIdBeingEdited, userId, toReimburse));
        }

        /// <summary>
        /// The mileage data travels in the input body. Only the token and the time override are in
        /// the query.
        /// </summary>
        public static Task<ComputesMileagesResponse> ComputeCummulatedDistanceMobile(this IBrateraBaseClient client, string userToken, ComputeMileagesInput computeMileageInput, DateTime? overrideUtcNow = null, CancellationToken cancellationToken = default)
        {
            // The cancellation token is forwarded, so a cancelled call comes back as an error
            // response rather than an exception.
            return client.CallPOSTSafe<ComputesMileagesResponse, ComputeMileagesInput>(
                string.Format(CultureInfo.InvariantCulture, "computeCummulatedDistance/?userToken={0}&overrideUtcNow={1}", userToken, overrideUtcNow),
                computeMileageInput,
                cancellationToken: cancellationToken
            );
        }

        /// <summary>
        /// address and addressFrom are inserted unencoded, so they must be encoded before the call
        /// if they contain spaces or ampersands. autoCompleteListLength defaults to 10 and prints
        /// as a plain number.
        /// </summary>
        public static Task<GoogleMapsDataResponse> GetGoogleMapsData(this IBrateraBaseClient client,
            string userToken, string address, string addressFrom = null, int autoCompleteListLength = 10,
            VehicleType? vehicleType = null, bool isForPerDiem = false, bool doGMapsCall = true, FavoriteTypeEnum? favoritePlaceType = null, bool getDistance = false)
        {
            return client.CallGETSafe<GoogleMapsDataResponse>(
                string.Format(CultureInfo.InvariantCulture, "googleMapsData/?userToken={0}&address={1}&addressFrom={2}&autoCompleteListLength={3}&vehicleType={4}&isForPerDiem={5}&doGMapsCall={6}&favoritePlaceType={7}&getDistance={8}",
                userToken, address, addressFrom, autoCompleteListLength, vehicleType, isForPerDiem, doGMapsCall, favoritePlaceType, getDistance));
        }

        /// <summary>
        /// Use this function to get the route between the addresses and to calculate the distance with the help of the maps, it is specific to single trip
        /// </summary>
        /// <param name="client"></param>
        /// <param name="userToken"></param>
        /// <param name="addressFrom"></param>
        /// <param name="addressTo"></param>
        /// <param name="vehicleType"></param>
        /// <param name="hasPredefinedDistances"></param>
        /// <returns></returns>
        public static Task<TraceRouteDataResponse> GetRouteFromGoogleMaps(this IBrateraBaseClient client, string userToken, string addressFrom, string addressTo, VehicleType vehicleType, bool hasPredefinedDistances = false)
        {
            // Both addresses go in unencoded. vehicleType is non-nullable and always prints a
            // member name.
            return client.CallGETSafe<TraceRouteDataResponse>(
                string.Format(CultureInfo.InvariantCulture, "googleMapsRouteData/?userToken={0}&addressFrom={1}&addressTo={2}&vehicleType={3}&hasPredefinedDistances={4}", userToken, addressFrom, addressTo, vehicleType, hasPredefinedDistances));
        }

        /// <summary>
        /// Use this method to get the route between the locations in the order and also to calculated the truth distance
        /// It is used specifically for trip with more than two stops
        /// </summary>
        /// <param name="client"></param>
        /// <param name="userToken"></param>
        /// <param name="vehicleType"></param>
        /// <param name="tripsteps"></param>
        /// <param name="hasPredefinedDistances"></param>
        /// <returns></returns>
        public static Task<TraceRouteDataResponse> GetRouteFromGoogleMaps(this IBrateraBaseClient client, string userToken, VehicleType vehicleType, List<NoteDeFraisPortable.Model.PerDiem.BasicTripStep> tripsteps, bool hasPredefinedDistances = false, CancellationToken cancellationToken = default)
        {
            // The trip steps are posted in order, and that order defines the route.
            return client.CallPOSTSafe<TraceRouteDataResponse, List<BasicTripStep>>(
              string.Format(CultureInfo.InvariantCulture, "googleMapsRouteData/?userToken={0}&vehicleType={1}&hasPredefinedDistances={2}", userToken, vehicleType, hasPredefinedDistances),
              tripsteps,
              cancellationToken: cancellationToken
            );
        }

        /// <summary>
        /// The country argument travels under the key countryCode. The address list is the body,
        /// and the reply maps strings to booleans.
        /// </summary>
        public static Task<BaseResponse<Dictionary<string, bool>>> ValidateAddresses(this IBrateraBaseClient client,
            string language, string country, List<string> addresses)
        {
            return client.CallPOST<BaseResponse<Dictionary<string, bool>>, List<string>>(
                string.Format(CultureInfo.InvariantCulture, "validateAddresses/?language={0}&countryCode={1}",
                language, country), addresses);
        }

        /// <summary>
        /// Unlike the image and file downloads, this passes no timeout override, so the client's
        /// default limit applies.
        /// </summary>
        public static Task<Stream> GetLogo(this IBrateraBaseClient client, string userToken, Guid logoId, BlobSourceType blobSourceType)
        {
            return client.CallGETStreamSafe(string.Format(CultureInfo.InvariantCulture, "logo/?userToken={0}&logoId={1}&blobSourceType={2}",
                userToken, logoId, blobSourceType));
        }

        /// <summary>
        /// The logo id is the only value, and no user token is sent.
        /// </summary>
        public static Task<Stream> GetPartnerLogo(this IBrateraBaseClient client, Guid logoId)
        {
            // This uses the unsafe GET, so a failure throws instead of returning null like the
            // other logo calls.
            return client.CallGET<Stream>(string.Format(CultureInfo.InvariantCulture, "partnerlogo/?logoId={0}", logoId));
        }

        /// <summary>
        /// Uses the same path as GetLogo. blobSourceType defaults to PartnerOrCompanyLogoForMobile.
        /// </summary>
        public static Task<Stream> GetLogoForMobile(this IBrateraBaseClient client, string userToken, Guid logoId, BlobSourceType blobSourceType = BlobSourceType.PartnerOrCompanyLogoForMobile)
        {
            return client.CallGETStreamSafe(string.Format(CultureInfo.InvariantCulture, "logo/?userToken={0}&logoId={1}&blobSourceType={2}", userToken, logoId, blobSourceType));
        }


        #region Collectors


        /// <summary>
        /// The filter parameter is named commercialSiteFilters but is posted as a CollectorFilters
        /// body. Page values are empty when null.
        /// </summary>
        public static Task<ListAndPagesCountResponse<CollectorProvider>> GetCollectorProviders(this IBrateraBaseClient client, string userToken, NoteDeFraisPortable.Model.DB.CollectorFilters commercialSiteFilters, int? page = null, int? pageSize = null)
        {
            return client.CallPOST<ListAndPagesCountResponse<CollectorProvider>, NoteDeFraisPortable.Model.DB.CollectorFilters>(string.Format(CultureInfo.InvariantCulture, "collectors/providers/?userToken={0}&page={1}&pageSize={2}", userToken, page, pageSize), commercialSiteFilters);
        }

        /// <summary>
        /// collectorUseType comes last in the query and is empty when null.
        /// </summary>
        public static Task<ListAndPagesCountResponse<UserCollectorConnection>> GetUserCollectorsConnections(this IBrateraBaseClient client, string userToken, NoteDeFraisPortable.Model.CollectorUseType? collectorUseType = null, int? page = null, int? pageSize = null)
        {
            return client.CallGET<ListAndPagesCountResponse<UserCollectorConnection>>(
                string.Format(CultureInfo.InvariantCulture, "collectors/connections/?userToken={0}&page={1}&pageSize={2}&collectorUseType={3}", userToken, page, pageSize, collectorUseType));
        }

        /// <summary>
        /// The credentials travel in the POST body, not the URL. The call is allowed three minutes.
        /// </summary>
        public static Task<BaseResponse<UserCollectorConnection>> AddUserCollectorConnection(this IBrateraBaseClient client, string userToken, string providerId, UserCollectorCredentials credentials, CollectorUseType collectorUseType)
        {
            return client.CallPOST<BaseResponse<UserCollectorConnection>, UserCollectorCredentials>(
                string.Format(CultureInfo.InvariantCulture, "collectors/addConnection/?userToken={0}&providerId={1}&collectorUseType={2}", userToken, providerId, collectorUseType), credentials, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// There is no user token, and the reply decodes to a bare int.
        /// </summary>
        public static Task<int> DeleteExpiredOrDeactivatedUsersConnections(this IBrateraBaseClient client, Guid companyId)
        {
            return client.CallGET<int>(string.Format(CultureInfo.InvariantCulture, "collectors/deleteExpiredOrDeactivatedUsersConnections/?companyId={0}", companyId));
        }

        /// <summary>
        /// The connection to validate, including its pin code, is the POST body.
        /// </summary>
        public static Task<BaseResponse<UserCollectorConnection>> ValidateUserCollectorConnection(this IBrateraBaseClient client, string userToken, UserCollectorConnectionWithPinCode connectionToValidate)
        {
            return client.CallPOST<BaseResponse<UserCollectorConnection>, UserCollectorConnectionWithPinCode>(
                string.Format(CultureInfo.InvariantCulture, "collectors/validateConnection/?userToken={0}", userToken), connectionToValidate);
        }

        /// <summary>
        /// collectorUseType is empty when null. The reply wraps a string.
        /// </summary>
        public static Task<BaseResponse<string>> GetUserCollectedBills(this IBrateraBaseClient client, string userToken, NoteDeFraisPortable.Model.CollectorUseType? collectorUseType = null)
        {
            return client.CallGET<BaseResponse<string>>(
                string.Format(CultureInfo.InvariantCulture, "collectors/bills/?userToken={0}&collectorUseType={1}", userToken, collectorUseType));
        }

        /// <summary>
        /// Downloads the provider logo as a stream. The provider id prints in hyphenated Guid form.
        /// </summary>
        public static Task<Stream> GetCollectorProviderLogo(this IBrateraBaseClient client, string userToken, Guid collectorProviderId, BlobSourceType blobSourceType)
        {
            return client.CallGETStreamSafe(string.Format(CultureInfo.InvariantCulture, "collectors/logo/?userToken={0}&collectorProviderId={1}&blobSourceType={2}", userToken, collectorProviderId, blobSourceType));
        }

        /// <summary>
        /// The connection id is a string inserted as given. The new credentials are the POST body.
        /// </summary>
        public static Task<BaseResponse> UpdateUserCollectorConnectionCredentials(this IBrateraBaseClient client, string userToken, string userCollectorConnectionId, UserCollectorCredentials credentials)
        {
            return client.CallPOST<BaseResponse, UserCollectorCredentials>(string.Format(CultureInfo.InvariantCulture, "collectors/updateConnectionCredentials/?userToken={0}&userCollectorConnectionId={1}", userToken, userCollectorConnectionId), credentials);
        }

        /// <summary>
        /// The collect configuration object is the POST body. The connection id goes in the query.
        /// </summary>
        public static Task<BaseResponse> UpdateUserCollectorConnectionFirstCollectDate(this IBrateraBaseClient client, string userToken, string userCollectorConnectionId, Bratera.Service.Common.InvoicesCollector.CollectorConnectionConfiguration connectionConfig)
        {
            return client.CallPOST<BaseResponse, Bratera.Service.Common.InvoicesCollector.CollectorConnectionConfiguration>(string.Format(CultureInfo.InvariantCulture, "collectors/updateConnectionCollectConfig/?userToken={0}&userCollectorConnectionId={1}", userToken, userCollectorConnectionId), connectionConfig);
        }

        #region Admin
        /// <summary>
        /// There is no user token. A null userId sends userId=.
        /// </summary>
        public static Task<BaseResponse> TriggerAutoCollect(this IBrateraBaseClient client, Guid? userId = null)
        {
            return client.CallGET<BaseResponse>(string.Format(CultureInfo.InvariantCulture, "autoCollect/?userId={0}", userId));
        }

        /// <summary>
        /// Both values are strings inserted as given.
        /// </summary>
        public static Task<BaseResponse> SynchroniseUserCollectorConnection(this IBrateraBaseClient client, string userToken, string connectionId)
        {
            return client.CallGET<BaseResponse>(string.Format(CultureInfo.InvariantCulture, "collectors/synchroniseConnection/?userToken={0}&connectionId={1}", userToken, connectionId));
        }

        /// <summary>
        /// The connection id is sent under the key connection_Id, as it stands.
        /// </summary>
        public static Task<BaseResponse> DeleteUserCollectorConnection(this IBrateraBaseClient client, string userToken, string connection_Id)
        {
            return client.CallGET<BaseResponse>(string.Format(CultureInfo.InvariantCulture, "collectors/deleteConnection/?userToken={0}&connection_Id={1}", userToken, connection_Id));
        }
        #endregion
        #endregion Collectors

        #region Multi accounts
        /// <summary>
        /// visibilityDelayInMinutes defaults to 90, matching CreateCompany. The company input is
        /// the body.
        /// </summary>
        public static Task<CreateCompanyResponse> AddNewCompanyToExistingLogin(this IBrateraBaseClient client, string userToken, CreateCompanyInput companyInput, int visibilityDelayInMinutes = 90)
        {
            return client.CallPOSTSafe<CreateCompanyResponse, CreateCompanyInput>(
                string.Format(CultureInfo.InvariantCulture, "multiCompanies/addNewCompany/?userToken={0}&visibilityDelayInMinutes={1}", userToken, visibilityDelayInMinutes), companyInput);
        }

        /// <summary>
        /// Both flags always print True or False. The reply is a LoginResult for the chosen
        /// company.
        /// </summary>
        public static Task<LoginResult> SwapCompany(this IBrateraBaseClient client, string userToken, Guid companyId,
            bool setLightSession = false, bool setMainAccount = false)
        {
            return client.CallGETSafe<LoginResult>(string.Format(CultureInfo.InvariantCulture, "multiCompanies/swapCompany/?userToken={0}&companyId={1}&setLightSession={2}&setMainAccount={3}",
                userToken, companyId, setLightSession, setMainAccount));
        }
        #endregion
        #region Tags
        /// <summary>
        /// Posts to tags/add/ for the add-or-update input, with only the token in the query.
        /// </summary>
        public static Task<BaseResponse<TagInDb>> AddOrUpdateTag(this IBrateraBaseClient client, string userToken,
            AddOrUpdateTagInput addOrUpdateTagInput)
        {
            return client.CallPOST<BaseResponse<TagInDb>, AddOrUpdateTagInput>(string.Format(CultureInfo.InvariantCulture,
                "tags/add/?userToken={0}", userToken), addOrUpdateTagInput);
        }

        /// <summary>
        /// Paging and sorting values are empty when null. The tag filter body may be null.
        /// </summary>
        public static Task<ListAndPagesCountResponse<ExtendedTag>> GetTagsWithPaging(
            this IBrateraBaseClient client, string userToken, int? page = null, int? pageSize = null, TagsSortBy? sortBy = null, bool? isDesc = null, TagFilters tagsFilter = null)
        {
            return client.CallPOST<ListAndPagesCountResponse<ExtendedTag>, TagFilters>(
              string.Format(CultureInfo.InvariantCulture, "tags/paging/?userToken={0}&page={1}&pageSize={2}&sortBy={3}&isDesc={4}",
              userToken, page, pageSize, sortBy, isDesc), tagsFilter);
        }

        /// <summary>
        /// diffuse defaults to False and always appears. The assign input may be null, and
        /// userFunction is empty when null.
        /// </summary>
        public static Task<BaseResponse> AssignTags(this IBrateraBaseClient client, string userToken,
            bool diffuse = false, AssignTagsInput assignTagsInput = null, UserFunction? userFunction = null)
        {
            return client.CallPOST<BaseResponse, AssignTagsInput>(string.Format(CultureInfo.InvariantCulture,
                "tags/assign/?userToken={0}&diffuse={1}&userFunction={2}", userToken, diffuse, userFunction), assignTagsInput);
        }

        /// <summary>
        /// The tag ids are the POST body. The reply lists groups with their affected elements.
        /// </summary>
        public static Task<BaseResponse<List<GroupWithAffectedElements>>> GetGroupsElements(
            this IBrateraBaseClient client, string userToken, List<Guid> tagsIds)
        {
            return client.CallPOST<BaseResponse<List<GroupWithAffectedElements>>, List<Guid>>(
                string.Format(CultureInfo.InvariantCulture, "groups/elements/?userToken={0}", userToken),
                tagsIds);
        }

        /// <summary>
        /// The tag ids are the POST body, and the reply is a plain BaseResponse.
        /// </summary>
        public static Task<BaseResponse> CanDeactivateTags(this IBrateraBaseClient client, string userToken, List<Guid> tagsIds)
        {
            return client.CallPOST<BaseResponse, List<Guid>>(
                string.Format(CultureInfo.InvariantCulture, "tags/canDeactivate/?userToken={0}", userToken),
                tagsIds);
        }
        #endregion Tags

        /// <summary>
        /// isMissionClosed is sent under the key missionClosed and defaults to false, so it prints
        /// False unless a caller passes null. The cancellation token is passed by name.
        /// </summary>
        public static Task<BrokenRulesWithIntervalResponse> GetBrokenRulesByInterval(this IBrateraBaseClient client, string userToken, Guid ownerId, Invoice invoice, UserFunction? userFunction = null, bool? isMissionClosed = false, CancellationToken cancellationToken = default)
        {
            return client.CallPOSTSafe<BrokenRulesWithIntervalResponse, Invoice>(
                string.Format(CultureInfo.InvariantCulture, "rules/brokenRulesByInterval/?userToken={0}&ownerId={1}&userFunction={2}&missionClosed={3}",
                userToken, ownerId, userFunction, isMissionClosed), invoice, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Uses the same query as the interval variant, under rules/brokenRules/, without a
        /// cancellation token.
        /// </summary>
        public static Task<BrokenRulesResponse> GetBrokenRules(this IBrateraBaseClient client, string userToken, Guid ownerId, Invoice invoice, UserFunction? userFunction = null, bool? isMissionClosed = false)
        {
            return client.CallPOSTSafe<BrokenRulesResponse, Invoice>(
                string.Format(CultureInfo.InvariantCulture, "rules/brokenRules/?userToken={0}&ownerId={1}&userFunction={2}&missionClosed={3}",
                userToken, ownerId, userFunction, isMissionClosed), invoice);
        }

        /// <summary>
        /// Uses the same query again, under rules/allBrokenRules/, with its own response type.
        /// </summary>
        public static Task<AllBrokenRulesResponse> GetAllBrokenRules(this IBrateraBaseClient client, string userToken, Guid ownerId, Invoice invoice, UserFunction? userFunction = null, bool? isMissionClosed = false)
        {
            return client.CallPOSTSafe<AllBrokenRulesResponse, Invoice>(
                string.Format(CultureInfo.InvariantCulture, "rules/allBrokenRules/?userToken={0}&ownerId={1}&userFunction={2}&missionClosed={3}",
                userToken, ownerId, userFunction, isMissionClosed), invoice);
        }

        /// <summary>
        /// Needs only the user token.
        /// </summary>
        public static Task<HasBIReportResponse> HasBIReport(this IBrateraBaseClient client, string userToken)
        {
            return client.CallGETSafe<HasBIReportResponse>(string.Format(CultureInfo.InvariantCulture, "hasBIReport/?userToken={0}", userToken));
        }

        /// <summary>
        /// There is no user token. couponCode and language are inserted unencoded.
        /// </summary>
        public static Task<BaseResponse<SignupFormDetailsResponse>> GetSignupFormDetails(this IBrateraBaseClient client, string couponCode, string language)
        {
            return client.CallGET<BaseResponse<SignupFormDetailsResponse>>(string.Format(CultureInfo.InvariantCulture, "signupForm/details/?couponCode={0}&language={1}", couponCode, language));
        }

        /// <summary>
        /// There is no user token. The time override is empty when null.
        /// </summary>
        public static Task<BaseResponse> TriggerVirtualPaymentCertificateExpiration(this IBrateraBaseClient client, DateTime? utcNow = null)
        {
            return client.CallGET<BaseResponse>(
                string.Format(CultureInfo.InvariantCulture, "virtualPaymentCertificateExpiration/?overrideUtcNow={0}", utcNow));
        }


        /// <summary>
        /// Here userToken comes last in the query, and checkIfCanBeUsed prints True or False.
        /// </summary>
        public static Task<BaseResponse<Coupon>> GetCouponDetailsByCouponCode(this IBrateraBaseClient client, string couponCode, bool checkIfCanBeUsed, string userToken)
        {
            return client.CallGET<BaseResponse<Coupon>>(string.Format(CultureInfo.InvariantCulture, "couponDetails/?couponCode={0}&checkIfCanBeUsed={1}&userToken={2}", couponCode, checkIfCanBeUsed, userToken));
        }

        /// <summary>
        /// The coupon input is the POST body, and only the token goes in the query.
        /// </summary>
        public static Task<BaseResponse<Coupon>> AddOfferCoupon(this IBrateraBaseClient client, CouponInput couponInput, string userToken, DateTime? overrideUtcNow = null)
        {
            return client.CallPOSTSafe<BaseResponse<Coupon>, CouponInput>(string.Format(CultureInfo.InvariantCulture, "offerCoupon/add/?userToken={0}", userToken), couponInput);
        }

        public static Task<BaseResponse<Coupon>> DeleteOfferCoupon(this IBrateraBaseClient client, string userToken, DateTime? overrideUtcNow = null)
        {
            // A PUT with a null body. The user token in the query identifies which coupon is
            // deleted.
            return client.CallPUT<BaseResponse<Coupon>, string>(string.Format(CultureInfo.InvariantCulture, "offerCoupon/delete/?userToken={0}", userToken), null);
        }

        /// <summary>
        /// Because args is a params array, a call with no extra arguments posts an empty array
        /// rather than null.
        /// </summary>
        public static Task<BaseResponse<string>> GetLocalizedString(this IBrateraBaseClient client, string language, string key, params object[] args)
        {
            // The format arguments are posted as the body, and the key and language go in the
            // query.
            return client.CallPOSTSafe<BaseResponse<string>, object[]>(string.Format(CultureInfo.InvariantCulture, "localization/?language={0}&key={1}", language, key), args);
        }

        /// <summary>
        /// The translation file content, a string-to-object dictionary, is the POST body.
        /// </summary>
        public static Task<BaseResponse<string>> DynamicallyLocalizeTranslationFile(this IBrateraBaseClient client, string userToken, Dictionary<string, object> fileContent)
        {
            return client.CallPOSTSafe<BaseResponse<string>, Dictionary<string, object>>(string.Format(CultureInfo.InvariantCulture, "localize/translationFile/?userToken={0}", userToken), fileContent);
        }

        /// <summary>
        /// Both ids are optional, and each sends an empty value when null.
        /// </summary>
        public static Task<BaseResponse> MigrateProjectsTotCustomFieldValues(this IBrateraBaseClient client, Guid? companyId = null, Guid? projectId = null)
        {
            return client.CallGET<BaseResponse>(
                string.Format(CultureInfo.InvariantCulture, "migrate/projectsTotCustomFieldValues/?companyId={0}&projectId={1}",
                companyId, projectId));
        }

        /// <summary>
        /// companyName and the other text values are inserted unencoded, and dUNSNumber, country
        /// and vatNumber are empty when null.
        /// </summary>
        public static Task<CompaniesSearchResultResponse> GetCompaniesAutoCompleteListV2(this IBrateraBaseClient client, string companyName, string language, string dUNSNumber = null, string country = null, string vatNumber = null)
        {
            return client.CallGETSafe<CompaniesSearchResultResponse>(string.Format(CultureInfo.InvariantCulture, "companyInfosV2/autocomplete/?companyName={0}&language={1}&dUNSNumber={2}&country={3}&vatNumber={4}", companyName, language, dUNSNumber, country, vatNumber));
        }

        /// <summary>
        /// The company update is the POST body.
        /// </summary>
        public static Task<BaseResponse> UpdateAdditionalInformationForCompany(this IBrateraBaseClient client, string userToken, UpdateCompanyInput updatedCompany)
        {
            return client.CallPOSTSafe<BaseResponse, UpdateCompanyInput>(string.Format(CultureInfo.InvariantCulture, "updateCompany/additionalInformation/?userToken={0}", userToken), updatedCompany);
        }

        /// <summary>
        /// callSource defaults to FromWeb, and companyLinkId is empty when null. Both update flags
        /// always print True or False.
        /// </summary>
        public static Task<UpdateUserResponse> UpdateUser(this IBrateraBaseClient client, string userToken, UpdateUserInput userToUpdate, bool shouldUpdateValidators = false, bool shouldUpdatePaymentRoles = false, Guid? companyLinkId = null, UserEventSource callSource = UserEventSource.FromWeb)
        {
            return client.CallPOSTSafe<UpdateUserResponse, UpdateUserInput>(string.Format(CultureInfo.InvariantCulture, "updateUser/?userToken={0}&shouldUpdateValidators={1}&shouldUpdatePaymentRoles={2}&companyLinkId={3}&callSource={4}", userToken, shouldUpdateValidators, shouldUpdatePaymentRoles, companyLinkId, callSource), userToUpdate);
        }


        /// <summary>
        /// A fixed URL with no query and no user token.
        /// </summary>
        public static Task<BaseResponse> TriggerAutoDeleteExpiredCompanies(this IBrateraBaseClient client)
        {
            return client.CallGET<BaseResponse>("autoDeleteExpiredCompanies/");
        }

        /// <summary>
        /// The booking filters are the POST body.
        /// </summary>
        public static Task<ListAndPagesCountResponse<ExtendedBooking>> GetBookingsList(this IBrateraBaseClient client, string userToken, BookingFilters bookingFilters)
        {
            return client.CallPOSTSafe<ListAndPagesCountResponse<ExtendedBooking>, BookingFilters>(string.Format(CultureInfo.InvariantCulture, "bookings/paging/?userToken={0}", userToken), bookingFilters);
        }
        /// <summary>
        /// The enum goes under the key CustomFieldUseTypeEnum. The template is read as a stream
        /// within three minutes.
        /// </summary>
        public static Task<Stream> GetImportTemplate(this IBrateraBaseClient client, string userToken, CustomFieldUseTypeEnum customFieldUseTypeEnum)
        {
            return client.CallGETStreamSafe(string.Format(CultureInfo.InvariantCulture, "company/import/template/?userToken={0}&CustomFieldUseTypeEnum={1}",
                userToken, customFieldUseTypeEnum), TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// group is a string inserted as given, and the time override is empty when null.
        /// </summary>
        public static Task<BaseResponse> TriggerAutoSkipCurrentValidation(this IBrateraBaseClient client, string group, DateTime? utcNow = null)
        {
            return client.CallGET<BaseResponse>(string.Format(CultureInfo.InvariantCulture,
                "autoSkipValidationLevel/?group={0}&overrideUtcNow={1}", group, utcNow));
        }

        /// <summary>
        /// Uses the same query shape as the skip-validation trigger.
        /// </summary>
        public static Task<BaseResponse> TriggerAutoRestituteAdvances(this IBrateraBaseClient client, string group, DateTime? utcNow = null)
        {
            return client.CallGET<BaseResponse>(string.Format(CultureInfo.InvariantCulture,
                "autoRestituteAdvances/?group={0}&overrideUtcNow={1}", group, utcNow));
        }

        /// <summary>
        /// The invoice id is a string inserted as given.
        /// </summary>
        public static Task<BaseResponse> TranslateInvoice(this IBrateraBaseClient client, string userToken, string invoiceId)
        {
            return client.CallGET<BaseResponse>(string.Format(CultureInfo.InvariantCulture,
                "translateInvoice/?userToken={0}&invoiceId={1}", userToken, invoiceId));
        }

        /// <summary>
        /// The VAT input is the POST body.
        /// </summary>
        public static Task<VatValidationResponse> VatValidation(this IBrateraBaseClient client, string userToken, VatValidationInput vatValidationInput)
        {
            return client.CallPOSTSafe<VatValidationResponse, VatValidationInput>(string.Format(CultureInfo.InvariantCulture, "vat/validation/?userToken={0}", userToken), vatValidationInput);
        }

        /// <summary>
        /// The project filters may be null. The count comes back as a CountResponse.
        /// </summary>
        public static Task<CountResponse> CountProjects(this IBrateraBaseClient client, string userToken, Guid userId, NoteDeFraisPortable.Model.ProjectFilters projectFilters = null)
        {
            return client.CallPOSTSafe<CountResponse, NoteDeFraisPortable.Model.ProjectFilters>(string.Format(CultureInfo.InvariantCulture, "projects/count/?userToken={0}&userId={1}", userToken, userId), projectFilters);
        }

        /// <summary>
        /// Needs only the user token.
        /// </summary>
        public static Task<BaseResponse<MobileMarketingBanner>> FetchActiveMobileMarketingBanner(this IBrateraBaseClient client, string userToken)
        {
            return client.CallGETSafe<BaseResponse<MobileMarketingBanner>>(string.Format(CultureInfo.InvariantCulture, "fetchActiveMobileMarketingBanner/?userToken={0}", userToken));
        }
    }
}
