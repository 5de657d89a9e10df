/*
 * Classifies HTTP status codes by their hundreds digit using integer division, so 503 / 100 = 5
 * counts as a server error and 204 / 100 = 2 as a success.
 */
using System.Net;

namespace Bratera.Foundations.DotNetExtensions.Http
{
    public static class HttpStatusCodeExtension
    {
        public static bool IsServerError(this HttpStatusCode statusCode)
        {
            return ((int)statusCode) / 100 == 5;
        }
        public static bool IsSuccessful(this HttpStatusCode statusCode)
        {
            return ((int)statusCode) / 100 == 2;
        }
    }
}
