/*
 * Serializable exception whose message names the HTTP method and path of a request that carried
 * both a userToken and a partnerUserToken.
 */
using System;
using System.Net.Http;

namespace Bratera.Service.Common.Exceptions.Auth
{
    [Serializable]
    public class AmbiguousAuthenticationAttemptException : Exception
    {
        public AmbiguousAuthenticationAttemptException(HttpMethod method, string requestPath)
            : base($"A {method} request to {requestPath} has been made with both a userToken and partnerUserToken")
        {
        }
    }
}
