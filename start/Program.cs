// Starts the app as Android would, on the stand-in host (UserSession): makes the application the manifest
// names and calls its OnCreate, starts the launcher activity with a MAIN/LAUNCHER intent, drives each
// activity's lifecycle and follows every StartActivity to the next screen, printing each screen the app
// reaches; then does the user's actions read from standard input, one a line, printing the screen after
// each, until input ends. Usage: Start [data directory] (default: a folder under the temp folder).
using System;
using System.IO;
using System.Net;
using System.Threading;

static class Program
{
    static int Main(string[] args)
    {
        var dataDirectory = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "notedefrais-start"));

        // The server: a local listener in place of the product's, which no run calls.
        var server = new HttpListener();
        var serverUrl = $"http://127.0.0.1:{FreePort()}/";
        server.Prefixes.Add(serverUrl);
        server.Start();
        ThreadPool.QueueUserWorkItem(_ => AnswerNotFound(server));

        var session = UserSession.Launch(dataDirectory, serverUrl, Console.Out);
        string line;
        while ((line = Console.In.ReadLine()) != null)
            session.Do(line);
        session.EndInput();
        server.Stop();
        return session.ScreensReached > 0 ? 0 : 1;
    }

    static int FreePort()
    {
        var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static void AnswerNotFound(HttpListener server)
    {
        while (server.IsListening)
        {
            try
            {
                var context = server.GetContext();
                Console.WriteLine($"server: {context.Request.HttpMethod} {context.Request.Url.PathAndQuery}");
                context.Response.StatusCode = 404;
                context.Response.Close();
            }
            catch (HttpListenerException) { return; }
        }
    }
}
