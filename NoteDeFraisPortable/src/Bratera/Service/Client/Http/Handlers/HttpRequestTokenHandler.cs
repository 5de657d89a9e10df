/*
 * A delegating HTTP handler that moves a token from the query string into headers before each
 * request is forwarded down the pipeline. A "userToken" or "partnerUserToken" parameter is removed
 * from the URL and becomes an "Authorization: Bearer" header plus an "X-Client-Type" header of
 * "user" or "partner". If both parameters are present the request is rejected with an exception.
 * If a token parameter sits next to an existing Authorization header, only a trace is logged and
 * the request is left unchanged, with the token still in the query string.
 */
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Bratera.Service.Common.Exceptions.Auth;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using HttpRequestMessageExtensions = Bratera.Foundations.DotNetExtensions.HttpRequestMessageExtensions;

namespace Bratera.Service.Client.Http.Handlers
{
  public class HttpRequestTokenHandler : DelegatingHandler
  {
    public void MorphRequest(HttpRequestMessage request)
    {
      string mobileApiClientUserToken = null;
      string clientType = null;
      var userToken = request.RequestUri.GetQueryParameter("userToken");
      var partnerUserToken = request.RequestUri.GetQueryParameter("partnerUserToken");

      var hasUserTokenQueryParameter = !string.IsNullOrEmpty(userToken);
      var hasPartnerUserTokenQueryParameter = !string.IsNullOrEmpty(partnerUserToken);

      // Both token kinds at once cannot map to a single client type, so this throws before any
      // header is written.
      if (hasUserTokenQueryParameter && hasPartnerUserTokenQueryParameter) {
        throw new AmbiguousAuthenticationAttemptException(request.Method, request.RequestUri.LocalPath);
      } else if ((hasUserTokenQueryParameter || hasPartnerUserTokenQueryParameter) && request.Headers.Authorization != null) {
        Common.Platform.CurrentPlatform?.ServiceLogger.TrackTrace($"Detected a request to path {request.RequestUri.LocalPath} with both Authorization headers & tokens in query string.");
        return;
      }

      // At most one of these two branches can run, because the case with both parameters has
      // already thrown. The value returned by RemoveQueryParameter is used as the token.
      if (hasUserTokenQueryParameter)
      {
        mobileApiClientUserToken = HttpRequestMessageExtensions.RemoveQueryParameter(request, "userToken");
        clientType = "user";
        InsertTokenInRequestHeaders(request, mobileApiClientUserToken, clientType);
      }

      if (hasPartnerUserTokenQueryParameter)
      {
        mobileApiClientUserToken = HttpRequestMessageExtensions.RemoveQueryParameter(request, "partnerUserToken");
        clientType = "partner";
        InsertTokenInRequestHeaders(request, mobileApiClientUserToken, clientType);
      }
    }

    /// <summary>
    /// MorphRequest must run before base.SendAsync so the inner handler sees the rewritten URL and
    /// the new headers.
    /// </summary>
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
      MorphRequest(request);
      return base.SendAsync(request, cancellationToken);
    }

    /// <summary>
    /// This method inserts the bearer token and the ClientType in the HttpRequestMessage, provided what's parsed from URL.
    /// </summary>
    /// <param name="request">Initial request to be morphed</param>
    /// <param name="token">token used to authenticate user</param>
    /// <param name="clientTypeHeader">type of client sending the request</param>
    /// <returns>The same HttpRequestMessage with the new headers</returns>
    private HttpRequestMessage InsertTokenInRequestHeaders(HttpRequestMessage request, string token, string clientTypeHeader)
    {
      // Authorization is known to be null at this point. Headers.Add validates the value format
      // and can throw on a malformed token.
      request.Headers.Add("Authorization", $"Bearer {token}");
      request.Headers.Add("X-Client-Type", clientTypeHeader);
      return request;
    }
  }
}
