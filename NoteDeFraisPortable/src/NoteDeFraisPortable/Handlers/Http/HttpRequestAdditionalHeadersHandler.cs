/*
 * Adds a fixed set of headers to every outgoing request, then passes the request down the handler
 * chain. The dictionary given at construction is reused on each SendAsync call. A null dictionary
 * adds nothing.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace NoteDeFraisPortable.Handlers.Http
{
    public class HttpRequestAdditionalHeadersHandler : DelegatingHandler
    {
        private readonly Dictionary<string, string> _additionalHeaders;

        public HttpRequestAdditionalHeadersHandler(Dictionary<string, string> additionalHeaders)
        {
            _additionalHeaders = additionalHeaders;
        }

        public void AddAdditionalHeaders(HttpRequestMessage request)
        {
            if (_additionalHeaders != null)
            {
                foreach (KeyValuePair<string, string> header in _additionalHeaders)
                {
                    // HttpHeaders.Add validates the name and value, and throws for content-only
                    // header names such as Content-Type.
                    request.Headers.Add(header.Key, header.Value);
                }
            }
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            AddAdditionalHeaders(request);
            return base.SendAsync(request, cancellationToken);
        }
    }
}
