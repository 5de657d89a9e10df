// Stand-in for Xamarin.Forms.Platform.Android (the package's Android half, built only against
// Mono.Android): Forms.Init and the activity that hosts a Forms application. Forms.Init hands the
// served Xamarin.Forms core what the Android platform gives it: the platform services (main-thread
// calls run at once on the caller's thread, timers on System.Threading.Timer, named font sizes,
// MD5 hashes, "Android" as the platform), the device info of the host's display, the system
// resources provider Application asks for, and the app's exported renderers and effects.
// FormsApplicationActivity shows the application's main page as the Android platform does: a page
// appears (OnAppearing) once the activity's window is on screen or, when it already is, as soon as
// it is shown, and disappears when another takes its place or the activity is destroyed; modal pages
// push and pop on the platform, a NavigationPage pushes and pops on its own stack, a TabbedPage's
// tab switch swaps its pages, and a page's PushAsync without a NavigationPage throws, as on Android.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static partial class Forms
    {
        static readonly object initLock = new object();

        public static bool IsInitialized { get; private set; }

        /// <summary>The activity Forms was last initialized with.</summary>
        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }

        public static void SetFlags(params string[] flags)
        {
            Device.SetFlags(flags);
        }

        public static void Init(Context activity, Bundle bundle)
        {
            lock (initLock)
            {
#pragma warning disable CS0618
                Context = activity;
#pragma warning restore CS0618
                if (IsInitialized)
                    return;

                var metrics = activity.Resources.DisplayMetrics;
                Device.SetIdiom(TargetIdiom.Phone);
                Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
                Device.Info = new Platform.Android.AndroidDeviceInfo(metrics.WidthPixels, metrics.HeightPixels, metrics.Density);
                DependencyService.Register<ISystemResourcesProvider, Platform.Android.ResourcesProvider>();
                DependencyService.Register<IDeserializer, Platform.Android.Deserializer>();
                Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
                Platform.Android.PageAlerts.Subscribe();
                IsInitialized = true;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>An activity that shows a Forms application: LoadApplication makes it the current one, shows its main page and passes the activity's lifecycle on to it.</summary>
    public partial class FormsApplicationActivity : Activity
    {
        Xamarin.Forms.Application application;
        readonly PagePlatform platform = new PagePlatform();

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));
            if (this.application != null)
                this.application.PropertyChanged -= OnApplicationPropertyChanged;
            this.application = application;
            Xamarin.Forms.Application.SetCurrentApplication(application);
            application.PropertyChanged += OnApplicationPropertyChanged;
            platform.SetPage(application.MainPage);
            application.NavigationProxy.Inner = platform;
        }

        void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MainPage")
                platform.SetPage(application.MainPage);
        }

        protected override void OnStart()
        {
            base.OnStart();
            application?.SendStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            application?.SendResume();
            platform.Resume();
        }

        protected override void OnPause()
        {
            application?.SendSleep();
            platform.Pause();
            base.OnPause();
        }

        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            platform.Attach();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            platform.Detach();
        }
    }

    // The platform's part in showing pages: the main page and the modal pages over it, each appearing
    // and disappearing as the Android platform's renderers make them.
    sealed class PagePlatform : INavigation
    {
        readonly List<Page> modals = new List<Page>();
        Page root;
        bool attached;

        Page Top
        {
            get { return modals.Count > 0 ? modals[modals.Count - 1] : root; }
        }

        public IReadOnlyList<Page> ModalStack
        {
            get { return modals.ToList(); }
        }

        public IReadOnlyList<Page> NavigationStack
        {
            get { return new List<Page>(); }
        }

        // A new main page: the pages shown before disappear and the modal stack starts again.
        internal void SetPage(Page page)
        {
            Clear();
            root = page;
            Watch(page);
            if (attached)
                page?.SendAppearing();
        }

        // The activity's window is on screen.
        internal void Attach()
        {
            attached = true;
            Top?.SendAppearing();
        }

        // The activity comes back to the front, or leaves it: the page on top appears again, or disappears.
        internal void Resume()
        {
            if (attached)
                Top?.SendAppearing();
        }

        internal void Pause()
        {
            if (attached)
                Top?.SendDisappearing();
        }

        // The activity is destroyed with its pages.
        internal void Detach()
        {
            attached = false;
            Clear();
            root = null;
        }

        void Clear()
        {
            foreach (var page in modals.AsEnumerable().Reverse().Append(root).Where(p => p != null))
            {
                page.SendDisappearing();
                Unwatch(page);
            }
            modals.Clear();
        }

        public Task PushModalAsync(Page modal)
        {
            return PushModalAsync(modal, true);
        }

        public Task PushModalAsync(Page modal, bool animated)
        {
            Top?.SendDisappearing();
            modals.Add(modal);
            Watch(modal);
            modal.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            return PopModalAsync(true);
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            if (modals.Count == 0)
                throw new InvalidOperationException("PopModal must not be called if no modals are on the stack.");
            var modal = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            modal.SendDisappearing();
            Unwatch(modal);
            Top?.SendAppearing();
            return Task.FromResult(modal);
        }

        public Task PushAsync(Page page)
        {
            return PushAsync(page, true);
        }

        public Task PushAsync(Page page, bool animated)
        {
            throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
        }

        public Task<Page> PopAsync()
        {
            return PopAsync(true);
        }

        public Task<Page> PopAsync(bool animated)
        {
            throw new InvalidOperationException("PopAsync is not supported globally on Android, please use a NavigationPage.");
        }

        public Task PopToRootAsync()
        {
            return PopToRootAsync(true);
        }

        public Task PopToRootAsync(bool animated)
        {
            throw new InvalidOperationException("PopToRootAsync is not supported globally on Android, please use a NavigationPage.");
        }

        public void InsertPageBefore(Page page, Page before)
        {
            throw new InvalidOperationException("InsertPageBefore is not supported globally on Android, please use a NavigationPage.");
        }

        public void RemovePage(Page page)
        {
            throw new InvalidOperationException("RemovePage is not supported globally on Android, please use a NavigationPage.");
        }

        // A NavigationPage shown here pushes and pops on its own stack; the page that leaves its top
        // disappears and the one that comes appears.
        void Watch(Page page)
        {
            Enable(page);
            if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed += OnPushed;
                navigationPage.Popped += OnPopped;
                navigationPage.PoppedToRoot += OnPopped;
            }
            if (page is TabbedPage tabbedPage)
            {
                tabbedPage.PropertyChanging += OnTabChanging;
                tabbedPage.PropertyChanged += OnTabChanged;
            }
        }

        // A page that has its renderer is enabled on the platform: it sends its alerts instead of keeping them.
        static void Enable(Page page)
        {
            if (page != null)
                typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(page, true);
        }

        void Unwatch(Page page)
        {
            if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed -= OnPushed;
                navigationPage.Popped -= OnPopped;
                navigationPage.PoppedToRoot -= OnPopped;
            }
            if (page is TabbedPage tabbedPage)
            {
                tabbedPage.PropertyChanging -= OnTabChanging;
                tabbedPage.PropertyChanged -= OnTabChanged;
            }
        }

        void OnPushed(object sender, NavigationEventArgs e)
        {
            if (!attached || sender != Top)
                return;
            var stack = ((NavigationPage)sender).Navigation.NavigationStack;
            if (stack.Count > 1)
                stack[stack.Count - 2].SendDisappearing();
            Enable(e.Page);
            e.Page.SendAppearing();
        }

        void OnPopped(object sender, NavigationEventArgs e)
        {
            if (!attached || sender != Top)
                return;
            var popped = e is PoppedToRootEventArgs toRoot ? toRoot.PoppedPages.LastOrDefault() : e.Page;
            popped?.SendDisappearing();
            ((NavigationPage)sender).CurrentPage?.SendAppearing();
        }

        // A TabbedPage shown here switches tabs: the page of the tab left disappears and the one shown appears.
        void OnTabChanging(object sender, PropertyChangingEventArgs e)
        {
            if (attached && sender == Top && e.PropertyName == nameof(TabbedPage.CurrentPage))
                ((TabbedPage)sender).CurrentPage?.SendDisappearing();
        }

        void OnTabChanged(object sender, PropertyChangedEventArgs e)
        {
            if (attached && sender == Top && e.PropertyName == nameof(TabbedPage.CurrentPage))
                ((TabbedPage)sender).CurrentPage?.SendAppearing();
        }
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired
        {
            get { return false; }
        }

        public OSAppTheme RequestedTheme
        {
            get { return OSAppTheme.Light; }
        }

        public string RuntimePlatform
        {
            get { return Device.Android; }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            global::Android.App.ActivityHost.PostToMainThread(action);
        }

        public Ticker CreateTicker()
        {
            return new TimerTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }

        // The sizes Xamarin.Forms gives on Android, in scaled pixels.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Title:
                    return 24;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            throw new NotSupportedException("No isolated storage on this host.");
        }

        public void OpenUriAction(Uri uri)
        {
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size.Zero);
        }
    }

    // Animation frames from a System.Threading.Timer, about 60 a second.
    sealed class TimerTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => SendSignals(), null, 0, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    sealed class AndroidDeviceInfo : DeviceInfo
    {
        readonly Size pixelScreenSize;
        readonly double scalingFactor;

        internal AndroidDeviceInfo(int widthPixels, int heightPixels, double density)
        {
            pixelScreenSize = new Size(widthPixels, heightPixels);
            scalingFactor = density;
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize
        {
            get { return pixelScreenSize; }
        }

        public override Size ScaledScreenSize
        {
            get { return new Size(pixelScreenSize.Width / scalingFactor, pixelScreenSize.Height / scalingFactor); }
        }

        public override double ScalingFactor
        {
            get { return scalingFactor; }
        }
    }

    // Application asks for the platform's system styles; this host has none.
    sealed class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }

    // Application.Properties are kept for the process only.
    sealed class Deserializer : IDeserializer
    {
        IDictionary<string, object> properties = new Dictionary<string, object>();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(properties));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            this.properties = new Dictionary<string, object>(properties);
            return Task.CompletedTask;
        }
    }
}
