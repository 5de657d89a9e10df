// Stand-in for the product's back-end server (not rebuilt here): an HttpListener on 127.0.0.1 that answers the
// paths BrateraClient builds (NoteFraisService.svc/...). It reads each request as the client writes it (JSON
// bodies, multipart forms for files) and answers as the client reads it (MessagePack for most calls, JSON for
// sync), from what its Store holds. Endpoints are the methods marked [Endpoint] in the partial class files.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Bratera.Service;
using NoteDeFraisPortable.Helpers;

namespace BrateraServer
{
    /// <summary>Marks a method <c>object M(Call call)</c> as the answer to a path, e.g. "login" or "delegatedUser/paging".</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EndpointAttribute : Attribute
    {
        public EndpointAttribute(string path) => Path = path;

        public string Path { get; }
    }

    /// <summary>An answer in another form than MessagePack: JSON, raw bytes, or a bare status.</summary>
    public sealed class Answer
    {
        public int Status = 200;
        public byte[] Body = new byte[0];
        public string ContentType = "application/octet-stream";

        public static Answer Json(object value) => new Answer { Body = value.ToBinary(SerializationType.Json), ContentType = "application/json" };

        public static Answer Bytes(byte[] body, string contentType = "application/octet-stream") => new Answer { Body = body ?? new byte[0], ContentType = contentType };

        public static Answer NotFound() => new Answer { Status = 404 };
    }

    public sealed partial class Server : IDisposable
    {
        private const string ServicePath = "/NoteFraisService.svc/";
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, MethodInfo> endpoints = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        private readonly object gate = new object();

        /// <summary>
        /// A server whose state lives in <paramref name="stateDirectory"/> (state.json and files/); a new state
        /// starts from the data file beside this assembly (data.json). Port 0 takes a free one.
        /// </summary>
        public Server(string stateDirectory, int port = 0, TextWriter log = null)
        {
            Log = log ?? TextWriter.Null;
            Store = Store.Open(stateDirectory, Path.Combine(AppContext.BaseDirectory, "data.json"));
            foreach (var method in typeof(Server).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (var endpoint in method.GetCustomAttributes<EndpointAttribute>())
                    endpoints[endpoint.Path.Trim('/')] = method;
            BaseAddress = $"http://127.0.0.1:{(port == 0 ? FreePort() : port)}/";
            listener.Prefixes.Add(BaseAddress);
        }

        /// <summary>The address to give the client as the custom service URL, e.g. http://127.0.0.1:1234/.</summary>
        public string BaseAddress { get; }

        public Store Store { get; }

        /// <summary>Where the server says what a mail would carry (a temporary password ...) and what it cannot answer.</summary>
        public TextWriter Log { get; }

        public Server Start()
        {
            listener.Start();
            Task.Run(Serve);
            return this;
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            Answer answer;
            try
            {
                var call = Call.Read(context.Request, this);
                if (!endpoints.TryGetValue(call.Path, out var method))
                {
                    Log.WriteLine($"server: no answer for {call.Method} {call.Path}");
                    answer = Answer.NotFound();
                }
                else
                {
                    object result;
                    // One call at a time: the store is changed by one answer before the next reads it.
                    lock (gate)
                    {
                        result = method.Invoke(this, new object[] { call });
                        Store.Save();
                    }
                    answer = result as Answer ?? new Answer { Body = result.ToBinary(SerializationType.MessagePack) ?? new byte[0] };
                }
            }
            catch (Exception e)
            {
                var error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Log.WriteLine($"server: {context.Request.RawUrl}: {error}");
                answer = new Answer { Status = 500, Body = Encoding.UTF8.GetBytes(error.Message) };
            }

            try
            {
                context.Response.StatusCode = answer.Status;
                context.Response.ContentType = answer.ContentType;
                context.Response.ContentLength64 = answer.Body.Length;
                context.Response.OutputStream.Write(answer.Body, 0, answer.Body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        /// <summary>The server's own failure answer of type T (a BaseResponse) with that code and message.</summary>
        public static T Fail<T>(ResultCodeEnum code, string message) where T : BaseResponse, new()
        {
            return new T { ResultCode = code, UserMessage = message, Details = message };
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }

    /// <summary>One request as the client sent it.</summary>
    public sealed class Call
    {
        private Server server;

        public string Method { get; private set; }

        /// <summary>The path after NoteFraisService.svc/, without its slashes, e.g. "delegatedUser/paging".</summary>
        public string Path { get; private set; }

        public NameValueCollection Query { get; private set; }

        /// <summary>The session token: the Authorization header's bearer (the client moves userToken there), else the query's.</summary>
        public string Token { get; private set; }

        public byte[] Body { get; private set; }

        public string ContentType { get; private set; }

        /// <summary>The account of the session, or null when the token is none of a live session.</summary>
        public Account User => server.Store.AccountOfSession(Token);

        public string this[string name] => Query[name];

        /// <summary>The JSON body as T (the client posts its objects as JSON).</summary>
        public T Json<T>() => Body.Length == 0 ? default(T) : Body.FromBinary<T>(SerializationType.Json);

        /// <summary>The parts of a multipart form: field name -> bytes (a file part under its field name, its file name in FileName).</summary>
        public Dictionary<string, byte[]> Form()
        {
            var parts = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            var content = new System.Net.Http.ByteArrayContent(Body);
            content.Headers.TryAddWithoutValidation("Content-Type", ContentType);
            if (!content.IsMimeMultipartContent())
                return parts;
            var multipart = content.ReadAsMultipartAsync().Result;
            foreach (var part in multipart.Contents)
            {
                var name = part.Headers.ContentDisposition?.Name?.Trim('"') ?? "file";
                if (part.Headers.ContentDisposition?.FileName != null)
                    FileName = part.Headers.ContentDisposition.FileName.Trim('"');
                parts[name] = part.ReadAsByteArrayAsync().Result;
            }
            return parts;
        }

        /// <summary>The file name of the form's file part, once Form() has read it.</summary>
        public string FileName { get; private set; }

        internal static Call Read(HttpListenerRequest request, Server server)
        {
            var path = request.Url.AbsolutePath;
            var at = path.IndexOf("NoteFraisService.svc/", StringComparison.OrdinalIgnoreCase);
            path = at >= 0 ? path.Substring(at + "NoteFraisService.svc/".Length) : path;
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            var query = System.Web.HttpUtility.ParseQueryString(request.Url.Query);
            var authorization = request.Headers["Authorization"];
            return new Call
            {
                server = server,
                Method = request.HttpMethod,
                Path = path.Trim('/'),
                Query = query,
                Token = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : query["userToken"],
                Body = body,
                ContentType = request.ContentType
            };
        }
    }
}
