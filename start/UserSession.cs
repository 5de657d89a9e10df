// A user's session with the app on the stand-in host: launches the app as Android does (the application
// the manifest names, then its launcher activity), follows every StartActivity to the next screen, and
// does a user's actions on the screen in front, one a line, as Android delivers a touch (see Do), each
// time waiting until the app settles and printing the screen it is on and what it shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;

public sealed partial class UserSession : IDisposable
{
    static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
    static readonly HttpWatch http = new HttpWatch();

    readonly TextWriter output;
    readonly Assembly appAssembly;
    readonly XElement manifestApplication;
    readonly ScreenReader reader;
    StringBuilder printed;
    Activity launchedHere;
    object focused;
    string focusedOn;
    bool inputEnded;

    /// <summary>How long the screen must stay unchanged for the app to count as settled.</summary>
    public static TimeSpan QuietTime { get; set; } = TimeSpan.FromSeconds(1.5);

    /// <summary>The longest wait after an action.</summary>
    public static TimeSpan LongestWait { get; set; } = TimeSpan.FromSeconds(20);

    /// <summary>How many screens the app went to (StartActivity followed) since launch.</summary>
    public int ScreensReached { get; private set; }

    /// <summary>The activity in front.</summary>
    public Activity Activity
    {
        get { return ActivityHost.Current; }
    }

    /// <summary>The Forms page in front, or null.</summary>
    public Xamarin.Forms.Page Page
    {
        get { return ScreenReader.ShownPage(ActivityHost.Current); }
    }

    UserSession(TextWriter output, Assembly appAssembly, XElement manifestApplication)
    {
        this.output = output;
        this.appAssembly = appAssembly;
        this.manifestApplication = manifestApplication;
        reader = new ScreenReader(appAssembly);
    }

    /// <summary>
    /// Launches the app with its files in dataDirectory and its company environment's service at serverUrl, follows
    /// its screens until it waits for input, and prints them to output.
    /// </summary>
    public static UserSession Launch(string dataDirectory, string serverUrl, TextWriter output)
    {
        dataDirectory = Path.GetFullPath(dataDirectory);
        Directory.CreateDirectory(dataDirectory);
        // The app's own folders (its documents, where its database lives, its files and cache) are in its
        // data directory, as on a device.
        Environment.SetEnvironmentVariable("HOME", dataDirectory);
        Directory.CreateDirectory(Path.Combine(dataDirectory, "Documents"));
        ActivityHost.DataDirectory = dataDirectory;

        var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
        var application = manifest.Root.Element("application");
        var session = new UserSession(output, typeof(com.quadeVo.SplashActivity).Assembly, application);
        session.Begin();
        HostScreen.InputEnded = false;

        var app = ActivityHost.CreateApplication(session.FindType((string)application.Attribute(AndroidNs + "name")));
        session.Print($"application: {app.GetType().FullName}");
        // The device's settings hold the company environment whose service is the local server.
        app.GetSharedPreferences("Bratera", FileCreationMode.Private).Edit()
            .PutString(XamlForms.ApplicationSettings.CustomEnvironmentSettings, $"{{\"ServiceBaseUrl\":\"{serverUrl}\"}}").Commit();

        var launcher = session.ActivityFor("android.intent.action.MAIN", category: "android.intent.category.LAUNCHER");
        session.launchedHere = ActivityHost.Launch(ActivityHost.LauncherIntent(launcher));
        session.Settle();
        session.PrintScreen();
        session.Print($"waiting for input on {ActivityHost.Current?.GetType().FullName ?? "no screen"}");
        session.End();
        return session;
    }

    /// <summary>
    /// Does one action on the screen in front, waits until the app settles, prints the screen and what was
    /// raised, and returns what it printed. Actions: tap NAME, type NAME TEXT, pick NAME ITEM, back,
    /// answer TEXT, file PATH, share FILE, push KEY=VALUE...; NAME is an x:Name, a view id's name or a
    /// shown text; a NAME or TEXT with spaces may be put in double quotes. Empty lines and lines starting
    /// with # do nothing.
    /// </summary>
    public string Do(string actionLine)
    {
        var line = (actionLine ?? "").Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return "";
        Begin();
        launchedHere = null;
        Print("> " + line);
        var space = line.IndexOf(' ');
        var verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
        var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        var refusal = Act(verb, rest);
        if (refusal != null)
            Print("  " + refusal);
        else
        {
            Settle();
            PrintScreen();
        }
        return End();
    }

    /// <summary>The screen in front and what it shows (no waiting, nothing printed).</summary>
    public string Screen()
    {
        var text = new StringBuilder();
        foreach (var line in ScreenLines(withMenu: true))
            text.AppendLine(line);
        return text.ToString();
    }

    /// <summary>Input has ended: what waits for an answer gets its default one, and so does what comes later.</summary>
    public void EndInput()
    {
        if (inputEnded)
            return;
        inputEnded = true;
        HostScreen.InputEnded = true;
        Begin();
        Print($"end of input on {ActivityHost.Current?.GetType().FullName ?? "no screen"}");
        End();
    }

    public void Dispose()
    {
        EndInput();
    }

    string Act(string verb, string rest)
    {
        // A dialog waiting for an answer is modal: the screen under it takes no touch.
        var waiting = HostScreen.Pending;
        if (waiting != null && (verb == "tap" || verb == "hold" || verb == "type" || verb == "pick" || verb == "back"))
            return $"{waiting} waits for an answer first (answer TEXT)";
        switch (verb)
        {
            case "tap":
                return rest.Length == 0 ? "tap what? (tap NAME)" : Tap(Unquote(rest));
            case "hold":
                return rest.Length == 0 ? "hold what? (hold NAME)" : Hold(Unquote(rest));
            case "type":
                {
                    var (name, text) = SplitFirst(rest);
                    return name.Length == 0 ? "type where? (type NAME TEXT)" : Type(name, Unquote(text));
                }
            case "pick":
                {
                    var (name, item) = SplitFirst(rest);
                    return name.Length == 0 || item.Length == 0 ? "pick what? (pick NAME ITEM)" : Pick(name, Unquote(item));
                }
            case "back":
                return Back();
            case "answer":
                return Answer(Unquote(rest));
            case "file":
                return rest.Length == 0 ? "which file? (file PATH)" : GiveFile(Unquote(rest));
            case "share":
                return rest.Length == 0 ? "which file? (share FILE)" : Share(Unquote(rest));
            case "push":
                return Push(rest);
            default:
                return $"unknown action \"{verb}\" (tap, hold, type, pick, back, answer, file, share, push)";
        }
    }

    // ---- waiting ----

    /// <summary>
    /// Waits until the app settles: follows each StartActivity to its screen; stops when a dialog waits for
    /// an answer, when for QuietTime nothing on screen has changed and no call to a server was under way,
    /// or after LongestWait.
    /// </summary>
    void Settle()
    {
        var started = DateTime.UtcNow;
        var quietSince = started;
        var last = Fingerprint();
        while (true)
        {
            if (ActivityHost.WaitForStarted(TimeSpan.FromMilliseconds(100)))
            {
                // A screen launched while waiting and left again is passed on the way.
                if (launchedHere != null)
                    Print(ScreenReader.Header(launchedHere));
                launchedHere = ActivityHost.LaunchNext();
                ScreensReached++;
                quietSince = DateTime.UtcNow;
                last = Fingerprint();
                continue;
            }
            if (HostScreen.Pending != null)
                return;
            var now = DateTime.UtcNow;
            var fingerprint = Fingerprint();
            if (fingerprint != last || http.UnderWay > 0)
            {
                last = fingerprint;
                quietSince = now;
            }
            else if (now - (http.LastChange > quietSince ? http.LastChange : quietSince) >= QuietTime)
                return;
            if (now - started >= LongestWait)
                return;
        }
    }

    // What the screen shows, without its menu (made only once the screen is up); a read that meets the app
    // changing the screen under it counts as a change.
    string Fingerprint()
    {
        try
        {
            var activity = ActivityHost.Current;
            return ActivityHost.Activities.Count + "|" + ActivityHost.OutsideRequests.Count + "|" + ScreenReader.Header(activity) + "\n"
                + string.Join("\n", reader.Read(activity, withMenu: false));
        }
        catch (Exception e) when (e is InvalidOperationException || e is ArgumentException || e is NullReferenceException || e is IndexOutOfRangeException)
        {
            return Guid.NewGuid().ToString();
        }
    }

    // ---- printing ----

    void Begin()
    {
        printed = new StringBuilder();
    }

    string End()
    {
        var text = printed.ToString();
        printed = null;
        return text;
    }

    void Print(string line)
    {
        output.WriteLine(line);
        printed?.AppendLine(line);
    }

    void PrintScreen()
    {
        foreach (var line in ScreenLines(withMenu: true))
            Print(line);
        var pending = HostScreen.Pending;
        var pendingShown = false;
        foreach (var shown in HostScreen.TakeRaised())
        {
            var waits = ReferenceEquals(shown, pending);
            pendingShown |= waits;
            Print("  " + shown + (waits ? "  (waiting for an answer)" : ""));
        }
        if (pending != null && !pendingShown)
            Print("  " + pending + "  (waiting for an answer)");
        foreach (var opened in ActivityHost.TakeOpenedOutside())
            Print("  opened outside the app: " + Describe(opened.Target));
    }

    IEnumerable<string> ScreenLines(bool withMenu)
    {
        var activity = ActivityHost.Current;
        yield return ScreenReader.Header(activity);
        List<ScreenItem> items = null;
        for (int attempt = 0; items == null; attempt++)
        {
            try
            {
                items = reader.Read(activity, withMenu);
            }
            catch (Exception e) when (attempt < 3 && (e is InvalidOperationException || e is ArgumentException || e is NullReferenceException || e is IndexOutOfRangeException))
            {
                Thread.Sleep(50);
            }
        }
        foreach (var item in items)
            yield return "  " + item;
        foreach (var request in ActivityHost.OutsideRequests)
            yield return !request.AsksForResult ? $"  in front, outside the app: {Describe(request.Target)} (back)"
                : $"  waiting outside the app: {Describe(request.Target)} for {request.Caller.GetType().Name} (file PATH, or back)";
    }

    static string Describe(Intent intent)
    {
        var what = intent.Action switch
        {
            Intent.ActionGetContent => "pick a file",
            ActionPick => "pick a picture",
            ActionOpenDocument => "open a document",
            ActionImageCapture => "take a picture",
            Intent.ActionView => "view",
            Intent.ActionSend => "send",
            _ => intent.Action ?? "an intent",
        };
        var details = new List<string>();
        if (intent.Type != null)
            details.Add(intent.Type);
        if (intent.Data != null)
            details.Add(intent.Data.ToString());
        return details.Count == 0 ? what : what + " " + string.Join(" ", details);
    }

    // ---- the manifest ----

    // The class Android makes for a manifest name: the one whose [Activity] carries that name, else the
    // one whose lower-cased namespace and class name make it.
    Type FindType(string javaName)
    {
        return appAssembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.Name == javaName
            || (t.Namespace?.ToLowerInvariant() + "." + t.Name) == javaName);
    }

    // The activity whose manifest intent filter takes the action (with the category, or data of the MIME type).
    Type ActivityFor(string action, string category = null, string mimeType = null)
    {
        var activity = manifestApplication.Elements("activity").FirstOrDefault(a => a.Elements("intent-filter").Any(f =>
            f.Elements("action").Any(x => (string)x.Attribute(AndroidNs + "name") == action)
            && (category == null || f.Elements("category").Any(x => (string)x.Attribute(AndroidNs + "name") == category))
            && (mimeType == null || f.Elements("data").Any(x => MimeMatches((string)x.Attribute(AndroidNs + "mimeType"), mimeType)))));
        return activity == null ? null : FindType((string)activity.Attribute(AndroidNs + "name"));
    }

    static bool MimeMatches(string filter, string type)
    {
        if (filter == null)
            return false;
        if (filter == "*/*" || filter == type)
            return true;
        var slash = filter.IndexOf('/');
        return filter.EndsWith("/*") && type.StartsWith(filter.Substring(0, slash + 1), StringComparison.OrdinalIgnoreCase);
    }

    // ---- parsing ----

    static string Unquote(string text)
    {
        text = text.Trim();
        return text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;
    }

    // The first word (or "quoted words") and the rest.
    static (string First, string Remainder) SplitFirst(string text)
    {
        text = text.Trim();
        if (text.StartsWith("\""))
        {
            var close = text.IndexOf('"', 1);
            if (close > 0)
                return (text.Substring(1, close - 1), text.Substring(close + 1).Trim());
        }
        var space = text.IndexOf(' ');
        return space < 0 ? (text, "") : (text.Substring(0, space), text.Substring(space + 1).Trim());
    }

    static List<string> Words(string text)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        var quoted = false;
        var any = false;
        foreach (var c in text)
        {
            if (c == '"')
            {
                quoted = !quoted;
                any = true;
            }
            else if (c == ' ' && !quoted)
            {
                if (any)
                    words.Add(word.ToString());
                word.Clear();
                any = false;
            }
            else
            {
                word.Append(c);
                any = true;
            }
        }
        if (any)
            words.Add(word.ToString());
        return words;
    }
}
