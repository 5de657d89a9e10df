/*
 * Serves as the app's launcher screen. It starts the platform and Xamarin.Forms libraries, builds
 * the shared view model with its service client, local database and device wrapper, shows a stored
 * company logo if there is one, and then hands control to the Forms splash page. OnCreate runs
 * Initialize, loads the Forms app and tries to log in, then reads the launching intent in a
 * background task. HandleIntent copies notification and shortcut extras into static ViewModel
 * navigation fields, while deep links and shared images are wrapped in delegates that
 * SplashPage_Loaded may call. A static semaphore allows only one startup at a time, and the
 * activity finishes itself once the splash page is done.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Net;

using Bratera.Device;

using NoteDeFraisPortable.Storage;
using NoteDeFraisPortable.Model;
using Bratera.Service.Client;

using Plugin.HybridWebView.Droid;
using Xamarin.Forms.Platform.Android;
using Acr.UserDialogs;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.WebAuthenticator;
using Xamarin.Forms.Platform.Android.AppLinks;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using CarouselView.FormsPlugin.Droid;
using com.quadeVo.DataBase;
using NoteDeFraisPortable.Mobile.Utils;
using android = Android;
using Xamarin.Forms;
using NoteDeFraisPortable;
using System;
using System.Threading;
using System.Threading.Tasks;
using ThemableViews;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;

namespace com.quadeVo
{
    // The launcher activity is NoHistory, so it leaves no back-stack entry. It accepts shared
    // images of any image type and verified https links whose path starts with one of the two
    // listed prefixes.
    [Activity(Icon = "@drawable/ic_bratera",
              Name = "com.quadevo.quadevo.SplashActivity",
              ScreenOrientation = android.Content.PM.ScreenOrientation.Portrait,
              MainLauncher = true,
              NoHistory = true,
              LaunchMode = android.Content.PM.LaunchMode.SingleTop,
              Exported = true,
              Theme = "@style/SplashTheme")]
    [MetaData("android.app.shortcuts", Resource = "@xml/shortcuts")]
    [IntentFilter(new[] { Intent.ActionSend },
                  Categories = new[] { Intent.CategoryDefault },
                  DataMimeType = "image/*")]
    [IntentFilter(actions: new[] { Intent.ActionView },
                  AutoVerify = true,
                  Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
                  DataScheme = "https",
                  DataHosts = new[] {
                      "app.company.example",
                      "appstaging.company.example",
                      "appdev0.company.example",
                      "appdev.company.example",
                      "appdev2.company.example",
                      "appdev3.company.example",
                      "appdev4.company.example",
                      "appdev5.company.example",
                      "appdev6.company.example",
                      "appdev7.company.example",
                      "appdev8.company.example",
                      "appdev9.company.example",
                      "appdev10.company.example",
                      "appdev11.company.example",
                      "appdev12.company.example",
                      "api.company.example",
                      "apistaging.company.example",
                      "apidev0.company.example",
                      "apidev.company.example",
                      "apidev2.company.example",
                      "apidev3.company.example",
                      "apidev4.company.example",
                      "apidev5.company.example",
                      "apidev6.company.example",
                      "apidev7.company.example",
                      "apidev8.company.example",
                      "apidev9.company.example",
                      "apidev10.company.example",
                      "apidev11.company.example",
                      "apidev12.company.example" },
                  DataPathPrefixes = new[] { "/NoteFraisService.svc/auth/setSession/", "/Portal/" })]
    public class SplashActivity : FormsApplicationActivity, ICameraResultHandler, IThemableView
    {
        // Stays null until LoadApplication in OnCreate, which is why CheckForAppLink reaches it
        // through a null-conditional call.
        private Xamarin.Forms.Application _application;
        private XamlForms.SplashPage _splashPage;
        // Reads Intent only when invoked, so the link that gets checked is whichever intent the
        // activity holds at that moment.
        private Func<bool> navigateToDeeplink;

        // Static, so it is shared by every instance; with a count of one, a second OnCreate that
        // finds it taken skips the whole startup.
        static SemaphoreSlim singleLaunchSemaphore = new SemaphoreSlim(1, 1);
        // Stays null unless the launching intent is a send action carrying a stream URI.
        Func<Task> handleSharedImage;

        public virtual Invoice InvoiceToAttachPictureTo { get; set; }

        // Each read returns a new file, named after the current invoice's Id, inside the temp
        // pictures folder, which is created if needed. InvoiceToAttachPictureTo must already be
        // set.
        public Java.IO.File InvoiceTempPicture
        {
            get
            {
                return new Java.IO.File(
                    pathname: com.quadeVo.Image.ImageTools.CreateTempPicturesDirIfNeeded(this, true),
                    child: InvoiceToAttachPictureTo.Id.ToString());
            }
        }

        // Returns false unless the intent is a view action with non-blank data. Otherwise it
        // forwards the URI to the Forms app and returns true, even when _application is still null
        // and nothing receives the link.
        bool CheckForAppLink(android.Content.Intent intent)
        {
            var action = intent.Action;
            var uri = intent.DataString;

            if (android.Content.Intent.ActionView != action || string.IsNullOrWhiteSpace(uri))
                return false;

            var url = new System.Uri(uri);
            this._application?.SendOnAppLinkRequestReceived(url);
            return true;
        }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A timeout of zero makes this return at once: true if the slot was free, false if
            // another startup already holds it.
            if (await singleLaunchSemaphore.WaitAsync(0))
            {
                try
                {
                    Logger.Trace("App Starting...", shouldDebugWriteline: true);

                    // The platform helpers and renderers are set up before Forms.Init, and
                    // Forms.Init runs before any Forms application object is built.
                    Xamarin.Essentials.Platform.Init(this, savedInstanceState);
                    HybridWebViewRenderer.Initialize();

                    Forms.SetFlags("SwipeView_Experimental");
                    Forms.Init(this, savedInstanceState);
                    Xamarin.Forms.Platform.Android.AppLinks.AndroidAppLinks.Init(this);

                    CarouselViewRenderer.Init();

                    SetFormsAppScreenSize();

                    navigateToDeeplink = () => CheckForAppLink(Intent);

                    // Initialize builds the view model, so it has to finish before XamlForms.App
                    // is created and before ViewModel.Current is used below.
                    await Initialize();

                    CreateNotificationChannel();

                    _application = new XamlForms.App();
                    LoadApplication(_application);

                    _splashPage = XamlForms.App.GetSplashPage();
                    // A launch from a notification tells TryLogin that it is not a splash start.
                    // If that login leaves the app unusable, a logout message is shown and startup
                    // stops there.
                    bool isFromNotification = Intent.GetBooleanExtra("KeyIsFromNotificationEvent", false);

                    TryLoginResult tryLoginResult = await ViewModel.Current.TryLogin(isFromSplash: !isFromNotification);

                    if (isFromNotification && tryLoginResult is object && !tryLoginResult.CanUseApp)
                    {
                        ViewModel.Current.LogoutMessage(
                            this, 
                            RunOnUiThread,
                            "login.error.failureTitle",
                            tryLoginResult.Message);
                        // The finally block still releases the semaphore on this path, but the
                        // activity is not finished here.
                        return;
                    }
                    
                    // The intent handling, the splash page work and Finish all run inside this
                    // task, which OnCreate awaits before releasing the semaphore.
                    await Task.Run(async () =>
                    {
                        // Navigation targets are stored before SplashPage_Loaded runs, so the
                        // splash page can read them.
                        await HandleIntent();

                        if (android.Content.Intent.ActionSend.Equals(Intent.Action) && Intent.Type != null)
                        {
                            android.Net.Uri imageUri = (android.Net.Uri)Intent.GetParcelableExtra(android.Content.Intent.ExtraStream);
                            if (imageUri != null)
                            {
                                // Only a delegate is stored here; SplashPage_Loaded decides
                                // whether and when the picture flow starts.
                                handleSharedImage = async () => await HandleImageUri(imageUri);
                            }
                        }

                        bool cancelSyncTask = Intent.GetBooleanExtra("NotificationNaviagtionSyncApplication", false);
                        await _splashPage.SplashPage_Loaded(navigateToDeeplink, cancelSyncTask, handleSharedImage);

                        Finish();
                    });
                }
                finally
                {
                    // Released only when the try block ends, which includes awaiting the started
                    // task; Task.Run unwraps the async lambda, so the release waits for
                    // HandleIntent and SplashPage_Loaded to finish.
                    singleLaunchSemaphore.Release();
                }

            }

        }

        // Forwards the resume event to Xamarin.Essentials with no intent.
        protected override async void OnResume()
        {
            base.OnResume();

            Xamarin.Essentials.Platform.OnResume(null);
        }

        // Starts a new invoice marked as coming from a picture, copies the shared image into the
        // cache, and opens the crop screen. The crop output path comes from InvoiceTempPicture, so
        // the invoice must be created first. The currently registered activity is used as the
        // context, not this splash activity.
        async Task HandleImageUri(android.Net.Uri imageUri)
        {
            var context = com.quadevo.bratera.BrateraApplication.GetCurrentActivity();

            InvoiceToAttachPictureTo = ViewModel.Current.GetNewInvoice(
                isFromPdf: false,
                isMileage: false,
                mission: null,
                fromPicture: true);

            InvoiceToAttachPictureTo.PhotoSource = PhotoSource.Application;

            var imagePath = await com.quadeVo.Image.ImageTools.CopyFileToCacheAndGetPath(context, imageUri, isCache: true);

            var intent = new Intent(context, typeof(com.quadeVo.CustomCamera.ImageCropper.CropActivity));
            intent.PutExtra("ImagePath", imagePath);
            intent.PutExtra("InvoicePhotoSource", InvoiceToAttachPictureTo.PhotoSource.ToString());
            intent.PutExtra("IsShared", true);
            intent.PutExtra("output", InvoiceTempPicture.Path);

            context.StartActivity(intent);
        }

        // Only the first valid target in this chain is stored. For example, if invoiceId holds a
        // valid GUID, a missionId extra is ignored; if invoiceId is present but does not parse,
        // missionId is checked next. A payment transaction may also carry a budget id, which is
        // then stored alongside it.
        async Task HandleIntent()
        {
            String invoiceId = Intent.GetStringExtra("invoiceId");
            String missionId = Intent.GetStringExtra("missionId");
            String missionOrderId = Intent.GetStringExtra("MissionOrderId");
            String employeeBudgetId = Intent.GetStringExtra("EmployeeBudgetId");
            String paymentTransactionId = Intent.GetStringExtra("PaymentTransactionId");
            String acceptInvitationUrl = Intent.GetStringExtra("BrateraCardAcceptInvitationUrl");
            String notificationCat = Intent.GetStringExtra("category");

            if (Intent.HasExtra("invoiceId") && Guid.TryParse(invoiceId, out var invoiceGuid))
            {
                ViewModel.InvoiceIdForNavigation = invoiceGuid;
            }
            else if (Intent.HasExtra("missionId") && Guid.TryParse(missionId, out var missionGuid))
            {
                ViewModel.MissionIdForNavigation = missionGuid;
            }
            else if (Intent.HasExtra("MissionOrderId") && Guid.TryParse(missionOrderId, out var missionOrderGuid))
            {
                ViewModel.MissionOrderIdForNavigation = missionOrderGuid;
            }
            else if (Intent.HasExtra("PaymentTransactionId") && Guid.TryParse(paymentTransactionId, out var employeeTransactionGuid))
            {
                ViewModel.EmployeeTransactionIdForNavigation = employeeTransactionGuid;
                if(Intent.HasExtra("EmployeeBudgetId") && Guid.TryParse(employeeBudgetId, out var employeeBudgetGuid))
                    ViewModel.EmployeeBudgetIdForNavigation = employeeBudgetGuid;
            }
            else if (Intent.HasExtra("EmployeeBudgetId") && Guid.TryParse(employeeBudgetId, out var employeeBudgetGuid))
                ViewModel.EmployeeBudgetIdForNavigation = employeeBudgetGuid;
            else if(Intent.GetBooleanExtra("BrateraCard.RequestFirstBudget", false))
                ViewModel.IsBrateraCardRequestFirstBudgetNavigation = true;
            else if (Intent.GetBooleanExtra("BrateraCard.AcceptInvitation", false))
            {
                // The accept-invitation flag is raised only when a non-blank invitation URL comes
                // with it; otherwise no navigation is set.
                if (!string.IsNullOrWhiteSpace(acceptInvitationUrl))
                {
                    ViewModel.IsBrateraCardAcceptInvitationNavigation = true;
                    ViewModel.BrateraCardAcceptInvitationUrl = ViewModel.Current.GetBrateraCardInvitationUri(acceptInvitationUrl);
                }
            }

            // Both flags are set only when a category is present, and an absent category leaves
            // any earlier values unchanged. For example, "BudgetNotificationCategory" followed by
            // any suffix counts as a card notification, while the workflow flag needs an exact
            // match.
            if (!string.IsNullOrWhiteSpace(notificationCat))
            {
                ViewModel.IsBrateraCardNotificationNavigation = notificationCat == "payment_notification"
                    || notificationCat.StartsWith("BudgetNotificationCategory")
                    || notificationCat.StartsWith("BrateraCardRequestFirstBudgetNotificationCategory")
                    || notificationCat.StartsWith("BrateraCardAcceptInvitationNotificationCategory");

                ViewModel.IsWorkflowNotificationNavigation = notificationCat == "WorkflowNotificationCategory";
            }

            // The id is stored before the cancel check because CancelNotificationIfNeeded reads it
            // from ViewModel; -1 means no id came with the intent.
            ViewModel.NotificationId = Intent.GetIntExtra("notificationId", -1);
            if (Intent.GetBooleanExtra("CancelNotificationImmediatelyKey", false))
            {
                CancelNotificationIfNeeded();
            }

            // Stores the raw intent action, so a launch from an app shortcut can be recognized
            // later.
            ViewModel.ShortcutAction = Intent.Action;
        }

        // The order matters here. Dialogs and the current activity are registered first, then
        // crash reporting, then the version name that goes into the client's user agent, and then
        // the view model. The theme observer and navigation service use ViewModel.Current, so they
        // come after it is constructed.
        async Task Initialize()
        {
            UserDialogs.Init(this);

            var device = new AndroidDevice(this, new com.quadevo.bratera.Utils.AndroidSentryHandler());
            com.quadevo.bratera.BrateraApplication.SetCurrentActivity(this);

            InitAppCenter(device);
            ViewModel.VersionName = ApplicationContext.PackageManager.GetPackageInfo(ApplicationContext.PackageName, 0).VersionName;

            // A company environment of its own, kept in the device's settings, gives the service address.
            var customEnvironment = NoteDeFraisPortable.Helpers.SerializationHelpers.FromSerializedString<Bratera.Service.Common.Model.Environment.CompanyOrPartnerEnvironment>(device.GetSetting(XamlForms.ApplicationSettings.CustomEnvironmentSettings));
            var brateraClient = new BrateraClient(BrateraClient.GetApiDefaultUrl(customEnvironment?.ServiceBaseUrl), null, $"Android-App-Mobile/{ViewModel.VersionName} (Android; {Android.OS.Build.VERSION.Release})");
            device.ApplicationContext = this.ApplicationContext;
            var storage = new NoteDeFraisPortable.Storage.PCLStorage();
            var localDataBase = new LocalDataBase(storage);
            // ViewModel.Current is read on the following lines, so this construction must come
            // before them; the local variable itself is not read again.
            var viewmodel = new ViewModel(new XamlForms.AppContainer(), brateraClient, localDataBase, device, new BrateraWebAuthenticator());

            ViewModel.Current.CompanyThemeHandler.ObserveThemeChanges(this);

            ViewModel.NavigationService = new AndroidNavigationService();

            await SetSplashScreenLogo();
        }

        // Starts analytics and crash reporting and attaches log files to every crash report.
        static void InitAppCenter(Bratera.Device.IDevice androidDevice)
        {
            Microsoft.AppCenter.AppCenter.Start("<app-center-app-secret>",
                                                typeof(Microsoft.AppCenter.Analytics.Analytics),
                                                typeof(Microsoft.AppCenter.Crashes.Crashes));

            Microsoft.AppCenter.Crashes.Crashes.GetErrorAttachments = (report) =>
            {
                return ViewModelHelpers.GetErrorAttachmentsFromLogs();
            };

#pragma warning disable CS4014
            androidDevice.AppCenterSetUserId(string.Empty);
#pragma warning restore CS4014
            androidDevice.SetMobileInstallId();
        }

        // Returning false keeps the options menu from being shown on this screen.
        public override bool OnPrepareOptionsMenu(android.Views.IMenu menu)
        {
            return false;
        }



        // Notification channels exist only from API 26 (Android O), so older devices skip this
        // step.
        private void CreateNotificationChannel()
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= (Build.VERSION_CODES.O))
            {
                var channel = new Android.App.NotificationChannel("bratera_notifications", "Bratera", Android.App.NotificationImportance.High);
                channel.EnableLights(true);
                channel.LightColor = 2131099972;

                var notificationManager = (Android.App.NotificationManager)GetSystemService(Context.NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }
        }

        /// <summary>
        /// As async, make sure to await it to know when is done to avoid writing in the default drawable
        /// </summary>
        async Task SetSplashScreenLogo()
        {
            // There are three fallbacks to the default drawable: no stream, a stream that does not
            // decode to a bitmap, or any exception, which is also reported.
            var stream = await ViewModel.Current.GetCustomLogoStream();

            if (stream != null)
            {
                try
                {
                    Bitmap splashScreenLogoBitmap = await BitmapFactory.DecodeStreamAsync(stream);

                    if(splashScreenLogoBitmap != null)
                    {
                        // A custom logo swaps in a dedicated layout on a white background. The
                        // extra mention image is shown only in the grey-label context.
                        SetContentView(Resource.Layout.splash_screen_layout);
                        Window.DecorView.SetBackgroundColor(android.Graphics.Color.White);
                        ImageView splashScreen = FindViewById<ImageView>(Resource.Id.image_splash_screen);
                        splashScreen.SetImageBitmap(splashScreenLogoBitmap);
                        FindViewById<ImageView>(Resource.Id.splash_screen_teldelix_mention).Visibility = ViewModel.Current.CompanyThemeHandler.IsGreyLabelContext ? android.Views.ViewStates.Visible : android.Views.ViewStates.Gone;
                    }
                    else
                    {
                        SetDefaultSplashScreenDrawble();
                    }
                }
                catch (Exception ex)
                {
                    ViewModel.AppCenterReportException(ex);
                    SetDefaultSplashScreenDrawble();
                }
            }
            else
            {
                SetDefaultSplashScreenDrawble();
            }
        }

        private void SetDefaultSplashScreenDrawble()
        {
            Window.SetBackgroundDrawableResource(Resource.Drawable.logo_splash);
        }

        // Both this and OnDestroy stop the theme observation registered in Initialize, so a
        // finished splash no longer receives theme changes.
        public override void FinishActivity(int requestCode)
        {
            base.FinishActivity(requestCode);
            ViewModel.Current.CompanyThemeHandler.IgnoreThemeChanges(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel.Current.CompanyThemeHandler.IgnoreThemeChanges(this);
        }

        // Converts physical pixels to density-independent units and truncates them. For example,
        // 2340 px at density 2.75 gives 850.
        private void SetFormsAppScreenSize()
        {
            XamlForms.App.ScreenHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            XamlForms.App.ScreenWidth = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
        }

        // A null theme is ignored; otherwise the theme is applied to this activity.
        public void ApplyTheme(CompanyTheme companyTheme)
        {
            if (companyTheme is null)
            {
                return;
            }

            this.ApplyThemeOnActivity(companyTheme);
        }

        private void CancelNotificationIfNeeded()
        {
            // Does nothing without an id. After cancelling it resets the id to -1, so a second
            // call has no effect.
            if (ViewModel.NotificationId == -1) return;

            var notificationManager = (Android.App.NotificationManager)GetSystemService(NotificationService);
            notificationManager.Cancel(ViewModel.NotificationId);
            ViewModel.NotificationId = -1;
        }
    }
}
