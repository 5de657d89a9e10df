/*
 * Gives blocking versions of the HttpClient send, get, post and delete calls and of the response
 * content readers, each one waiting on the task's Result. A caller typically sends a request and
 * then passes the returned response to one of the Read methods. Faults from the underlying task
 * come out wrapped in an AggregateException, as Task.Result does. The wrapper does not dispose the
 * client or the responses, so the caller keeps ownership of both.
 */
using System.Net.Http;
using System.Threading;

namespace NoteDeFraisPortable.WebService.HttpHelpers
{
    public class SyncHttpClientWrapper
    {
        public SyncHttpClientWrapper(HttpClient client)
        {
            HttpClient = client;
        }

        public HttpClient HttpClient { get;  }

        /// <summary>
        /// A non-success status code comes back as a normal response and is not thrown, so callers
        /// must check the status themselves.
        /// </summary>
        public HttpResponseMessage Send(HttpRequestMessage request) => HttpClient.SendAsync(request).Result;
        public HttpResponseMessage Send(HttpRequestMessage request, CancellationToken cancellationToken) => HttpClient.SendAsync(request, cancellationToken).Result;
        public HttpResponseMessage Get(string requestUri) => HttpClient.GetAsync(requestUri).Result;
        public HttpResponseMessage Get(string requestUri, CancellationToken cancellationToken) => HttpClient.GetAsync(requestUri, cancellationToken).Result;
        public HttpResponseMessage Post(string requestUri, HttpContent content) => HttpClient.PostAsync(requestUri, content).Result;
        public HttpResponseMessage Post(string requestUri, HttpContent content, CancellationToken cancellationToken) => HttpClient.PostAsync(requestUri, content, cancellationToken).Result;
        public HttpResponseMessage Delete(string requestUri) => HttpClient.DeleteAsync(requestUri).Result;
        public HttpResponseMessage Delete(string requestUri, CancellationToken cancellationToken) => HttpClient.DeleteAsync(requestUri, cancellationToken).Result;

        /// <summary>
        /// The response must not be null, and the whole body is read into memory before the string
        /// is returned.
        /// </summary>
        public string ReadContentAsString(HttpResponseMessage response) => response.Content.ReadAsStringAsync().Result;
        public System.IO.Stream ReadContentAsStream(HttpResponseMessage response) => response.Content.ReadAsStreamAsync().Result;
        public byte[] ReadContentAsByteArray(HttpResponseMessage response) => response.Content.ReadAsByteArrayAsync().Result;
    }
}
