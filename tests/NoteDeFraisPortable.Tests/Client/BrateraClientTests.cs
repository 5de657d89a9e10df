/*
 * Tests that run the real BrateraClient over HTTP against a LocalServer on a free loopback port.
 * Each test gives the server an answer function that picks the status and body for every request.
 * The client is built from GetApiDefaultUrl(BaseAddress), and after the call the test inspects the
 * recorded Received entries: method, raw URL, headers and body. Endpoint replies are MessagePack
 * bodies made by Reply.Of. The server's Serve loop runs on a background task until Dispose stops
 * the listener, and each request is recorded before its reply is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Bratera.Service.Common.Exceptions.Auth;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Xunit;

namespace NoteDeFraisPortable.Tests.Client
{
    /// <summary>
    /// The real BrateraClient against a listener on 127.0.0.1 started by each test. The client is pointed
    /// at it the way the code points it at another server: BrateraClient.GetApiDefaultUrl(customServiceUrl).
    /// </summary>
    public class BrateraClientTests
    {
        /// <summary>
        /// Built once from fixed platform, versions and device id, and passed to every client, so
        /// each test can compare the User-Agent header the server received with this one string.
        /// </summary>
        private static readonly string UserAgent = BrateraClient.BuildUserAgent("Android", "1.2", "14", Guid.Parse("0b5d1f0e-52f4-4f08-9a3c-7f1f6d3b9a10"));

        [Fact]
        public async Task Job_EndpointGetSendsTheBuiltRequestAndReadsTheAnswer()
        {
            // Every request gets a successful count of 5, whatever the request.
            using var server = new LocalServer(_ => Reply.Of(new CountResponse(5, ResultCodeEnum.Success)));
            // The extra header is expected on each request with its value unchanged, and is
            // checked below as X-Correlation.
            var client = server.Client(new Dictionary<string, string> { { "X-Correlation", "c1" } });

            CountResponse answer = await client.AccessDelegatesCount("tok");

            Assert.True(answer.IsSuccess);
            Assert.Equal(5, answer.Count);
            // Assert.Single also proves the call made exactly one request, with no retry.
            var request = Assert.Single(server.Requests);
            Assert.Equal("GET", request.Method);
            // The token leaves the query string for the Authorization header; the time zone offset is added.
            Assert.StartsWith("/NoteFraisService.svc/accessDelegatesCount/?userRights=&dateTimeOffset=", request.Url);
            Assert.DoesNotContain("userToken", request.Url);
            Assert.Equal("Bearer tok", request.Headers["Authorization"]);
            Assert.Equal("user", request.Headers["X-Client-Type"]);
            Assert.Equal(UserAgent, request.Headers["User-Agent"]);
            Assert.Equal("c1", request.Headers["X-Correlation"]);
            // The value of X-LocalTime depends on the clock, so only its presence is checked.
            Assert.NotNull(request.Headers["X-LocalTime"]);
        }

        [Fact]
        public async Task Job_LoginPostsJsonAndReadsTheLoginResult()
        {
            using var server = new LocalServer(_ => Reply.Of(new LoginResult { ResultCode = ResultCodeEnum.Success, UserToken = "session-1", Mail = "ann@example.org" }));
            var client = server.Client();

            LoginResult answer = await client.Login(new LoginRequest("ann@example.org", "secret", "1.2", "fr", isFromMobile: true));

            Assert.Equal(ResultCodeEnum.Success, answer.ResultCode);
            Assert.Equal("session-1", answer.UserToken);
            var request = Assert.Single(server.Requests);
            Assert.Equal("POST", request.Method);
            // The test flags travel in the query string and the credentials in a JSON body, while
            // the reply comes back as MessagePack.
            Assert.StartsWith("/NoteFraisService.svc/login/?overrideCompanyIsTest=False&isTest=False&dateTimeOffset=", request.Url);
            Assert.StartsWith("application/json", request.Headers["Content-Type"]);
            Assert.Contains("\"Login\":\"ann@example.org\"", request.Body);
            Assert.Contains("\"IsFromMobile\":true", request.Body);
        }

        [Fact]
        public async Task NotFoundIsAskedAgainUpToThreeTimes()
        {
            // One status per request, in order. The first call gets 404, 404 and then 200, so it
            // succeeds on its third request. The second call gets three 404s and gives up, which
            // brings the count to 6. A seventh request would empty the queue, and Dequeue would
            // then throw and end Serve.
            var statuses = new Queue<int>(new[] { 404, 404, 200, 404, 404, 404 });
            using var server = new LocalServer(_ => Reply.Of(new CountResponse(1, ResultCodeEnum.Success), statuses.Dequeue()));
            var client = server.Client();

            Assert.Equal(1, (await client.CallGET<CountResponse>("countries/")).Count);
            Assert.Equal(3, server.Requests.Count);

            var error = await Assert.ThrowsAsync<BrateraClientException>(() => client.CallGET<CountResponse>("countries/"));
            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
            // The second call makes three requests in total and then throws with the last status
            // it got.
            Assert.Equal(6, server.Requests.Count);
        }

        [Fact]
        public async Task ErrorAnswerThrowsBrateraClientExceptionAndTheSafeCallReturnsAnErrorResponse()
        {
            // A 500 with a raw text body. The exception is expected to carry these bytes unchanged
            // in RawResponse and the requested address in FullUrl.
            using var server = new LocalServer(_ => new Reply(500, Encoding.UTF8.GetBytes("boom")));
            var client = server.Client();

            var error = await Assert.ThrowsAsync<BrateraClientException>(() => client.CallGET<CountResponse>("countries/"));
            Assert.Equal(HttpStatusCode.InternalServerError, error.StatusCode);
            Assert.True(error.IsServiceError);
            Assert.Equal("boom", Encoding.UTF8.GetString(error.RawResponse));
            // StartsWith rather than Equal, because the client appends query parameters such as
            // dateTimeOffset to the path.
            Assert.StartsWith(server.ServiceUrl + "countries/", error.FullUrl);

            // Without a running ViewModel the safe wrapper answers a network error carrying the cause.
            CountResponse safe = await client.AccessDelegatesCount("tok");
            // Details is expected to name the status, so the cause can be read without the
            // exception.
            Assert.Equal(ResultCodeEnum.NetworkError, safe.ResultCode);
            Assert.Contains("InternalServerError", safe.Details);
        }

        /// <summary>
        /// Each row gives whether the client is switched to the public API, the path, the status,
        /// and whether the caller gets the decoded body instead of an exception. On the service
        /// client a 401 reaches the caller only for login/, and a 400 on countries/ throws; on the
        /// public API a 400 reaches the caller.
        /// </summary>
        [Theory]
        [InlineData(false, "login/", 401, true)]
        [InlineData(false, "countries/", 401, false)]
        [InlineData(true, "api/rules/", 400, true)]
        [InlineData(false, "countries/", 400, false)]
        public async Task ErrorStatusIsHandedToTheCallerOnlyWhereTheServiceAnswersABody(bool publicApi, string path, int status, bool readByCaller)
        {
            // The body is a NotAllowed count, so getting ResultCodeEnum.NotAllowed back proves the
            // body was decoded despite the error status.
            using var server = new LocalServer(_ => Reply.Of(new CountResponse(0, ResultCodeEnum.NotAllowed), status));
            InternalBrateraBaseClient client = server.Client();
            // The rows with publicApi true expect the derived client to reach this same server, as
            // their NotAllowed answer shows.
            if (publicApi)
                client = BrateraClient.GetAPIFromServiceUrl(client);

            if (readByCaller)
            {
                Assert.Equal(ResultCodeEnum.NotAllowed, (await client.CallGET<CountResponse>(path)).ResultCode);
            }
            else
            {
                var error = await Assert.ThrowsAsync<BrateraClientException>(() => client.CallGET<CountResponse>(path));
                Assert.Equal((HttpStatusCode)status, error.StatusCode);
            }
        }

        [Fact]
        public async Task UnreachableAddressFailsOverToTheNextOne()
        {
            using var server = new LocalServer(_ => Reply.Of(new CountResponse(2, ResultCodeEnum.Success)));
            // FreePort releases the port it found, so no listener is expected there and this first
            // address cannot be reached.
            string closed = "http://127.0.0.1:" + LocalServer.FreePort() + "/NoteFraisService.svc/";
            // Addresses are tried in the order given: the closed one first, then the local server.
            var client = new BrateraClient(new[] { closed, server.ServiceUrl }, null, UserAgent);

            var error = await Assert.ThrowsAsync<BrateraClientException>(() => client.CallGET<CountResponse>("countries/"));
            // There is no HTTP status because no response arrived. The client has still moved
            // BaseUrl on to the next address, so the first call fails while the second goes
            // straight to the server, which sees one request.
            Assert.Null(error.StatusCode);
            Assert.Equal(server.ServiceUrl, client.BaseUrl);

            Assert.Equal(2, (await client.CallGET<CountResponse>("countries/")).Count);
            Assert.Single(server.Requests);
        }

        [Fact]
        public async Task TokenHandlerMovesThePartnerTokenAndRejectsTwoTokens()
        {
            using var server = new LocalServer(_ => Reply.Of(new CountResponse(0, ResultCodeEnum.Success)));
            var client = server.Client();

            // %2B is an encoded plus sign. The header is expected to carry the decoded token p+1
            // and the partner client type, and the token leaves the query while x=1 stays.
            await client.CallGET<CountResponse>("partners/?partnerUserToken=p%2B1&x=1");
            var request = Assert.Single(server.Requests);
            Assert.Equal("Bearer p+1", request.Headers["Authorization"]);
            Assert.Equal("partner", request.Headers["X-Client-Type"]);
            Assert.StartsWith("/NoteFraisService.svc/partners/?x=1&dateTimeOffset=", request.Url);

            // A query holding both a user token and a partner token is rejected before anything is
            // sent: the inner exception is AmbiguousAuthenticationAttemptException, and the server
            // still holds only the first request.
            var error = await Assert.ThrowsAsync<BrateraClientException>(() => client.CallGET<CountResponse>("partners/?userToken=u&partnerUserToken=p"));
            Assert.IsType<AmbiguousAuthenticationAttemptException>(error.InnerException);
            Assert.Single(server.Requests);
        }

        /// <summary>
        /// The status code and raw body bytes that LocalServer writes back for one request.
        /// </summary>
        internal sealed class Reply
        {
            public Reply(int status, byte[] body)
            {
                Status = status;
                Body = body;
            }

            public int Status { get; }

            public byte[] Body { get; }

            /// <summary>The body the service sends for the client's endpoint calls (MessagePack).</summary>
            public static Reply Of(object answer, int status = 200) => new Reply(status, answer.ToBinary(SerializationType.MessagePack));
        }

        /// <summary>
        /// A snapshot of one request, taken in Serve. Its header lookup ignores case, so tests may
        /// use any spelling, and Body is decoded as UTF-8.
        /// </summary>
        internal sealed class Received
        {
            public string Method;
            public string Url;
            public Dictionary<string, string> Headers;
            public string Body;
        }

        /// <summary>
        /// A small HTTP listener on 127.0.0.1 that records each request and answers with the given reply.
        /// </summary>
        internal sealed class LocalServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            private readonly Func<Received, Reply> answer;

            public LocalServer(Func<Received, Reply> answer)
            {
                this.answer = answer;
                // A new free port for each server keeps tests running at the same time from
                // sharing a listener; HttpListener prefixes must end with a slash.
                BaseAddress = "http://127.0.0.1:" + FreePort() + "/";
                listener.Prefixes.Add(BaseAddress);
                listener.Start();
                // Serve runs on the thread pool so the constructor returns at once. It awaits each
                // reply before taking the next context, so requests are answered one at a time.
                Task.Run(Serve);
            }

            public string BaseAddress { get; }

            /// <summary>The address the client uses for the custom server, e.g. http://127.0.0.1:1234/NoteFraisService.svc/.</summary>
            public string ServiceUrl => BrateraClient.GetApiDefaultUrl(BaseAddress).First();

            /// <summary>
            /// Serve adds to this list under a lock before it writes the reply, so once a client
            /// call has returned, its requests are already here for the test to read.
            /// </summary>
            public List<Received> Requests { get; } = new List<Received>();

            public BrateraClient Client(Dictionary<string, string> additionalHeaders = null) =>
                new BrateraClient(BrateraClient.GetApiDefaultUrl(BaseAddress), null, UserAgent, additionalHeaders);

            public static int FreePort()
            {
                // Port 0 lets the OS choose a free port. It is read back from LocalEndpoint, and
                // the probe is stopped so the caller can bind it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                return port;
            }

            private async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        // GetContextAsync throws once Dispose stops the listener; catching that
                        // ends the loop without an error.
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    var request = context.Request;
                    string body;
                    // The whole body is read before answering, so Received.Body holds it as UTF-8
                    // text, which is empty for a GET.
                    using (var reader = new System.IO.StreamReader(request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    var received = new Received
                    {
                        Method = request.HttpMethod,
                        Url = request.RawUrl,
                        Headers = request.Headers.AllKeys.ToDictionary(k => k, k => request.Headers[k], StringComparer.OrdinalIgnoreCase),
                        Body = body
                    };
                    lock (Requests)
                        Requests.Add(received);

                    // The test's answer function runs here on the server's task; an exception from
                    // it ends Serve, and later requests get no reply.
                    Reply reply = answer(received);
                    context.Response.StatusCode = reply.Status;
                    // The length is set before the bytes are written, so the response has a fixed
                    // length and Close completes it.
                    context.Response.ContentLength64 = reply.Body.Length;
                    await context.Response.OutputStream.WriteAsync(reply.Body, 0, reply.Body.Length);
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                // Stop makes the pending GetContextAsync fail, which ends Serve; Close then
                // releases the listener.
                listener.Stop();
                listener.Close();
            }
        }
    }
}
