// Starts the app as Android would, on the stand-in host (UserSession): makes the application the manifest
// names and calls its OnCreate, starts the launcher activity with a MAIN/LAUNCHER intent, drives each
// activity's lifecycle and follows every StartActivity to the next screen, printing each screen the app
// reaches; then does the user's actions read from standard input, one a line, printing the screen after
// each, until input ends. Usage: Start [data directory] [server directory] (defaults: folders under the
// temp folder).
using System;
using System.IO;

static class Program
{
    static int Main(string[] args)
    {
        var dataDirectory = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "notedefrais-start"));

        // The server: the stand-in of the back-end server (stubs/BrateraServer) on 127.0.0.1, in place of the
        // product's, which no run calls. It keeps its state in the server directory, so a later start finds
        // the accounts and items an earlier one made.
        var serverDirectory = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "notedefrais-server"));
        var server = new BrateraServer.Server(serverDirectory, 0, Console.Out).Start();

        var session = UserSession.Launch(dataDirectory, server.BaseAddress, Console.Out);
        string line;
        while ((line = Console.In.ReadLine()) != null)
            session.Do(line);
        session.EndInput();
        server.Dispose();
        return session.ScreensReached > 0 ? 0 : 1;
    }
}
