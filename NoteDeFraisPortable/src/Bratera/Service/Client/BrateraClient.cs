/*
 * Wraps HttpClient for calls to a family of service endpoints that share one base address scheme.
 * Each GET, DELETE, POST or PUT call builds its URL from the current BaseUrl plus a relative path
 * stamped with the local UTC offset and, when available, an install id. It then takes a cached
 * HttpClient keyed by timeout and user agent and sends up to three times while the answer is 404.
 * The body bytes go to a caller-supplied deserializer unless the status is an error outside a
 * fixed list of endpoint and status pairs. Failures flagged as retryable clear the client cache
 * and rotate BaseUrl through BaseUrls, so the next call tries another address. Static factories
 * derive sibling endpoint clients by rewriting the service segment of an existing BaseUrl, and the
 * last request and response are kept for the header accessors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Client;
using Bratera.Service.Client.Http.Handlers;
using Bratera.Service.Common.Requests;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Handlers.Http;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Sentry;

namespace Bratera.Service.Client
{
    /// <summary>
    /// One instance implements every listed client interface, so the same type serves all endpoint
    /// families; per-family instances come from the Get...FromServiceUrl factories below.
    /// </summary>
    public class BrateraClient : IBrateraBaseClient, InternalBrateraBaseClient, IBrateraBackendClient, IBrateraApiClient, IBrateraPartnerClient, IBrateraOrangeClient, IBrateraAppDirectClient, IBrateraMsTeamsClient, Bratera.Service.Common.Requests.IWithHttpHeaders, IBrateraBankingResellerClient, Bratera.Service.Common.Requests.IUserAgentManager, IBrateraPaymentApiClient, IBrateraMobileApiClient
    {
        public const string DefaultUrl = "https://api.bratera.com/";

        /// <summary>
        /// Used by GetApiDefaultUrl as the first API address, ahead of DefaultUrl;
        /// ValidateServerCertificate treats this host separately from the other service hosts.
        /// </summary>
        public const string ProdAzureCdnUrl = "https://apibratera.azureedge.net/";

        /// <summary>
        /// Caps the number of sends per call: ShouldRetryOnNotFound receives the count of sends
        /// made so far and allows another only while that count is below 3.
        /// </summary>
        private const int MaxRetryCount = 3;

        /// <summary>
        /// Cache of configured clients keyed by timeout and user agent. The auth header is not in
        /// the key; it is written into DefaultRequestHeaders when a client is built. Guarded by
        /// objectToLock and emptied by HandleNetworkExceptionsIfNeeded.
        /// </summary>
        protected Dictionary<(TimeSpan, string), HttpClient> clients = new System.Collections.Generic.Dictionary<System.ValueTuple<System.TimeSpan, string>, System.Net.Http.HttpClient>();

        /// <summary>
        /// Built once in the constructor; every client built here wraps this handler or the one
        /// without redirects, chosen by AllowAutoRedirect at build time.
        /// </summary>
        protected HttpClientHandler handlerWithRedirect;

        protected HttpClientHandler handlerWithoutRedirect;


        /// <summary>
        /// Static, so one lock is shared by all instances, although each instance has its own
        /// clients dictionary.
        /// </summary>
        private static object objectToLock = new object();

        /// <summary>
        /// Set to 60 seconds in the constructor and used whenever a call passes no overrideTimeout.
        /// </summary>
        private TimeSpan defaultTimeout;

        /// <summary>
        /// Example: ("iOS", "5.2", "17.0", id) gives "iOS-App-Mobile/5.2 (iOS; 17.0; " followed by
        /// the Guid in its default hyphenated form and ")".
        /// </summary>
        public static string BuildUserAgent(string mobilePlatformName, string viewModelVersionName, string osVersion, Guid appId)
        {
            return string.Concat(mobilePlatformName, "-App-Mobile/", viewModelVersionName, " (", mobilePlatformName, "; ", osVersion, "; ", appId.ToString(), ")");
        }

        /// <summary>
        /// Overwritten on each GET or DELETE attempt before the send, so it is set even when the
        /// send then throws; concurrent calls on one instance overwrite each other's value.
        /// </summary>
        public HttpRequestMessage LastRequestMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned only in the GET/DELETE loop after SendAsync returns, so POST and PUT leave it
        /// holding the last GET or DELETE response, or null.
        /// </summary>
        public HttpResponseMessage LastResponseMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Returns false when no GET or DELETE has run yet or the key is absent; otherwise joins
        /// all values through GetRequestHeader and reports whether the joined text is non-empty.
        /// </summary>
        public bool TryGetRequestHeader(string key, out string? value)
        {

            value = null;
            if (LastRequestMessage == null || !LastRequestMessage.Headers.TryGetValues(key, out _))
                return false;

            value = GetRequestHeader(key);

            return !value.IsNullOrEmpty();

        }

        public string? GetRequestHeader(string key)
        {
            // GetValues throws when the header is missing, so the Try wrapper checks for it
            // first. LastRequestMessage reflects only the most recent GET or DELETE attempt.
            return String.Join(",", LastRequestMessage.Headers.GetValues(key));
        }

        /// <summary>
        /// The literal key "ContentType" is read from the content headers, where Content-Type lives
        /// on HttpContent; any other key, including "Content-Type", is looked up in the response
        /// headers.
        /// </summary>
        public bool TryGetResponseHeader(string key, out string value)
        {
            value = null;
            if (key.Equals("ContentType") ? LastResponseMessage.Content?.Headers.ContentType == null : !LastResponseMessage.Headers.TryGetValues(key, out _))
                return false;

            value = GetResponseHeader(key);
            return !value.IsNullOrEmpty();
        }

        /// <summary>
        /// Mirrors the ContentType special case. GetValues throws for an absent header, so call
        /// this through the Try variant or only for keys known to exist; two values a and b come
        /// back as "a,b".
        /// </summary>
        public string? GetResponseHeader(string key)
        {
            if(key.Equals("ContentType"))
                return LastResponseMessage.Content.Headers.ContentType.ToString();

            return String.Join(",", LastResponseMessage.Headers.GetValues(key));
        }

        public static BrateraEnvironment BrateraEnvironmentToIgnore()
        {
            return BrateraEnvironment.Prod;
        }

        /// <summary>
        /// Matched as a substring of the request authority, so any authority containing it, port
        /// included, is a pinned host.
        /// </summary>
        private const string BrateraHost = ".bratera.com";

        private const string BrateraAzureEdgeHost = "apibratera.azureedge.net";

        /// <summary>
        /// Compared by exact string equality with X509Certificate2.Thumbprint, which is uppercase
        /// hex; any difference in case or spacing counts as a mismatch.
        /// </summary>
        private const string BrateraCertificateThumbprint = "03486CD5BFBE5D854E8A220385F31F5AEF61744C";

        /// <summary>
        /// TLS callback on both handlers. It checks in this order: a pinned host with a different
        /// thumbprint is logged and gets the platform verdict; the edge host with any policy error
        /// is logged and rejected; any other host, or a pinned host whose thumbprint matched, is
        /// rejected on any policy error and accepted otherwise. Tag values may be null when the
        /// certificate or request is null.
        /// </summary>
        private static bool ValidateServerCertificate(HttpRequestMessage requestMessage, X509Certificate2 certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            var tags = new Dictionary<string, string>
        {
            { "Thumbprint", certificate?.Thumbprint },
            { "SslPolicyErrors", sslPolicyErrors.ToString() },
            { "Authority", requestMessage?.RequestUri?.Authority },
            { "AbsolutePath", requestMessage?.RequestUri?.AbsolutePath }
        };

            if (certificate != null && !string.IsNullOrWhiteSpace(requestMessage?.RequestUri?.Authority))
            {
                // A host containing ".bratera.com" whose thumbprint differs from the pinned value
                // is only logged. The call still succeeds when the platform chain check passed, so
                // a renewed certificate does not break requests.
                if (requestMessage.RequestUri.Authority.Contains(BrateraHost) && BrateraCertificateThumbprint != certificate.Thumbprint)
                {
                    var title = "[MobileSslPinning]Bratera certificate not valid";
                    ViewModel.AppCenterTrackEvent(title, tags);
                    return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                }
                // The edge host gets its own event title here; the result, false, is the same one
                // the generic check below would give.
                if (requestMessage.RequestUri.Authority.Contains(BrateraAzureEdgeHost) && sslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
                {
                    ViewModel.AppCenterTrackEvent("[MobileSslPinning]BrateraAzureEdge certificate not valid", tags, "This call should fail (bypassed)");
                    return false;
                }
            }

            if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
            {
                var title = "[MobileSslPinning]Third-party certificate not valid";
                ViewModel.AppCenterTrackEvent(title, tags);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Places the device's Sentry handler in front of the redirect-dependent inner handler. It
        /// dereferences ViewModel.Current without a null check, so the caller checks first.
        /// </summary>
        private HttpMessageHandler GetHttpMessageHandlerForSentry()
        {
            return ViewModel.Current.Device.SentryHandler.GetSentryHttpMessageHandler(AllowAutoRedirect ? handlerWithRedirect : handlerWithoutRedirect);
        }

        /// <summary>
        /// Returns the cached client for (timeout, UserAgentHeader) or builds one.
        /// HttpClientFactory.Create chains the token handler first, then the additional-headers
        /// handler, in front of the inner handler, optionally wrapped for Sentry. Timeout, Bearer
        /// auth, user agent and Accept-Encoding become defaults. A client for an overrideAuthHeader
        /// that differs from AuthHeader is returned but not cached, so each such call builds a new
        /// one. Example: two calls with 60 s and user agent U share one client; a third passing
        /// token t2 gets a fresh one.
        /// </summary>
        public virtual HttpClient GetHttpClientByTimeout(TimeSpan timeout, string? overrideAuthHeader = null)
        {
            lock (objectToLock)
            {
                if ((overrideAuthHeader != null && overrideAuthHeader != AuthHeader) || !clients.TryGetValue((timeout, UserAgentHeader), out var client))
                {
                    HttpMessageHandler messageHandler = AllowAutoRedirect ? handlerWithRedirect : handlerWithoutRedirect;
                    {
                        if (ViewModel.Current?.Device?.SentryHandler != null)
                        {
                            messageHandler = GetHttpMessageHandlerForSentry();
                        }
                    }

                    client = HttpClientFactory.Create(
                        messageHandler,
                        new HttpRequestTokenHandler(),
                        new HttpRequestAdditionalHeadersHandler(AdditionalHeaders));
                    client.Timeout = timeout;
                    if (AuthHeader != null || overrideAuthHeader != null)
                    {
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", overrideAuthHeader ?? AuthHeader);
                    }
                    if (UserAgentHeader != null)
                    {
                        client.DefaultRequestHeaders.Add("User-Agent", UserAgentHeader);
                    }

                    // Added without validation; the inner handlers also decompress gzip and
                    // deflate automatically.
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Accept-Encoding", "gzip, deflate");

                    if (overrideAuthHeader == null || overrideAuthHeader == AuthHeader)
                    {
                        clients[(timeout, UserAgentHeader)] = client;
                    }
                }
                return client;
            }
        }

        /// <summary>
        /// Read only when a client is built; changing it does not affect clients already cached
        /// under the same timeout and user agent.
        /// </summary>
        public bool AllowAutoRedirect { get; set; }

        /// <summary>
        /// Prefix for every request URL; starts as BaseUrls[0] and is rotated by
        /// SwapServiceBaseUrl.
        /// </summary>
        public string BaseUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Each entry ends with a slash after construction; the factory methods expect the
        /// /NoteFraisService.svc/ segment to be present in BaseUrl.
        /// </summary>
        public string[] BaseUrls
        {
            get;
            set;
        }

        /// <summary>
        /// Written after "Bearer" in the Authorization header of newly built clients; when null,
        /// that header is sent only if a call passes an override. A later change reaches only
        /// clients built after the cache is cleared or under a new key.
        /// </summary>
        public string? AuthHeader
        {
            get;
            set;
        }

        /// <summary>
        /// Part of the cache key, so a new value makes the next call build a new client while the
        /// old one stays cached.
        /// </summary>
        public string? UserAgentHeader
        {
            get;
            set;
        }

        /// <summary>
        /// Handed to the additional-headers handler of each client built; never null after
        /// construction, because a missing argument becomes an empty dictionary.
        /// </summary>
        public Dictionary<string, string> AdditionalHeaders
        {
            get;
        }

        /// <summary>
        /// baseUrls needs at least one entry, since BaseUrl is read from index 0: an empty array
        /// throws IndexOutOfRangeException, and null throws from Select. An entry ending in ".svc"
        /// gets "/" appended, while one already ending in "/" is kept, so relative paths always
        /// append after a slash.
        /// </summary>
        public BrateraClient(string[] baseUrls, string? authHeader = null, string? userAgentHeader = null, Dictionary<string, string>? additionalHeaders = null)
        {
            // Both handlers are prepared up front so redirect behavior can be chosen per client
            // without building new handlers; both route certificate checks through
            // ValidateServerCertificate.
            this.handlerWithRedirect = new HttpClientHandler()
            {
                AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip,
                AllowAutoRedirect = true,
                ServerCertificateCustomValidationCallback = ValidateServerCertificate,
            };
            this.handlerWithoutRedirect = new HttpClientHandler()
            {
                AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip,
                AllowAutoRedirect = false,
                ServerCertificateCustomValidationCallback = ValidateServerCertificate,
            };

            this.defaultTimeout = TimeSpan.FromSeconds(60);
            this.AllowAutoRedirect = true;
            this.BaseUrls = baseUrls.Select(delegate (string b)
            {
                string trailingSlash;
                if (!b.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    trailingSlash = "/";
                }
                else
                {
                    trailingSlash = string.Empty;
                }

                return b + trailingSlash;
            }).ToArray();
            this.BaseUrl = this.BaseUrls[0];
            this.AuthHeader = authHeader;
            this.UserAgentHeader = userAgentHeader;
            this.AdditionalHeaders = additionalHeaders ?? new Dictionary<string, string>();
        }

        public static string GetWebBaseUrl()
        {
            return "https://app.bratera.com/";
        }

        /// <summary>
        /// DefaultUrl already ends with a slash, so the result is DefaultUrl followed directly by
        /// "Backend.svc/".
        /// </summary>
        public static string[] GetBackendDefaultUrl()
        {
            return new string[1] { string.Format(CultureInfo.InvariantCulture, "{0}Backend.svc/", DefaultUrl) };
        }


        /// <summary>
        /// Get url list for GET requests, as we have a failover mechanism for backup azure source
        /// </summary>
        public static string[] GetApiDefaultUrl(string? customServiceUrl = null)
        {
            // The ProdAzureCdnUrl-based entry comes first, so a client starts there and rotates to
            // the DefaultUrl-based one. With a custom URL both entries are the same string, so
            // rotation lands on the same address; the custom URL must end with a slash because it
            // is concatenated directly.
            string archiveCdnOld = $"{(string.IsNullOrWhiteSpace(customServiceUrl) ? DefaultUrl : customServiceUrl)}NoteFraisService.svc/";
            string archiveCdn = $"{(string.IsNullOrWhiteSpace(customServiceUrl) ? ProdAzureCdnUrl : customServiceUrl)}NoteFraisService.svc/";
            return new string[2]
            {
                archiveCdn,
                archiveCdnOld
            };
        }

        public static string[] GetPartnerApiDefaultUrl()
        {
            return new string[1] { string.Format(CultureInfo.InvariantCulture, "{0}Partner.svc/", DefaultUrl) };
        }

        /// <summary>
        /// Takes the last entry, the one built from DefaultUrl or from the custom URL.
        /// </summary>
        public static string GetApiDefaultUrlForSSO(string? customServiceUrl = null)
        {
            return GetApiDefaultUrl(customServiceUrl).LastOrDefault();
        }


        /// <summary>
        /// userToken and path are concatenated without URL encoding, so callers must pass values
        /// already valid inside a query string.
        /// </summary>
        public static string GetWebRedirectionLink(string userToken, string path)
        {
            return GetApiDefaultUrl().Last() + "redirect/web/?userToken=" + userToken + "&isForMobile=true&path=" + path;
        }
        public static string GetWebDefaultUrl()
        {
            return "https://www.bratera.com/";
        }

        /// <summary>
        /// Appends the current language code, or "fr" when no ViewModel exists.
        /// </summary>
        public static string GetWebDefaultStaticPageUrl()
        {
            return "https://www.bratera.com/" + GetCurrentLanguage();
        }

        public static string GetWebDefaultPortalUrl()
        {
            return "https://www.bratera.com/Portal/#/Dashboard";
        }

        /// <summary>
        /// Moves BaseUrl to the next entry and wraps around. With two entries, index 0 goes to 1
        /// and 1 goes back to 0; with one entry BaseUrl stays the same. A BaseUrl not in the array
        /// gives IndexOf -1, which moves it to entry 0.
        /// </summary>
        private void SwapServiceBaseUrl()
        {
            // Ensure the index is within bounds using modulo operator
            int nextIndex = (Array.IndexOf(this.BaseUrls, this.BaseUrl) + 1) % BaseUrls.Length;
            this.BaseUrl = this.BaseUrls[nextIndex];
        }

        /// <summary>
        /// Acts only for exceptions flagged CanRetry and not IsServiceError, and ignores null. It
        /// drops every cached client under the shared lock so the next call builds fresh ones, then
        /// rotates BaseUrl outside the lock.
        /// </summary>
        public void HandleNetworkExceptionsIfNeeded(BrateraClientException exception)
        {
            if (exception != null && exception.CanRetry && !exception.IsServiceError)
            {
                lock (objectToLock)
                {
                    this.clients.Clear();
                }
                this.SwapServiceBaseUrl();
            }
        }

        private static string GetCurrentLanguage()
        {
            if (ViewModel.Current == null)
            {
                return "fr";
            }
            return ViewModel.Current.Localization.Language;
        }

        /// <summary>
        /// Uses both API default addresses and no auth header, so the client starts on the
        /// ProdAzureCdnUrl entry.
        /// </summary>
        public static BrateraClient GetWithDefaultUrl(string userAgentHeader)
        {
            return new BrateraClient(GetApiDefaultUrl(), null, userAgentHeader);
        }

        /// <summary>
        /// These factories rewrite only BaseUrl, so the new client has a single address and cannot
        /// rotate. They copy no auth header, user agent or additional headers, and Replace leaves
        /// the URL unchanged when the segment is absent.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static BrateraClient GetBackendFromServiceUrl(InternalBrateraBaseClient client)
        {
            return new BrateraClient(new string[1] { client.BaseUrl.Replace("/NoteFraisService.svc/", "/Backend.svc/") });
        }

        /// <summary>
        /// Besides swapping in /Api.svc/, maps three staging host names to their counterparts. Each
        /// flag is computed on the original BaseUrl before any rewrite, and Replace is
        /// case-sensitive, so differently cased hosts pass unchanged.
        /// </summary>
        public static BrateraClient GetAPIFromServiceUrl(InternalBrateraBaseClient client)
        {
            bool isProdStaging = client.BaseUrl.Contains("bratera-prod-appservice-staging");
            bool isStagingStaging = client.BaseUrl.Contains("bratera-appservice-staging-staging");
            bool isDevStaging = client.BaseUrl.Contains("bratera-appservice-dev-staging");
            string apiUrl = client.BaseUrl.Replace("/NoteFraisService.svc/", "/Api.svc/");
            if (isProdStaging)
            {
                apiUrl = apiUrl.Replace("bratera-prod-appservice-staging", "bratera-prod-appservice-publicApi-staging");
            }

            if (isStagingStaging)
            {
                apiUrl = apiUrl.Replace("bratera-appservice-staging-staging", "bratera-appservice-staging-FastSnap-staging");
            }

            if (isDevStaging)
            {
                apiUrl = apiUrl.Replace("bratera-appservice-dev-staging", "bratera-appservice-dev-FastSnap-staging");
            }

            return new BrateraClient(new string[1] { apiUrl });
        }

        public static BrateraClient GetPartnerFromServiceUrl(InternalBrateraBaseClient client)
        {
            return new BrateraClient(new string[1] { client.BaseUrl.Replace("/NoteFraisService.svc/", "/Partner.svc/") });
        }

        public static BrateraClient GetOrangeFromServiceUrl(InternalBrateraBaseClient client)
        {
            return new BrateraClient(new string[1] { client.BaseUrl.Replace("/NoteFraisService.svc/", "/Orange.svc/") });
        }

        public static BrateraClient GetAppDirectFromServiceUrl(InternalBrateraBaseClient client)
        {
            return new BrateraClient(new string[1] { client.BaseUrl.Replace("/NoteFraisService.svc/", "/AppDirect.svc/") });
        }

        public static BrateraClient GetBankingResellerFromServiceUrl(InternalBrateraBaseClient client)
        {
            return new BrateraClient(new string[1] { client.BaseUrl.Replace("/NoteFraisService.svc/", "/BankingReseller.svc/") });
        }

        public static BrateraClient GetMobileApiFromServiceUrl(InternalBrateraBaseClient client)
        {
            // Substitutes a plain "/mobile/" segment rather than another .svc path.
            return new BrateraClient(new string[1] { client.BaseUrl.Replace("/NoteFraisService.svc/", "/mobile/") });
        }

        public async Task<string> GetServiceEnvironment()
        {
            return await GetServiceResponseHeader("X-Env");
        }

        /// <summary>
        /// Sends a plain GET to the countries path only to read a response header. It skips the
        /// retry loop, status checks, exception wrapping and the Last* properties, so network
        /// errors surface as raw HttpClient exceptions and an error response still yields its
        /// header. Only the first value is returned, or null when the header is missing.
        /// </summary>
        public async Task<string> GetServiceResponseHeader(string header)
        {
            HttpClient client = GetHttpClientByTimeout(defaultTimeout);
            string fullUrl = BaseUrl + AddDateTimeOffsetWithMobileInstallIdIfNeed("countries/?language=fr");

            using HttpResponseMessage responseMessage = await client.GetAsync(fullUrl);
            string? headerToReturn = null;
            if (responseMessage.Headers.TryGetValues(header, out var values))
            {
                headerToReturn = values.First();
            }
            return headerToReturn;
        }

        /// <summary>
        /// Fixes the HTTP method and delegates to the shared implementation; the deserializer
        /// receives the raw response body bytes.
        /// </summary>
        public virtual async Task<T> CallGET<T>(
            string relativeUrl,
            Func<byte[], T> deserializer,
            TimeSpan? overrideTimeout = null,
            string? overrideAuthHeader = null,
            Dictionary<string, string>? headers = null,
            CancellationToken cancellationToken = default(CancellationToken)
        )
        {
            return await CallGetOrDelete(relativeUrl, deserializer, "GET", overrideTimeout, overrideAuthHeader, headers, cancellationToken);
        }


        public virtual async Task<T> CallDELETE<T>(
            string relativeUrl,
            Func<byte[], T> deserializer,
            TimeSpan? overrideTimeout = null,
            string? overrideAuthHeader = null,
            Dictionary<string, string>? headers = null,
            CancellationToken cancellationToken = default(CancellationToken)
        )
        {
            return await CallGetOrDelete(relativeUrl, deserializer, "DELETE", overrideTimeout, overrideAuthHeader, headers, cancellationToken);
        }

        /// <summary>
        /// The client and URL are resolved once per call; fullUrl is not recomputed after a
        /// rotation, so 404 retries reuse the same address. Each attempt builds a new
        /// HttpRequestMessage, because one message cannot be sent twice. Any exception while
        /// building or sending, cancellation included, is wrapped in BrateraClientException after
        /// HandleNetworkExceptionsIfNeeded has possibly rotated BaseUrl.
        /// </summary>
        private async Task<T> CallGetOrDelete<T>(
            string relativeUrl,
            Func<byte[], T> deserializer,
            string httpMethod,
            TimeSpan? overrideTimeout = null,
            string? overrideAuthHeader = null,
            Dictionary<string, string>? headers = null,
            CancellationToken cancellationToken = default(CancellationToken)
        )
        {
            HttpClient client = GetHttpClientByTimeout(overrideTimeout ?? defaultTimeout, overrideAuthHeader);
            string fullUrl = BaseUrl + AddDateTimeOffsetWithMobileInstallIdIfNeed(relativeUrl);

            HttpResponseMessage responseMessage;
            try
            {
                int iteration = 0;
                do
                {
                    var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(fullUrl)
                    };
                    this.LastRequestMessage = request;

                    if (httpMethod.Equals("DELETE", StringComparison.OrdinalIgnoreCase))
                        request.Method = HttpMethod.Delete;

                    // Local clock time in the sortable "s" pattern with invariant culture and no
                    // UTC offset.
                    request.Headers.Add("X-LocalTime", DateTime.Now.ToString("s", CultureInfo.InvariantCulture));

                    if (headers != null && headers.Any())
                    {
                        // Headers.Add throws for malformed values or for content-only names such
                        // as Content-Type; that exception is caught below and wrapped like a
                        // network failure.
                        foreach (KeyValuePair<string, string> header in headers)
                            request.Headers.Add(header.Key, header.Value);
                    }

                    responseMessage = await client.SendAsync(request, cancellationToken);
                    this.LastResponseMessage = responseMessage;
                }
                while (await ShouldRetryOnNotFound(responseMessage, ++iteration));
            }
            catch (Exception ex)
            {
                var exception = new BrateraClientException(fullUrl, null, ex);
                HandleNetworkExceptionsIfNeeded(exception);
                throw exception;
            }
            // The response is disposed after processing, and ProcessHttpResponse has already read
            // the body by then. Only JsonReaderException is wrapped here, without URL rotation;
            // error-status exceptions and other deserializer exceptions pass through unchanged.
            using (responseMessage)
            {
                try
                {
                    return ProcessHttpResponse(fullUrl, deserializer, responseMessage);
                }
                catch (Newtonsoft.Json.JsonReaderException jsonException)
                {
                    throw new BrateraClientException(fullUrl, null, jsonException);
                }
            }
        }


        public virtual async Task<T> CallPUT<T, I>(
            string relativeUrl,
            I postObject,
            Func<byte[], T> deserializer,
            TimeSpan? overrideTimeout = null,
            string? overrideAuthHeader = null,
            Dictionary<string, string>? headers = null,
            CancellationToken cancellationToken = default(CancellationToken)
        ) where I : class
        {
            return await CallPostOrPut(relativeUrl, postObject, deserializer, "PUT", overrideTimeout, overrideAuthHeader, headers, cancellationToken);
        }

        public virtual async Task<T> CallPOST<T, I>(
            string relativeUrl,
            I postObject,
            Func<byte[], T> deserializer,
            TimeSpan? overrideTimeout = null,
            string? overrideAuthHeader = null,
            Dictionary<string, string>? headers = null,
            CancellationToken cancellationToken = default(CancellationToken)
        ) where I : class
        {
            return await CallPostOrPut(relativeUrl, postObject, deserializer, "POST", overrideTimeout, overrideAuthHeader, headers, cancellationToken);
        }

        /// <summary>
        /// The content is built once and reused for every 404 retry. A Stream is rewound and
        /// wrapped in StreamContent, an HttpContent is used as given, and anything else is
        /// serialized to UTF-8 JSON, an empty body when serialization yields null. Rewinding needs
        /// a seekable stream; setting Position otherwise throws before the try block, so that
        /// exception is not wrapped.
        /// </summary>
        private async Task<T> CallPostOrPut<T, I>(
            string relativeUrl,
            I postObject,
            Func<byte[], T> deserializer,
            string httpMethod,
            TimeSpan? overrideTimeout = null,
            string? overrideAuthHeader = null,
            Dictionary<string, string>? headers = null,
            CancellationToken cancellationToken = default(CancellationToken)
        ) where I : class
        {
            HttpClient client = GetHttpClientByTimeout(overrideTimeout ?? defaultTimeout, overrideAuthHeader);
            string fullUrl = BaseUrl + AddDateTimeOffsetWithMobileInstallIdIfNeed(relativeUrl);

            HttpContent httpContentToPost;
            if (postObject is Stream stream)
            {
                // In case I is a Stream we need to set position = 0 in case we call this method before for call retry purposes
                stream.Position = 0;
                httpContentToPost = new StreamContent(stream);
            }
            else if (postObject is HttpContent)
            {
                httpContentToPost = postObject as HttpContent;
            }
            else
            {
                string stringToSend = SerializationHelpers.ToSerializedString(postObject, SerializationType.Json, false) ?? string.Empty;
                httpContentToPost = new StringContent(stringToSend, Encoding.UTF8, "application/json");
            }

            // Unlike GET and DELETE, these headers go on the content, so request-only names such
            // as Authorization throw here, outside the try block. A caller-supplied HttpContent is
            // modified in place.
            httpContentToPost.Headers.Add("X-LocalTime", DateTime.Now.ToString("s", CultureInfo.InvariantCulture));

            if (headers != null && headers.Any())
            {
                foreach (KeyValuePair<string, string> header in headers)
                    httpContentToPost.Headers.Add(header.Key, header.Value);
            }

            HttpResponseMessage responseMessage;
            try
            {
                int iteration = 0;
                do
                {

                    // Compared case-insensitively with "post"; any other value, not only "PUT",
                    // goes to PutAsync.
                    if (httpMethod.Equals("post", StringComparison.OrdinalIgnoreCase))
                        responseMessage = await client.PostAsync(fullUrl, httpContentToPost, cancellationToken);
                    else
                        responseMessage = await client.PutAsync(fullUrl, httpContentToPost, cancellationToken);
                }
                while (await ShouldRetryOnNotFound(responseMessage, ++iteration));
            }
            catch (Exception ex)
            {
                var exception = new BrateraClientException(fullUrl, null, ex);
                HandleNetworkExceptionsIfNeeded(exception);
                throw exception;
            }
            using (responseMessage)
            {
                try
                {
                    return ProcessHttpResponse(fullUrl, deserializer, responseMessage);
                }
                catch (Newtonsoft.Json.JsonReaderException jsonException)
                {
                    // Unlike the GET/DELETE path, a JSON parse failure here also goes through
                    // HandleNetworkExceptionsIfNeeded, which rotates BaseUrl only if the exception
                    // reports CanRetry and not IsServiceError.
                    var exception = new BrateraClientException(fullUrl, null, jsonException);
                    HandleNetworkExceptionsIfNeeded(exception);
                    throw exception;
                }
            }
        }

        /// <summary>
        /// iteration is the number of sends made so far. A 404 after send 1 waits 500 ms and one
        /// after send 2 waits 1000 ms; a 404 on send 3 goes to the caller at once. A null response
        /// never retries, and the delay ignores the caller's cancellation token.
        /// </summary>
        private async static Task<bool> ShouldRetryOnNotFound(HttpResponseMessage responseMessage, int iteration)
        {
            // If the datacenter responds with a 404, let the round-robin do its job
            bool shouldRetryDueToServer404 = iteration < MaxRetryCount && responseMessage?.StatusCode == HttpStatusCode.NotFound;
            if (shouldRetryDueToServer404)
            {
                // Wait somehow to let azure propagation do its job between datacenters
                // https://resilience.microsoft.com/#pattern-retry
                // https://www.codeproject.com/Articles/1155920/Retry-Pattern-Csharp-Implementation
                await Task.Delay(500 * iteration);
            }
            return shouldRetryDueToServer404;
        }

        /// <summary>
        /// Blocks on reading the whole body, then throws BrateraClientException with the status and
        /// raw bytes unless the status is a success, 302 Found, or one of the listed endpoint and
        /// status pairs. Matched error bodies go to the deserializer like success bodies. Example:
        /// 401 on /NoteFraisService.svc/login/ is deserialized, while 401 on any other path throws.
        /// </summary>
        private static T ProcessHttpResponse<T>(
            string fullUrl,
            Func<byte[], T> deserializer,
            HttpResponseMessage response
        )
        {
            byte[] data = response.Content.ReadAsByteArrayAsync().Result;

            if (!response.IsSuccessStatusCode
                    && !BrateraClient.IsServiceBadRequest(response)
                    && !BrateraClient.IsOrangeUnprocessableEntity(response)
                    && !BrateraClient.IsOrangeBadRequest(response)
                    && !BrateraClient.IsBudgetInsightBadRequest(response)
                    && !BrateraClient.IsFromApiRequest(response)
                    && response.StatusCode != HttpStatusCode.Found // has not been handled correctly
                    && !BrateraClient.IsFromBankingResellerApiRequest(response)
                )
            {
                var exception = new BrateraClientException(fullUrl, response.StatusCode)
                {
                    RawResponse = data
                };

                throw exception;
            }

            return deserializer(data);
        }

        /// <summary>
        /// Matches 401 only, on three exact, case-sensitive paths that assume the service sits at
        /// the host root. The trailing slash matters: relative URL "login/" becomes
        /// "login/?dateTimeOffset=...", whose AbsolutePath matches, while "login" would not.
        /// </summary>
        private static bool IsServiceBadRequest(System.Net.Http.HttpResponseMessage response)
        {
            return response.StatusCode == HttpStatusCode.Unauthorized
                    && (
                        response.RequestMessage.RequestUri.AbsolutePath == "/NoteFraisService.svc/login/"
                        || response.RequestMessage.RequestUri.AbsolutePath == "/NoteFraisService.svc/Monitor/appsettings/"
                        || response.RequestMessage.RequestUri.AbsolutePath == "/NoteFraisService.svc/refreshUserToken/"
                       );
        }

        /// <summary>
        /// Exact path match only; 422 from any other path still throws in ProcessHttpResponse.
        /// </summary>
        private static bool IsOrangeUnprocessableEntity(System.Net.Http.HttpResponseMessage response)
        {
            // 4xx errors are correctly catch here
            return response.StatusCode == (HttpStatusCode)422
                // username or activationCode are incorrects
                && response.RequestMessage.RequestUri.AbsolutePath == "/Orange.svc/mba/userService/v2/userService/update";
        }

        /// <summary>
        /// Exact path match only; 400 from other Orange.svc paths still throws.
        /// </summary>
        private static bool IsOrangeBadRequest(System.Net.Http.HttpResponseMessage response)
        {
            // 4xx errors are correctly catch here
            return response.StatusCode == HttpStatusCode.BadRequest
                // expenses are not processable
                && response.RequestMessage.RequestUri.AbsolutePath == "/Orange.svc/mba/productordering/v2/productOrder";
        }

        /// <summary>
        /// The accepted statuses come from Constants.FromApiHttpStatusCodeList. The path test is a
        /// substring match anywhere in AbsolutePath.
        /// </summary>
        private static bool IsFromApiRequest(HttpResponseMessage response)
        {
            // 4xx errors must be handled directly in the responses from the Api
            return Constants.FromApiHttpStatusCodeList.Contains(response.StatusCode) && response.RequestMessage.RequestUri.AbsolutePath.Contains("/Api.svc/");
        }

        /// <summary>
        /// Same status list as IsFromApiRequest, applied to any path containing
        /// "/BankingReseller.svc/".
        /// </summary>
        private static bool IsFromBankingResellerApiRequest(HttpResponseMessage response)
        {
            return Constants.FromApiHttpStatusCodeList.Contains(response.StatusCode) && response.RequestMessage.RequestUri.AbsolutePath.Contains("/BankingReseller.svc/");
        }

        /// <summary>
        /// Matches 400 from any host containing the domain fragment, in any case. The
        /// null-conditional chain makes a missing request or URI compare as null, which yields
        /// false.
        /// </summary>
        private static bool IsBudgetInsightBadRequest(System.Net.Http.HttpResponseMessage response)
        {
            // 4xx errors are correctly catch here
            return response?.StatusCode == HttpStatusCode.BadRequest
                && response?.RequestMessage?.RequestUri?.Host?.IndexOf(".biapi.pro", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Builds the relative URL that is actually sent; it is public so other code can produce
        /// identical URLs. Example: "/expenses?id=3" at UTC+2 becomes
        /// "expenses?id=3&amp;dateTimeOffset=120", then gets "&amp;MobileAppId=" plus the id when
        /// one exists. Offsets west of UTC are negative, such as -300 at UTC-5.
        /// </summary>
        public static string AddDateTimeOffsetWithMobileInstallIdIfNeed(string relativeUrl)
        {
            // Trim '/' from relativeUrl since the AbsolutePath of the received URL in GetHttpClient won't have one.
            relativeUrl = relativeUrl.TrimStart('/');

            var ts = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
            var currentTimeZoneOffset = (int)ts.TotalMinutes;
            relativeUrl = AddElementToRelativeUrl(relativeUrl, "dateTimeOffset", currentTimeZoneOffset.ToString());

            string? mobileInstallId = NoteDeFraisPortable.Mobile.Utils.Logger.GetMobileInstallId();

            if (!string.IsNullOrEmpty(mobileInstallId))
                relativeUrl = AddElementToRelativeUrl(relativeUrl, "MobileAppId", mobileInstallId);

            return relativeUrl;
        }

        /// <summary>
        /// Adds nothing when the parameter name appears anywhere in the URL, in any case, even
        /// inside the path, so a caller's own "DateTimeOffset=0" is kept. Otherwise it appends with
        /// "?" when the URL has no query yet and with "&amp;" after one.
        /// </summary>
        private static string AddElementToRelativeUrl(string relativeUrl, string elementParamName, string elementParamValue)
        {
            if (relativeUrl.IndexOf(elementParamName, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return relativeUrl;
            }

            var element = elementParamName + "=" + elementParamValue;
            if (!relativeUrl.Contains("?"))
            {
                return relativeUrl + "?" + element;
            }

            return relativeUrl + "&" + element;
        }

        /// <summary>
        /// Applies from the next client built, because the user agent is part of the cache key;
        /// clients cached under the old value stay in the dictionary.
        /// </summary>
        public void SetUserAgent(string userAgent)
        {
            UserAgentHeader = userAgent;
        }
    }
}
