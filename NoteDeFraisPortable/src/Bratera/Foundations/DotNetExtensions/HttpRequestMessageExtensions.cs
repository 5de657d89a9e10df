using System;
using System.Linq;
using System.Net.Http;

namespace Bratera.Foundations.DotNetExtensions
{
    /// <summary>
    /// Reads and removes query string parameters of request URLs.
    /// </summary>
    public static class HttpRequestMessageExtensions
    {
        /// <summary>
        /// Returns the unescaped value of the first parameter with that name (compared without
        /// regard to case), or null when the query string does not hold it.
        /// </summary>
        public static string GetQueryParameter(this Uri uri, string name)
        {
            if (uri == null || !uri.IsAbsoluteUri)
                return null;

            foreach (string pair in uri.Query.TrimStart('?').Split('&'))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                if (string.Equals(Uri.UnescapeDataString(parts[0]), name, StringComparison.OrdinalIgnoreCase))
                    return parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty;
            }

            return null;
        }

        /// <summary>
        /// Takes the parameter out of the request URL, leaving the other parameters as they were,
        /// and returns its value (null when it was not there).
        /// </summary>
        public static string RemoveQueryParameter(HttpRequestMessage request, string name)
        {
            Uri uri = request.RequestUri;
            string value = uri.GetQueryParameter(name);
            if (value == null)
                return null;

            string[] kept = uri.Query.TrimStart('?').Split('&')
                .Where(pair => pair.Length > 0 && !string.Equals(Uri.UnescapeDataString(pair.Split(new[] { '=' }, 2)[0]), name, StringComparison.OrdinalIgnoreCase))
                .ToArray();

            var builder = new UriBuilder(uri) { Query = string.Join("&", kept) };
            request.RequestUri = builder.Uri;
            return value;
        }
    }
}
