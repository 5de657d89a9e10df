// Starts the app as Android would, on the stand-in host: makes the application the manifest names and
// calls its OnCreate, starts the launcher activity with a MAIN/LAUNCHER intent, drives each activity's
// lifecycle and follows every StartActivity to the next screen, printing each screen the app reaches,
// until the app waits for input. Usage: Start [data directory] [server directory] (defaults: folders under the
// temp folder).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;

static class Program
{
    static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
    static readonly TimeSpan WaitForInput = TimeSpan.FromSeconds(15);

    static int Main(string[] args)
    {
        var dataDirectory = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "notedefrais-start"));
        Directory.CreateDirectory(dataDirectory);
        // The app's own folders (its documents, where its database lives, its files and cache) are in its
        // data directory, as on a device.
        Environment.SetEnvironmentVariable("HOME", dataDirectory);
        Directory.CreateDirectory(Path.Combine(dataDirectory, "Documents"));
        ActivityHost.DataDirectory = dataDirectory;

        // The server: the stand-in of the back-end server (stubs/BrateraServer) on 127.0.0.1, in place of the
        // product's, which no run calls. It keeps its state in the server directory, so a later start finds
        // the accounts and items an earlier one made.
        var serverDirectory = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "notedefrais-server"));
        var server = new BrateraServer.Server(serverDirectory, 0, Console.Out).Start();
        var serverUrl = server.BaseAddress;

        var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
        var application = manifest.Root.Element("application");
        var launcher = application.Elements("activity").First(a => a.Elements("intent-filter").Any(f =>
            f.Elements("action").Any(x => (string)x.Attribute(AndroidNs + "name") == "android.intent.action.MAIN")
            && f.Elements("category").Any(x => (string)x.Attribute(AndroidNs + "name") == "android.intent.category.LAUNCHER")));
        var appAssembly = typeof(com.quadeVo.SplashActivity).Assembly;

        var app = ActivityHost.CreateApplication(FindType(appAssembly, (string)application.Attribute(AndroidNs + "name")));
        Console.WriteLine($"application: {app.GetType().FullName}");
        // The device's settings hold the company environment whose service is the local server.
        app.GetSharedPreferences("Bratera", Android.Content.FileCreationMode.Private).Edit()
            .PutString(XamlForms.ApplicationSettings.CustomEnvironmentSettings, $"{{\"ServiceBaseUrl\":\"{serverUrl}\"}}").Commit();

        var screens = 0;
        var activity = ActivityHost.Launch(ActivityHost.LauncherIntent(FindType(appAssembly, (string)launcher.Attribute(AndroidNs + "name"))));
        Print(activity);
        while (ActivityHost.WaitForStarted(WaitForInput))
        {
            activity = ActivityHost.LaunchNext();
            Thread.Sleep(1000);
            Print(activity);
            screens++;
        }
        Console.WriteLine($"waiting for input on {ActivityHost.Current?.GetType().FullName ?? "no screen"}");
        server.Dispose();
        return screens > 0 ? 0 : 1;
    }

    static void Print(Activity activity)
    {
        var page = activity is Xamarin.Forms.Platform.Android.FormsApplicationActivity ? Xamarin.Forms.Application.Current?.MainPage : null;
        var shown = page?.Navigation.NavigationStack.LastOrDefault() ?? page;
        Console.WriteLine($"screen: {activity.GetType().FullName}{(shown != null ? " showing " + shown.GetType().FullName : "")}");
    }

    // The class Android makes for a manifest name: the one whose [Activity] carries that name, else the
    // one whose lower-cased namespace and class name make it.
    static Type FindType(Assembly assembly, string javaName)
    {
        return assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.Name == javaName
            || (t.Namespace?.ToLowerInvariant() + "." + t.Name) == javaName);
    }
}
