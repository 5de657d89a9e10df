/*
 * The app's main screen after login: a navigation drawer plus one content fragment in
 * content_frame, with action-bar items created in code whose visibility follows the current
 * fragment's class name. OnCreate wires the view model's refresh callbacks, fills the drawer
 * header and items from the user's rights, picks the first fragment and asks for permissions.
 * OnStart then syncs (unless a camera result just cleared shouldSync), handles push navigation,
 * any delegation switch and the manager badge. Page changes go through SwitchContent and
 * ShowContent, which compare class names with the CurrentFragment*Name constants. Camera and
 * export results return through OnActivityResult, which reads the static invoice and mission
 * fields set before launching.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;
using com.quadeVo.Image;
using com.quadevo.bratera;
using com.quadevo.bratera.Fragments;
using com.quadevo.bratera.PushNotifications;
using com.quadevo.bratera.Utils.CustomWidgets;
using Bratera.Foundations.DotNetExtensions;
using Java.IO;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Mono.Data.Sqlite;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Mobile.Utils;
using ThemableViews;
using Fragment = AndroidX.Fragment.App.Fragment;
using MenuItem = Android.Views.IMenuItem;
using Application = Android.App.Application;
using Environment = System.Environment;
using Exception = System.Exception;
using Uri = System.Uri;
// ReSharper disable AccessToStaticMemberViaDerivedType

namespace com.quadeVo.Fragments
{
    /// <summary>
    /// Portrait only; screen size and orientation changes are listed in ConfigurationChanges, so
    /// Android does not recreate the activity for them, and OnSaveInstanceState only matters for
    /// other recreations.
    /// </summary>
    [Activity(Theme = "@style/AppTheme.Bratera.SlidingMenu", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SlidingMenuActivity : AppCompatActivity, global::Android.Locations.ILocationListener, ICameraResultHandler, IThemableView
    {
        /// <summary>
        /// Static and volatile so the invoice chosen before the camera opens is still there when
        /// OnActivityResult runs, even if a new instance of this activity receives the result; read
        /// and written through InvoiceToAttachPictureTo.
        /// </summary>
        private static volatile NoteDeFraisPortable.Model.Invoice _invoiceToAttachPictureTo;
        /// <summary>
        /// Same pattern for the mission handed to ProcessActivityResultExportMission; the export
        /// callback in OnActivityResult resets it to null.
        /// </summary>
        private static volatile NoteDeFraisPortable.Model.Mission _missionBeingExported;

        /// <summary>
        /// Assigned only in GetLocation once its checks pass, even when the network provider ends
        /// up unused; OnPause and OnResume treat a non-null value as "updates were set up".
        /// </summary>
        private LocationManager locationManager;

        /// <summary>
        /// The fragment shown in content_frame; its class name drives action-bar icons, titles,
        /// back handling and option dispatch, so the code assumes it is set once OnCreate has run.
        /// </summary>
        private Fragment _content;
        private ProgressBar syncIndicator;

        /// <summary>
        /// Added in OnCreateOptionsMenu without item ids, so OnOptionsItemSelected tells them apart
        /// only by their localized titles; they stay null until that method runs.
        /// </summary>
        private IMenuItem actionBarAddIcone, actionBarDirectToCamera, actionBarWebStat, 
            actionBarEmailOcr, actionBarPerdiem, actionBarVehicleList, actionBarSocialNetwork;

        /// <summary>
        /// Compared with GetType().Name of fragment instances, so each must equal a fragment class
        /// name exactly; renaming one of those classes silently changes titles, icons and back
        /// handling.
        /// </summary>
        public const string CurrentFragmentInvoiceName = "InvoiceListFragment";
        public const string CurrentFragmentMissionName = "MissionListFragment";
        public const string CurrentFragmentSettingsName = "SettingsFragment";
        public const string CurrentFragmentMainName = "MainFragment";
        /// <summary>
        /// Filled lazily by the ConnectivityManager property on first read.
        /// </summary>
        private ConnectivityManager _connectivityManager;
        public string ApplicationName = "Bratera";
        /// <summary>
        /// Created in OnCreate, registered in every OnResume and unregistered in OnDestroy.
        /// </summary>
        private OrderedReceiver receiver;

        /// <summary>
        /// Set to false after a camera result so the next OnStart skips SyncData once; that OnStart
        /// sets it back to true.
        /// </summary>
        private bool shouldSync = true;

        private DrawerLayout drawerLayout;
        private global::Google.Android.Material.Navigation.NavigationView navigationView;
        /// <summary>
        /// Kept from InitializeNavigationView so SetupBadgeForManager can check its visibility; its
        /// action view holds the badge text.
        /// </summary>
        private IMenuItem menuManager;
        /// <summary>
        /// The badge inside menuManager's action view; SetupBadgeForManager sets its count and
        /// ApplyTheme tints its background.
        /// </summary>
        private TextView    textBadgeItemCount;


        public NoteDeFraisPortable.Model.Invoice InvoiceToAttachPictureTo
        {
            get => _invoiceToAttachPictureTo;
            set => _invoiceToAttachPictureTo = value;
        }

        /// <summary>
        /// Builds a new File on every read, in the temp pictures folder, named after the pending
        /// invoice's Id; InvoiceToAttachPictureTo must be set first or this throws.
        /// </summary>
        public File InvoiceTempPicture => new File(ImageTools.CreateTempPicturesDirIfNeeded(this), InvoiceToAttachPictureTo.Id.ToString());

        public NoteDeFraisPortable.Model.Mission MissionBeingExported
        {
            get => _missionBeingExported;
            set => _missionBeingExported = value;
        }

        public SlidingMenuActivity()
        {
        }

        /// <summary>
        /// Passed as a callback to ImageTools.SaveDataFromPdfFile from OnActivityResult: it copies
        /// the picked PDF into the file created for the invoice's image, then hands the invoice to
        /// AddNewInvoiceFromPictureAndSync as an imported photo.
        /// </summary>
        public async Task DoCreateInvoiceFromPdfFile(NoteDeFraisPortable.Model.Invoice invoice, string filePath, bool? doSplit, NoteDeFraisPortable.Model.GpsData gpsData)
        {
            // The stream from CreateImageFileAndGetStream is the copy destination; the using block
            // closes it before the invoice is added, so the file is complete when the sync reads
            // it.
            using (var fileStream =
                await NoteDeFraisPortable.Model.ViewModel.Current.CreateImageFileAndGetStream(invoice.Id, null))
                await NoteDeFraisPortable.Model.ViewModel.Current.CopyStreamToFile(fileStream, filePath);

            invoice.PhotoVersion = 0;

            // RunOnUiThread is handed over so the view model can post UI updates back to this
            // activity; doSplit is forwarded unchanged and the call is not awaited.
            NoteDeFraisPortable.Model.ViewModel.Current.AddNewInvoiceFromPictureAndSync(invoice, gpsData,
                RunOnUiThread, NoteDeFraisPortable.Model.PhotoSource.Imported, this, false, doSplit);
        }

        /// <summary>
        /// Order matters here: the view model check first, then callbacks, layout, toolbar, drawer,
        /// theme observer, initial fragment, receiver, permissions, shortcuts, Intercom and the
        /// rooted-device check.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //restart app
            if (NoteDeFraisPortable.Model.ViewModel.Current == null)
            {
                // Every later step reads ViewModel.Current, so without it the app is restarted and
                // setup stops here.
                BrateraApplication.RestartApp(this);
                return;
            }

            // Lets shared code rebuild the drawer items; wrapped in RunOnUiThread because the
            // caller may run on any thread.
            NoteDeFraisPortable.Model.ViewModel.Current.RefreshSlidingMenu = () => RunOnUiThread(() => { InitializeNavigationView(); });

            // Re-evaluates only the two card items, on the main thread; returns quietly when the
            // drawer or either item is not there yet.
            NoteDeFraisPortable.Model.ViewModel.Current.RefreshPaymentMenuItems = async () =>
            {
                await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    IMenu menu = navigationView?.Menu;
                    IMenuItem menuVirtualCards = menu?.FindItem(Resource.Id.menu_virtualCards);
                    IMenuItem menuBrateraCards = menu?.FindItem(Resource.Id.menu_bratera_cards);
                    if (menuVirtualCards == null || menuBrateraCards == null)
                        return;

                    await SetVirtualCardItemsVisible(menuVirtualCards, menuBrateraCards, NoteDeFraisPortable.Model.ViewModel.Current.IsDelegatedMode());
                });
            };

            // The views below only exist after SetContentView; InitialzeHeaderAndFooterMenu and
            // InitializeNavigationView rely on navigationView being found here.
            SetContentView(Resource.Layout.sliding_menu);
            syncIndicator = FindViewById<ProgressBar>(Resource.Id.sync_indicator);
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            navigationView = FindViewById<global::Google.Android.Material.Navigation.NavigationView>(Resource.Id.navigation_view);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            // Before Lollipop a custom drawer icon replaces the default up arrow.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.menu_ic);
            }

            // Sets the accessibility label of the home button that opens the drawer.
            SupportActionBar.SetHomeActionContentDescription(new Java.Lang.String(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.Menu")));

            InitialzeHeaderAndFooterMenu();
            InitializeNavigationView();

            //Company Design
            NoteDeFraisPortable.Model.ViewModel.Current.CompanyThemeHandler.ObserveThemeChanges(this);
            // Runs after SetSupportActionBar because it sets the action bar's title and elevation.
            GetFragmentToDisplay(savedInstanceState);

            // Only created here; registration with the remote-notice channel happens in OnResume.
            receiver = new OrderedReceiver();

            // When coarse location is already granted this starts location updates at once.
            AskForPermissions();
            // May open the camera or another activity straight away when the app was started from
            // a shortcut.
            ProcessShortcutActionsIfAny();

            InitIntercom();

            NoteDeFraisPortable.Model.ViewModel.Current.Device.CheckJailbrokenOrRootedDevice(false, this);
        }

        protected override async void OnStart()
        {
            // Marks this as the application's current activity before the base call and the
            // awaited steps that may show dialogs on it.
            BrateraApplication.SetCurrentActivity(this);
            base.OnStart();

            // False means a camera result was just handled: this start skips the sync and re-arms
            // it for the next one.
            if (shouldSync)
            {
                bool shouldForceDisplayLoadingScreen = false;
                // The extra is removed after reading so a later OnStart with the same Intent does
                // not force the loading screen again.
                if (Intent != null && Intent.HasExtra("ShouldForceDisplayLoadingScreen"))
                {
                    shouldForceDisplayLoadingScreen = Intent.GetBooleanExtra("ShouldForceDisplayLoadingScreen", false);
                    Intent.RemoveExtra("ShouldForceDisplayLoadingScreen");
                }

                await SyncData(shouldForceDisplayLoadingScreen);
            }
            else
            {
                shouldSync = true;
            }

            // Runs after the sync so push navigation sees the refreshed data.
            await NoteDeFraisPortable.Model.ViewModel.Current.NavigateOnPushNotification(RunOnUiThread, this);

            CancelNotification();

            // Awaited before DoSwapUserIfNeeded, which calls SetDelegatedAccess again to get the
            // list of delegations.
            await NoteDeFraisPortable.Model.ViewModel.Current.SetDelegatedAccess();

            await DoSwapUserIfNeeded();

            // Not awaited; the badge appears when its request finishes.
            SetupBadgeForManager();

            // When the user has cards but the card is not loaded yet, reruns the card item check
            // set up in OnCreate.
            if (NoteDeFraisPortable.Model.ViewModel.Current.BrateraCard == null && NoteDeFraisPortable.Model.ViewModel.Current.UserHasBrateraCards())
            {
                NoteDeFraisPortable.Model.ViewModel.Current.RefreshPaymentMenuItems?.Invoke();
            }
        }


        /// <summary>
        /// Switches into the delegation named by the "delegationOwnerId" extra, which stays on the
        /// Intent so this is checked on each OnStart. It stops silently when the extra is blank or
        /// not a Guid, names the current user, the app is already in delegated mode, or no
        /// delegation matches. Example: an extra parsing to owner G with a delegation whose
        /// Owner_Id is G switches to that delegation's User_Id and Id inside the current user's
        /// company.
        /// </summary>
        private async Task DoSwapUserIfNeeded()
        {
            if (Intent.HasExtra("delegationOwnerId"))
            {
                string delegationOwnerIdStr = Intent.GetStringExtra("delegationOwnerId");
                if (string.IsNullOrWhiteSpace(delegationOwnerIdStr))
                {
                    return;
                }

                // When User is null the right side is a null Guid?, so Equals is false and the
                // check moves on to the delegated-mode test.
                if (!Guid.TryParse(delegationOwnerIdStr, out Guid delegatedOwnerId)
                  || delegatedOwnerId.Equals(NoteDeFraisPortable.Model.ViewModel.Current?.User?.Id)
                  || NoteDeFraisPortable.Model.ViewModel.Current.IsDelegatedMode())
                {
                    return;
                }

                var delegatedInformation = await NoteDeFraisPortable.Model.ViewModel.Current.SetDelegatedAccess();
                if (delegatedInformation.IsNullOrEmpty())
                {
                    //No access found for this user
                    return;
                }

                // Null entries are skipped and the first match wins if several delegations share
                // the owner.
                var delegatedUser = delegatedInformation.FirstOrDefault(d => d != null && delegatedOwnerId.Equals(d.Owner_Id));
                if (delegatedUser == null)
                {
                    //No access found for this user
                    return;
                }

                await NoteDeFraisPortable.Model.ViewModel.Current.SwitchUser(NoteDeFraisPortable.Model.ViewModel.Current.User.Company_Id, delegatedUser.User_Id, delegatedUser.Id);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Location updates are only registered for non-Elrivio clients, and RemoveUpdates can
            // throw, so failures are reported instead of breaking the pause.
            if (!NoteDeFraisPortable.Model.ViewModel.Current.IsElrivioClient() && locationManager != null)
            {
                try
                {
                    locationManager.RemoveUpdates(this);
                }
                catch (Java.Lang.Exception ex)
                {
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterReportException(ex);
                }
            }
        }

        /// <summary>
        /// Rebuilds each top-level drawer title as a SpannableString with the app font over its
        /// whole length; items inside submenus are not reached because only Menu.GetItem over
        /// Menu.Size() is walked.
        /// </summary>
        private void SetNavigationViewFont(global::Google.Android.Material.Navigation.NavigationView navigationView)
        {
            Typeface typeface = ViewExtensions.GetFont(this);

            for (int i = 0; i < navigationView.Menu.Size(); i++)
            {
                MenuItem item = navigationView.Menu.GetItem(i);
                if (item != null)
                {
                    string menuItemText = item.TitleFormatted.ToString();
                    SpannableString s = new SpannableString(menuItemText);
                    s.SetSpan(new CustomTypefaceSpan(typeface), 0, menuItemText.Length, 0);
                    item.SetTitle(s);
                }
            }
        }

        /// <summary>
        /// Fills the drawer header (header view 0) with the current user's name, company and email
        /// in the app font, and shows the corporation icon only in delegated mode.
        /// </summary>
        private void InitialzeHeaderAndFooterMenu()
        {
            Typeface typeface = ViewExtensions.GetFont(this);

            View headerView = navigationView.GetHeaderView(0);
            TextView UserTextView = headerView.FindViewById<TextView>(Resource.Id.sidebarUserName);
            TextView senderName = headerView.FindViewById<TextView>(Resource.Id.tv_associatedCompany);
            LinearLayout companySwitcher = headerView.FindViewById<LinearLayout>(Resource.Id.cl_csElements);
            TextView senderEmail = headerView.FindViewById<TextView>(Resource.Id.sidebarSenderEmail);
            ImageView ivCorporation = headerView.FindViewById<ImageView>(Resource.Id.iv_corporation);
            // Single-company users see no company name and the company switcher row stops reacting
            // to taps.
            if (!NoteDeFraisPortable.Model.ViewModel.Current.HasMultiCompany())
            {
                senderName.Visibility = ViewStates.Gone;
                companySwitcher.Clickable = false;
            }

            UserTextView.Text = NoteDeFraisPortable.Model.ViewModel.Current.User.FullName;
            // The company name is set even when its view is hidden.
            senderName.Text = NoteDeFraisPortable.Model.ViewModel.Current.User.Company.Name;
            senderEmail.Text = NoteDeFraisPortable.Model.ViewModel.Current.User.Mail;

            UserTextView.SetTypeface(typeface, TypefaceStyle.Bold);
            senderName.SetTypeface(typeface, TypefaceStyle.Normal);
            senderEmail.SetTypeface(typeface, TypefaceStyle.Normal);

            ivCorporation.Visibility = NoteDeFraisPortable.Model.ViewModel.Current.IsDelegatedMode() ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Reads and clears the static ShortcutAction, then opens the camera, the add-invoice form
        /// or the add-mileage form for the matching action; the version check means this only runs
        /// above API 23.
        /// </summary>
        private void ProcessShortcutActionsIfAny()
        {
            //process shortcut actions if any
            if (Build.VERSION.SdkInt > BuildVersionCodes.M) //Max API for shortcuts
            {
                string action = NoteDeFraisPortable.Model.ViewModel.ShortcutAction;
                // Cleared before dispatch so a recreated activity does not repeat the same
                // shortcut.
                NoteDeFraisPortable.Model.ViewModel.ShortcutAction = null;

                // Matching ignores case; a null or unknown action does nothing.
                if ("com.quadevo.quadevo.fastscan".Equals(action, StringComparison.OrdinalIgnoreCase))
                {
                    TakePictureWithNewInvoice();
                }
                else if ("com.quadevo.quadevo.addinvoice".Equals(action, StringComparison.OrdinalIgnoreCase))
                {
                    var intent = new Intent(this, typeof(AddInvoiceActivity));
                    StartActivity(intent);
                }
                else if ("com.quadevo.quadevo.addmileage".Equals(action, StringComparison.OrdinalIgnoreCase))
                {
                    var intent = new Intent(this, typeof(AddMileageActivity));
                    StartActivity(intent);
                }
            }
        }

        /// <summary>
        /// Gathers every missing permission into one request with code MultiplePermission, answered
        /// in OnRequestPermissionsResult. Below API 23 there are no runtime permissions, so
        /// location starts directly for clients where IsElrivioClient() is false.
        /// </summary>
        private void AskForPermissions()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                var permissionsToAsk = new HashSet<string>(); //removes duplicates

                if (!NoteDeFraisPortable.Model.ViewModel.Current.IsElrivioClient())
                {
                    bool coarseLocationAllowed = CheckSelfPermission(global::Android.Manifest.Permission.AccessCoarseLocation) == global::Android.Content.PM.Permission.Granted;
                    bool fineLocationAllowed = CheckSelfPermission(global::Android.Manifest.Permission.AccessFineLocation) == global::Android.Content.PM.Permission.Granted;
                    // Granted coarse location starts updates now; a missing fine permission is
                    // still requested alongside.
                    if (coarseLocationAllowed)
                    {
                        GetLocation();
                    }
                    else
                    {
                        permissionsToAsk.Add(global::Android.Manifest.Permission.AccessCoarseLocation);
                    }

                    if (!fineLocationAllowed)
                    {
                        permissionsToAsk.Add(global::Android.Manifest.Permission.AccessFineLocation);
                    }
                }

                // Notification, camera and storage checks apply to every client, unlike the
                // location checks above.
                if (!CustomCamera.ImageCropper.Util.IsNotificationPermissionGranted(this))
                {
                    permissionsToAsk.Add(global::Android.Manifest.Permission.PostNotifications);
                }

                if (!CustomCamera.ImageCropper.Util.IsCameraPermissionGranted(this))
                {
                    permissionsToAsk.Add(global::Android.Manifest.Permission.Camera);
                }

                if (!CustomCamera.ImageCropper.Util.IsStoragePermissionGranted(this))
                {
                    //On android 13, we need to ask permanently access to image (not only in a window), so we apply the 2 permissions
                    permissionsToAsk.Add(global::Android.Manifest.Permission.ReadExternalStorage);
                    permissionsToAsk.Add(global::Android.Manifest.Permission.ReadMediaImages);
                }

                // Nothing missing means no permission dialog is shown.
                if (permissionsToAsk.Count != 0)
                {
                    RequestPermissions(permissionsToAsk.ToArray(), Constants.MultiplePermission);
                }
            }
            else if (!NoteDeFraisPortable.Model.ViewModel.Current.IsElrivioClient())
            {
                GetLocation();
            }
        }

        /// <summary>
        /// When IsElrivioClient() is false, each granted location permission of the multiple
        /// request starts GetLocation, and every other entry, denied location included, goes to
        /// ShowErrorMessageCameraStoragePermission with the full request code. For other clients
        /// every entry goes to that method.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            if (!NoteDeFraisPortable.Model.ViewModel.Current.IsElrivioClient())
            {
                // Compares only the low 8 bits of the code: 0x10105 & 0xff gives 0x05.
                var requestCodePermission = requestCode & 0xff;
                int index = 0;
                foreach (string permission in permissions)
                {
                    if (requestCodePermission == Constants.MultiplePermission)
                    {
                        if (permission == global::Android.Manifest.Permission.AccessCoarseLocation || permission == global::Android.Manifest.Permission.AccessFineLocation)
                        {
                            // index moves in step with permissions so grantResults[index] belongs
                            // to the current permission; with coarse and fine both granted
                            // GetLocation runs twice.
                            if (grantResults[index] == global::Android.Content.PM.Permission.Granted)
                            {
                                GetLocation();
                                index++;
                                continue;
                            }
                        }
                    }

                    CustomCamera.ImageCropper.Util.ShowErrorMessageCameraStoragePermission(requestCode, permission, this);
                    index++;
                }
                return;
            }

            foreach (string permission in permissions)
            {
                CustomCamera.ImageCropper.Util.ShowErrorMessageCameraStoragePermission(requestCode, permission, this);
            }
        }

        /// <summary>
        /// Starts network-provider location updates for this activity when IsElrivioClient() is
        /// false, the company settings allow GPS and the user has UseGps on. Updates are asked for
        /// at most every 10000 ms and 10 m of movement and arrive in OnLocationChanged; if the
        /// provider is missing or disabled nothing is requested.
        /// </summary>
        private void GetLocation()
        {
            if (!NoteDeFraisPortable.Model.ViewModel.Current.IsElrivioClient() && global::Bratera.Helpers.SettingsHelpers.CanUseGps(NoteDeFraisPortable.Model.ViewModel.Current.CompanySettings) && NoteDeFraisPortable.Model.ViewModel.Current.User.UseGps)
            {
                // locationManager is set even when no provider is used, which makes OnResume call
                // this method again.
                locationManager = GetSystemService(LocationService) as LocationManager;
                var locationProviders = locationManager.AllProviders;
                if (locationProviders.Contains(LocationManager.NetworkProvider) && locationManager.IsProviderEnabled(LocationManager.NetworkProvider))
                {
                    locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, 10000, 10, this);
                }
            }
        }

        /// <summary>
        /// Restores the fragment stored under "_content" by OnSaveInstanceState; without one it
        /// picks a new page and flattens the action bar above Lollipop. Either way content_frame is
        /// then replaced with it.
        /// </summary>
        private void GetFragmentToDisplay(Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                _content = SupportFragmentManager.GetFragment(savedInstanceState, "_content");
            }

            if (_content == null)
            {
                if (Build.VERSION.SdkInt > BuildVersionCodes.Lollipop)
                {
                    SupportActionBar.Elevation = 0;
                }

                SetFragmentContent();
            }

            // A plain Commit is used because this runs inside OnCreate, before any instance state
            // is saved.
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, _content).Commit();
        }

        /// <summary>
        /// Users who cannot add invoices land on DefaultdelegatedFragment, others on the invoice
        /// list; only _content and the title change, the caller commits the fragment.
        /// </summary>
        public void SetFragmentContent()
        {
            if (!NoteDeFraisPortable.Model.ViewModel.Current.HasAccessToAddInvoice())
            {
                _content = new DefaultdelegatedFragment();
                SupportActionBar.Title = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("list.user.delegatedAccess");
            }
            else
            {
                _content = new InvoiceListFragment();
                SupportActionBar.Title = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.invoice");
            }
        }

        /// <summary>
        /// On first load (no categories or no extended missions) or when forced, opens
        /// LoadingScreenActivity instead of syncing here; otherwise it awaits a sync. The
        /// FirstListInvoice popup is requested in both cases.
        /// </summary>
        private async Task SyncData(bool shouldForceDisplayLoadingScreen)
        {
            if (NoteDeFraisPortable.Model.ViewModel.Current != null)
            {
                if (NoteDeFraisPortable.Model.ViewModel.Current.Categories.IsNullOrEmpty() || NoteDeFraisPortable.Model.ViewModel.Current.ExtendedMissions.IsNullOrEmpty() || shouldForceDisplayLoadingScreen)
                {
                    StartActivity(new Intent(this, typeof(LoadingScreenActivity)));
                }
                else
                {
                    await NoteDeFraisPortable.Model.ViewModel.Current.Sync(RunOnUiThread, this);
                }
                //Not awaited because it should not block any loading
                NoteDeFraisPortable.Model.ViewModel.Current.Device.ShowUserExperiencePopUp("FirstListInvoice", null, null, this);
            }
        }

        protected override void OnResume()
        {
            BrateraApplication.SetCurrentActivity(this);
            // Registered on every resume; OnDestroy unregisters it.
            ViewExtensions.RegisterToRemoteNotice(this, receiver);
            // Location updates removed in OnPause are requested again when they had been started.
            if (locationManager != null) GetLocation();
            base.OnResume();
        }

        protected override void OnDestroy()
        {
            // Runs first so the application's current activity does not keep pointing to this
            // destroyed one.
            ClearReferences();
            NoteDeFraisPortable.Model.ViewModel.Current.CompanyThemeHandler.IgnoreThemeChanges(this);
            // Any failure while unregistering is ignored so base.OnDestroy always runs.
            try
            {
                if (receiver != null)
                {
                    ViewExtensions.UnRegisterFromRemoteNotice(this, receiver);
                }
            }
            catch (System.Exception)
            {
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Clears the application's current activity only if it is still this one, so a newer
        /// activity set in its own OnStart or OnResume is kept.
        /// </summary>
        private void ClearReferences()
        {
            var currentActivity = BrateraApplication.GetCurrentActivity();
            if (this == currentActivity)
            {
                BrateraApplication.SetCurrentActivity(null);
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Stores the content fragment so GetFragmentToDisplay can get it back after
            // recreation.
            SupportFragmentManager.PutFragment(outState, "_content", _content);
        }

        
        /// <summary>
        /// Gate for every page change: leaving a visible, modified settings page asks for
        /// confirmation, where yes shows the new page and no keeps the settings; in all other cases
        /// the page is shown directly. First throws if no settings fragment is in the fragment
        /// manager.
        /// </summary>
        public void SwitchContent(Fragment fragment)
        {
            //Test if there are any changes in progress before switching menu
            if (_content.GetType().Name == CurrentFragmentSettingsName && fragment.GetType().Name != _content.GetType().Name
                                                                      && SupportFragmentManager.Fragments.First(f => f != null && f.GetType().Name.Equals(CurrentFragmentSettingsName, StringComparison.OrdinalIgnoreCase)) is SettingsFragment settingsFragment)
            {
                if(settingsFragment.IsVisible && settingsFragment.IsModified())
                {
                    // open confirm dialog
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.ShowChoiceMessage(
                        NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString(
                            "setting.form.edit.cancelTitle"),
                        NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString(
                            "setting.form.edit.cancelBody"),
                        NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("choice.yes"),
                        NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("choice.no"), null,
                        this, () => { ShowContent(fragment); }, () => { });

                    return;
                }
            }

            ShowContent(fragment);
        }

        /// <summary>
        /// Picking the page already shown only toggles the drawer. A new page starts a sync without
        /// awaiting it, replaces content_frame, refreshes the action-bar items and sets the title
        /// from the class name; pages other than the three named ones keep the previous title.
        /// </summary>
        public void ShowContent(Fragment fragment)
        {
            if (fragment.GetType().Name != _content.GetType().Name)
            {
                SyncData(false);
                _content = fragment;

                // CommitAllowingStateLoss lets this run from dialog callbacks or drawer taps even
                // after instance state was saved, where Commit would throw.
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment)
                    .CommitAllowingStateLoss();
                VerifyActionBarIcons();
                if (Build.VERSION.SdkInt > BuildVersionCodes.Lollipop)
                {
                    SupportActionBar.Elevation = 0;
                }
                
                switch (fragment.GetType().Name)
                {
                    case CurrentFragmentInvoiceName:
                        SupportActionBar.Title = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.invoice");

                        // The FirstValidInvoice popup is only offered once FirstListInvoice has
                        // been recorded and at least one invoice is validated.
                        if (NoteDeFraisPortable.Model.ViewModel.Current.ExtendedInvoices.Count(m => m.State == NoteDeFraisPortable.Model.InvoiceState.Validated) > 0
                         && NoteDeFraisPortable.Model.ViewModel.Current.Device.GetSetting("FirstListInvoice") != null)
                        {
                            NoteDeFraisPortable.Model.ViewModel.Current.Device.ShowUserExperiencePopUp("FirstValidInvoice", null, null, this);
                        }

                        NoteDeFraisPortable.Model.ViewModel.Current.Device.ShowUserExperiencePopUp("FirstListInvoice", null, null, this);
                        break;
                    case CurrentFragmentMissionName:
                        SupportActionBar.Title = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.missions");
                        break;
                    case CurrentFragmentSettingsName:
                        SupportActionBar.Title = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.settings");
                        break;
                }
            }
            else
            {
                ToggleMenu();
            }
        }

        /// <summary>
        /// Sets action-bar item visibility for the current page. Example: on the invoice list, with
        /// mileage rights and per diem the user cannot edit on mobile, camera, vehicle list, email
        /// and per diem show while add is hidden; on settings the add item shows with the save icon
        /// and the others hide. Needs OnCreateOptionsMenu to have created the items.
        /// </summary>
        public void VerifyActionBarIcons()
        {
            if (_content == null)
            {
                actionBarDirectToCamera.SetVisible(false);
                actionBarAddIcone.SetVisible(false);
                actionBarWebStat.SetVisible(false);
                actionBarSocialNetwork.SetVisible(false);
                actionBarVehicleList.SetVisible(true);
                actionBarEmailOcr.SetVisible(true);
                actionBarPerdiem.SetVisible(true);
            }
            else
            {
                // Mission-order container users never see the add item, whatever the page.
                if (NoteDeFraisPortable.Model.ViewModel.Current.IsMissionOrderContainer())
                {
                    actionBarAddIcone.SetVisible(false);
                }
                else
                {
                    actionBarAddIcone.SetVisible(!_content.GetType().Name.Equals(CurrentFragmentInvoiceName, StringComparison.InvariantCultureIgnoreCase));
                }

                // On settings the same item acts as save; OnOptionsItemSelected still recognises
                // it by its "appBar.list.add" title.
                actionBarAddIcone.SetIcon(_content.GetType().Name == CurrentFragmentSettingsName ? Resource.Drawable.save_ic : Resource.Drawable.add_sign);
                actionBarDirectToCamera.SetVisible(_content.GetType().Name == CurrentFragmentInvoiceName);
                actionBarSocialNetwork.SetVisible(_content.GetType().Name == CurrentFragmentMainName);
                actionBarVehicleList.SetVisible(_content.GetType().Name == CurrentFragmentInvoiceName && NoteDeFraisPortable.Model.ViewModel.Current.UserCanAddMileage());
                actionBarEmailOcr.SetVisible(_content.GetType().Name == CurrentFragmentInvoiceName);
                actionBarPerdiem.SetVisible(_content.GetType().Name == CurrentFragmentInvoiceName && NoteDeFraisPortable.Model.ViewModel.Current.UserHasPerdiem() && !NoteDeFraisPortable.Model.ViewModel.Current.UserCanAddOrUpdatePerdiemFromMobile());
            }
        }

        /// <summary>
        /// True in delegated mode when the delegation grants invoice or mission rights but not the
        /// adding of invoices, so that the delegated default page is its home.
        /// </summary>
        public bool IsDelegationManagerOnly()
        {
            return NoteDeFraisPortable.Model.ViewModel.Current.IsDelegatedMode() && !NoteDeFraisPortable.Model.ViewModel.Current.HasAccessToAddInvoice() &&
                   (NoteDeFraisPortable.Model.ViewModel.Current.User.DelegatedUserRights.HasFlag(global::Bratera.Service.Common.ModelExtensions.UserRightsEnum.Invoice) 
                    || NoteDeFraisPortable.Model.ViewModel.Current.User.DelegatedUserRights.HasFlag(global::Bratera.Service.Common.ModelExtensions.UserRightsEnum.Mission));
        }

        /// <summary>
        /// Drawer item handler: invoices, missions and settings build a fragment that goes through
        /// SwitchContent; the other items open an activity, help, the account switch or the logout
        /// dialog. Each tap is tracked first, and the drawer is closed at the end, after an awaited
        /// account switch completes.
        /// </summary>
        public async void OnNavigationItemSelected(MenuItem item)
        {
            item.SetChecked(true);
            var menuActionId = item.ItemId;

            Fragment newFragment = null;

            switch (menuActionId)
            {
                case Resource.Id.menu_invoices:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_invoices");
                    newFragment = new InvoiceListFragment();
                    break;
                case Resource.Id.menu_missions:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_missions");
                    newFragment = new MissionListFragment();
                    break;
                case Resource.Id.menu_missions_order:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_missions_order");
                    StartActivity(new Intent(this, typeof(MissionsOrderListActivity)));
                    break;
                case Resource.Id.menu_manager:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_manager");
                    StartActivity(new Intent(this, typeof(CompanyMissionsActivity)));
                    break;
                case Resource.Id.menu_bratera_cards:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_bratera_cards");
                    StartActivity(new Intent(this, typeof(com.quadevo.bratera.Activities.Forms.Payment.BrateraCardActivity)));
                    break;
                case Resource.Id.menu_customize:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_customize");
                    StartActivity(new Intent(this, typeof(CustomizeActivity)));
                    break;
                case Resource.Id.menu_help:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_help");
                    // Intercom chat is used only above KitKat and when ShouldShowIntercom allows
                    // it; otherwise the localized help link opens in the browser.
                    if (Build.VERSION.SdkInt > BuildVersionCodes.Kitkat && NoteDeFraisPortable.Model.ViewModel.Current.ShouldShowIntercom())
                    {
                        ShowIntercomChat();
                    }
                    else
                    {
                        NoteDeFraisPortable.Model.ViewModel.NavigationService.NavigateToBrowser(new Uri(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("link.help")));
                    }
                    break;
                case Resource.Id.menu_settings:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_settings");
                    newFragment = new SettingsFragment();
                    break;
                case Resource.Id.menu_swapAccount:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_swapAccount");
                    // Account switching needs a network connection; without one an error message
                    // is shown and nothing changes.
                    if (NoteDeFraisPortable.Model.ViewModel.Current.Device.GetIsNetworkConnectionAvailable(NoteDeFraisPortable.Model.ViewModel.Current.Device.ApplicationContext))
                    {
                        // Outside delegated mode this opens the company list through a fresh
                        // AndroidNavigationService; in delegated mode with a DelegatedUserId it
                        // switches back to the user's own account in the same company and stores
                        // IsDelegateMode as false.
                        if (!NoteDeFraisPortable.Model.ViewModel.Current.IsDelegatedMode())
                        {
                            NoteDeFraisPortable.Model.ViewModel.NavigationService = new AndroidNavigationService();
                            NoteDeFraisPortable.Model.ViewModel.NavigationService.NavigateTo("CompaniesListPage");
                        }
                        else if(NoteDeFraisPortable.Model.ViewModel.Current.User.DelegatedUserId != null)
                        {
                            await NoteDeFraisPortable.Model.ViewModel.Current.SwitchUser(NoteDeFraisPortable.Model.ViewModel.Current.User.Company_Id);
                            NoteDeFraisPortable.Model.ViewModel.Current.Device.SetSetting("IsDelegateMode", false.ToString());
                        }
                    }
                    else
                    {
                        NoteDeFraisPortable.Model.ViewModel.Current.Device.ShowMessage(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("error"), NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("login.error.network"), this);
                    }
                    break;
                case Resource.Id.menu_about:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_about");
                    StartActivity(new Intent(this, typeof(AboutActivity)));
                    break;

                case Resource.Id.menu_virtualCards:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_virtualCards");
                    StartActivity(new Intent(this, typeof(com.quadevo.bratera.Activities.Forms.VirtualCardsActivity)));
                    break;

                case Resource.Id.menu_logout:
                    NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("MenuActivity.menu_logout");
                    OnLogOutMenuItemClick();
                    break;
            }

            if (newFragment != null)
            {
                SwitchContent(newFragment);
            }
            drawerLayout.CloseDrawers();
        }

        /// <summary>
        /// Named adapter from the NavigationView event to OnNavigationItemSelected, so
        /// InitializeNavigationView can unsubscribe it.
        /// </summary>
        private void OnNavigationViewItemSelected(object sender, global::Google.Android.Material.Navigation.NavigationView.NavigationItemSelectedEventArgs e) => OnNavigationItemSelected(e.MenuItem);

        /// <summary>
        /// Called from OnCreate and through RefreshSlidingMenu: sets every drawer title from
        /// localized strings, then shows items according to the current user's rights and mode, and
        /// finally applies the app font.
        /// </summary>
        private void InitializeNavigationView()
        {
            if (navigationView != null)
            {
                navigationView.BringToFront();
                // Each refresh runs this again, so the handler is removed before it is added: one tap fires once.
                navigationView.NavigationItemSelected -= OnNavigationViewItemSelected;
                navigationView.NavigationItemSelected += OnNavigationViewItemSelected;

                IMenu menu = navigationView.Menu;

                //Items set
                IMenuItem menuInvoice = menu.FindItem(Resource.Id.menu_invoices);
                IMenuItem menuMissionsList = menu.FindItem(Resource.Id.menu_missions);
                IMenuItem menuMissionsOrders = menu.FindItem(Resource.Id.menu_missions_order);
                IMenuItem menuVirtualCards = menu.FindItem(Resource.Id.menu_virtualCards);
                IMenuItem menuBrateraCards = menu.FindItem(Resource.Id.menu_bratera_cards);
                menuManager = menu.FindItem(Resource.Id.menu_manager);
                // Requires the menu_manager item to have an action view containing textViewBadge.
                textBadgeItemCount = menuManager.ActionView.FindViewById<TextView>(Resource.Id.textViewBadge);
                IMenuItem menuCustomize = menu.FindItem(Resource.Id.menu_customize);
                IMenuItem menuHelp = menu.FindItem(Resource.Id.menu_help);
                IMenuItem menuSettings = menu.FindItem(Resource.Id.menu_settings);
                IMenuItem menuSwap = menu.FindItem(Resource.Id.menu_swapAccount);
                IMenuItem menuAbout = menu.FindItem(Resource.Id.menu_about);
                IMenuItem menuLogout = menu.FindItem(Resource.Id.menu_logout);

                // A Budget card type gets the budgets title; SetVirtualCardItemsVisible may
                // replace this title once card data loads.
                var strResource = NoteDeFraisPortable.Model.ViewModel.Current.BrateraCardType() == NoteDeFraisPortable.Model.CardType.Budget ? "main.menu.budgets" : "main.menu.virtualCards";

                //Items name
                menuInvoice.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.invoice").GetFormattedText());
                menuMissionsList.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.missions").GetFormattedText());
                menuMissionsOrders.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.missionOrders").GetFormattedText());
                menuVirtualCards.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString(strResource).GetFormattedText());
                menuBrateraCards.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.brateraCards").GetFormattedText());
                menuManager.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.manager").GetFormattedText());
                menuCustomize.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.customize").GetFormattedText());
                menuHelp.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.help").GetFormattedText());
                menuSettings.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.settings").GetFormattedText());
                menuSwap.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.swapAccount").GetFormattedText());
                menuAbout.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.about").GetFormattedText());
                menuLogout.SetTitle(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.logOut").GetFormattedText());
                var isDelegatedMode = NoteDeFraisPortable.Model.ViewModel.Current.IsDelegatedMode();
                //Items visibility rules
                menuInvoice.SetVisible(NoteDeFraisPortable.Model.ViewModel.Current.HasAccessToAddInvoice());
                menuMissionsList.SetVisible(NoteDeFraisPortable.Model.ViewModel.Current.HasAccessToAddInvoice());
                menuMissionsOrders.SetVisible(NoteDeFraisPortable.Model.ViewModel.Current.HasMissionOrder(false));
                menuManager.SetVisible(NoteDeFraisPortable.Model.ViewModel.Current.IsManagerDelegationMode());
                // Not awaited; the two card items update when the card data arrives.
                SetVirtualCardItemsVisible(menuVirtualCards, menuBrateraCards, isDelegatedMode);

                menuCustomize.SetVisible(NoteDeFraisPortable.Model.ViewModel.Current.User.IsAdmin());
                menuHelp.SetVisible(true);
                menuSettings.SetVisible(!isDelegatedMode);
                // Account switch shows in delegated mode, for multi-company users, or when the
                // user has delegated accesses.
                menuSwap.SetVisible(isDelegatedMode || NoteDeFraisPortable.Model.ViewModel.Current.HasMultiCompany() ||
                                    NoteDeFraisPortable.Model.ViewModel.Current.HasDelegatedAccesses());
                menuAbout.SetVisible(true);

                // Runs last so every title set above receives the font span.
                SetNavigationViewFont(navigationView);
            }
        }

        /// <summary>
        /// In delegated mode both card items are hidden, after loading the card if the user has
        /// cards. Otherwise it waits for card data, shows the virtual cards item only when allowed,
        /// titled budgets when the user has cards and virtual cards otherwise, and shows the cards
        /// item only for an active card.
        /// </summary>
        private async Task SetVirtualCardItemsVisible(IMenuItem menuVirtualCards, IMenuItem menuBrateraCards, bool isDelegatedMode)
        {
            if (isDelegatedMode)
            {
                if (NoteDeFraisPortable.Model.ViewModel.Current.UserHasBrateraCards())
                {
                    await NoteDeFraisPortable.Model.ViewModel.Current.SetBrateraCardIfNeeded();
                }
                HideVirtualCardMenuItems(menuVirtualCards, menuBrateraCards);
                return;
            }

            //If first connexion for user, we need to wait the bratera menu item has donne a request to know if he has an bratera card
            await NoteDeFraisPortable.Model.ViewModel.Current.SetBrateraCardIfNeeded();
            var userCanSeeVirtualCardMenu = NoteDeFraisPortable.Model.ViewModel.Current.UserCanSeeVirtualCardsMenu();
            if (userCanSeeVirtualCardMenu)
            {
                var strResource = NoteDeFraisPortable.Model.ViewModel.Current.UserHasBrateraCards()
                    ? NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.budgets")
                    : NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.virtualCards");

                menuVirtualCards.SetTitle(strResource.GetFormattedText());
            }

            menuVirtualCards.SetVisible(userCanSeeVirtualCardMenu);
            menuBrateraCards.SetVisible(NoteDeFraisPortable.Model.ViewModel.Current.UserHasActiveBrateraCard());
        }

        private void HideVirtualCardMenuItems(IMenuItem menuVirtualCards, IMenuItem menuBrateraCards)
        {
            menuVirtualCards.SetVisible(false);
            menuBrateraCards.SetVisible(false);
        }

        /// <summary>
        /// Shows the manager badge only when that drawer item is visible and the user is a manager
        /// or validator; a true Item1 shows Item2 as an invariant-culture number, so 3 becomes "3",
        /// while false or null hides the badge.
        /// </summary>
        private async Task SetupBadgeForManager()
        {
            if (menuManager != null && menuManager.IsVisible)
            {
                if (NoteDeFraisPortable.Model.ViewModel.Current?.User != null && NoteDeFraisPortable.Model.ViewModel.Current.User.IsManagerOrValidator && textBadgeItemCount != null)
                {
                    var tupleInfo = await NoteDeFraisPortable.Model.ViewModel.Current.HasMissionsToValidate();
                    if (tupleInfo != null && tupleInfo.Item1)
                    {
                        textBadgeItemCount.Visibility = ViewStates.Visible;
                        textBadgeItemCount.Text = tupleInfo.Item2.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        textBadgeItemCount.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the six action items without ids; their localized titles are the keys
        /// OnOptionsItemSelected compares, so those strings must stay distinct. The first three
        /// show in the bar when there is room, the last three stay in the overflow menu.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            actionBarDirectToCamera = menu.Add(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("accessibility.invoice.list.camera"));
            actionBarDirectToCamera.SetShowAsAction(ShowAsAction.IfRoom);
            actionBarDirectToCamera.SetIcon(Resource.Drawable.camera);

            actionBarSocialNetwork = menu.Add(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("dashboard.socialNetwork.title"));
            actionBarSocialNetwork.SetShowAsAction(ShowAsAction.IfRoom);
            actionBarSocialNetwork.SetIcon(Resource.Drawable.social_media_ic);

            actionBarAddIcone = menu.Add(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.add"));
            actionBarAddIcone.SetShowAsAction(ShowAsAction.IfRoom);
            actionBarAddIcone.SetIcon(Resource.Drawable.add_sign);

            actionBarVehicleList = menu.Add(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.vehicleList"));
            actionBarVehicleList.SetShowAsAction(ShowAsAction.Never);
            actionBarVehicleList.SetIcon(Resource.Drawable.add_sign);


            actionBarEmailOcr = menu.Add(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.email"));
            actionBarEmailOcr.SetShowAsAction(ShowAsAction.Never);
            actionBarEmailOcr.SetIcon(Resource.Drawable.add_sign);

            actionBarPerdiem = menu.Add(NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.addPerdiem"));
            actionBarPerdiem.SetShowAsAction(ShowAsAction.Never);
            actionBarPerdiem.SetIcon(Resource.Drawable.add_sign);

            VerifyActionBarIcons();

            return true;
        }

        /// <summary>
        /// Dispatches action-bar taps by the current page's class name and the item's title. Add
        /// opens the invoice or mission form, or saves settings; email and per diem show alert
        /// dialogs; camera starts a scan on the invoice list; vehicle list opens from any page.
        /// Each path returns false.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var name = _content.GetType().Name;
            switch (item.ItemId)
            {
                // Home on the invoice list returns false at once, so other handlers such as the
                // fragment see the tap; elsewhere it toggles the drawer.
                case Android.Resource.Id.Home:
                    if (CurrentFragmentInvoiceName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return false;
                    }
                    ToggleMenu();
                    break;
            }

            if (name == CurrentFragmentInvoiceName)
            {
                if (item.TitleFormatted?.ToString() == NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.add"))
                {
                    Intent activityAjouterNotes = new Intent(this, typeof(AddInvoiceActivity));
                    StartActivity(activityAjouterNotes);
                }
            }

            if (name == CurrentFragmentInvoiceName)
            {
                //Action on email.
                if (item.TitleFormatted?.ToString() == NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.email"))
                {
                    var emailMessage = NoteDeFraisPortable.Model.ViewModel.Current.GetExpensesMailMessage();

                    ViewExtensions.DisplayAlertDialog(
                        NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.Ocr.title"),
                        NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("dialog.okButton"),
                        emailMessage);
                    NoteDeFraisPortable.Model.ViewModel.AppCenterTrackEvent("InvoicesList.MoreOptionsButton.EmailProcessing.Click");
                }
            }

            if (name == CurrentFragmentInvoiceName)
            {
                //Action on perdiem.
                if (item.TitleFormatted?.ToString() == NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.addPerdiem"))
                {
                    var emailMessage = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("invoice.perdiem.message");

                    ViewExtensions.DisplayAlertDialog(null,
                        NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("choice.ok"),
                        emailMessage);
                }
            }


            if (name == CurrentFragmentMissionName)
            {
                if (item.TitleFormatted?.ToString() == NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.add"))
                {
                    Intent activityAjouterNotes = new Intent(this, typeof(AddMissionActivity));
                    StartActivity(activityAjouterNotes);
                }
            }

            if (name.Equals(CurrentFragmentSettingsName, StringComparison.InvariantCultureIgnoreCase))
            {
                if (item.TitleFormatted?.ToString() == NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.add"))
                {
                    ((SettingsFragment)SupportFragmentManager.Fragments.First(f => f != null && f.GetType().Name.Equals(CurrentFragmentSettingsName, StringComparison.OrdinalIgnoreCase))).updateButton_Click();
                }
            }

            // The camera item acts only on the invoice list; the vehicle list branch below has no
            // page check.
            if (item.TitleFormatted?.ToString() == NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("accessibility.invoice.list.camera") && name == CurrentFragmentInvoiceName)
            {
                TakePictureWithNewInvoice();
                NoteDeFraisPortable.Model.ViewModel.AppCenterTrackEvent("Invoice.Add.SmartScan.Start");
            }

            //list list vehicle
            else if (item.TitleFormatted?.ToString() == NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("appBar.list.vehicleList"))
            {
                //Open list vehicle
                Intent activityCompteur = new Intent(this, typeof(VehicleListActivity));
                StartActivity(activityCompteur);
                NoteDeFraisPortable.Model.ViewModel.AppCenterTrackEvent("InvoicesList.MoreOptionsButton.VehicleList.Click");
            }

            return false;
        }
        /// <summary>
        /// Opens the start-side drawer when closed and closes it when open; the toggle event is
        /// tracked even without a drawer.
        /// </summary>
        public void ToggleMenu()
        {
            if (drawerLayout != null)
            {
                if (drawerLayout.IsDrawerOpen((int)GravityFlags.Start))
                {
                    drawerLayout.CloseDrawers();
                }
                else
                {
                    drawerLayout.OpenDrawer((int)GravityFlags.Start);
                }
            }

            NoteDeFraisPortable.Model.ViewModel.AppCenterTrackEvent("SideBar.ToggleMenu");
        }

        /// <summary>
        /// Hides all six action items at once; needs OnCreateOptionsMenu to have run.
        /// </summary>
        public void HideMenuItems()
        {
            actionBarAddIcone.SetVisible(false);
            actionBarDirectToCamera.SetVisible(false);
            actionBarEmailOcr.SetVisible(false);
            actionBarPerdiem.SetVisible(false);
            actionBarVehicleList.SetVisible(false);
            actionBarSocialNetwork.SetVisible(false);
        }

        /// <summary>
        /// Each handler looks up one social link key in the template constants for the user's
        /// language and opens that address in the browser.
        /// </summary>
        void TwitterLayout_Click(object sender, EventArgs e)
        {
            NoteDeFraisPortable.Model.ViewModel.NavigationService.NavigateToBrowser(new Uri(((IDictionary<string, object>)NoteDeFraisPortable.Constants.GetEmailTemplateConstants(NoteDeFraisPortable.Model.ViewModel.Current.User.Language))["Bratera.Twitter"].ToString()));
        }
        void LinkedInLayout_Click(object sender, EventArgs e)
        {
            NoteDeFraisPortable.Model.ViewModel.NavigationService.NavigateToBrowser(new Uri(((IDictionary<string, object>)NoteDeFraisPortable.Constants.GetEmailTemplateConstants(NoteDeFraisPortable.Model.ViewModel.Current.User.Language))["Bratera.LinkedIn"].ToString()));
        }
        void GoogleLayout_Click(object sender, EventArgs e)
        {
            NoteDeFraisPortable.Model.ViewModel.NavigationService.NavigateToBrowser(new Uri(((IDictionary<string, object>)NoteDeFraisPortable.Constants.GetEmailTemplateConstants(NoteDeFraisPortable.Model.ViewModel.Current.User.Language))["Bratera.Google+"].ToString()));
        }
        void FacebookLayout_Click(object sender, EventArgs e)
        {
            NoteDeFraisPortable.Model.ViewModel.NavigationService.NavigateToBrowser(new Uri(((IDictionary<string, object>)NoteDeFraisPortable.Constants.GetEmailTemplateConstants(NoteDeFraisPortable.Model.ViewModel.Current.User.Language))["Bratera.Facebook"].ToString()));
        }

        /// <summary>
        /// Only with a default mission: creates a new invoice, keeps it in the static field and
        /// opens the camera; the result comes back in OnActivityResult under CameraRequestCode.
        /// Without one, an exception event is reported and no camera opens.
        /// </summary>
        public void TakePictureWithNewInvoice()
        {
            if (NoteDeFraisPortable.Model.ViewModel.Current.IsDefaultMissionAvailable())
            {
                NoteDeFraisPortable.Model.ViewModel.AppCenterTrackEvent("Invoice.Add.SmartScan.Start.Track");
                InvoiceToAttachPictureTo = NoteDeFraisPortable.Model.ViewModel.Current.GetNewInvoice(false, false, null, true);
                BaseActivity.TakePicture(this, true, null, NoteDeFraisPortable.Model.FastScanType.Default, null);
            }
            else
            {
                NoteDeFraisPortable.Model.ViewModel.AppCenterReportExceptionAsEvent(new Exception("null default mission"));
            }
        }

        /// <summary>
        /// Camera results take two paths: a "PickedFileUrl" extra means a PDF, saved through
        /// DoCreateInvoiceFromPdfFile, otherwise the images are processed. Export results clear the
        /// stored mission. base.OnActivityResult runs after every request code.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            switch (requestCode)
            {
                case Constants.CameraRequestCode:
                    // Uses the last position stored by OnLocationChanged in BaseActivity.Location.
                    NoteDeFraisPortable.Model.GpsData gpsData = BaseActivity.GetGpsDataFromLocation(BaseActivity.Location);
                    if (data != null && data.HasExtra("PickedFileUrl"))
                    {
                        // Case of a pdf
                        string errorMessageResource = await ImageTools.SaveDataFromPdfFile(true, data.GetStringExtra("PickedFileUrl"), this, invoice: InvoiceToAttachPictureTo, doCreateInvoiceFromPdfFile: DoCreateInvoiceFromPdfFile, gpsData: gpsData);

                        BaseActivity.TryHideCameraProgress();

                        // An empty error resource means the PDF was saved, so the invoice list is
                        // shown; otherwise the error dialog's action reopens the camera with a new
                        // invoice.
                        if (string.IsNullOrEmpty(errorMessageResource))
                        {
                            //Refresh invoice list
                            NavigateToInvoiceList();
                        }
                        else
                        {
                            ImageTools.ShowPdfError(this, errorMessageResource, (sender, args) =>
                            {
                                TakePictureWithNewInvoice();
                            });
                        }
                    }
                    else
                    {
                        //NoSync
                        shouldSync = false;

                        // Result.FirstUser (value 1) marks that the user wants to keep shooting,
                        // which skips the dialogs and navigation below.
                        var useCameraAgain = resultCode == Result.FirstUser;
                        var showFastScanContainer = false;

                        //Special case for FacturesProRec after scanning
                        if (data != null && data.HasExtra("FastScanType") 
                                         && Enum.TryParse(data.GetStringExtra("FastScanType"), out NoteDeFraisPortable.Model.FastScanType fastScanType) && fastScanType == NoteDeFraisPortable.Model.FastScanType.FacturesProRec)
                        {
                            showFastScanContainer = true;
                            BaseActivity.TryHideCameraProgress();
                        }
                        else
                        {
                            // Each image i becomes an invoice on a background task via
                            // Task.Factory.StartNew, with its photo source read from the
                            // "InvoicePhotoSource" extra.
                            showFastScanContainer = await BaseActivity.ProcessActivityResultWithImages(requestCode, resultCode, data, this,
                                                                                          i => Task.Factory.StartNew(() =>
                                                                                                                    NoteDeFraisPortable.Model.ViewModel.Current.AddNewInvoiceFromPictureAndSync(i, gpsData,
                                                                                                                                                                                               RunOnUiThread, ImageTools.GetPhotoSourceFromIntent(data, "InvoicePhotoSource"), this, useCameraAgain)),
                                                                                          null);
                        }

                        if (!useCameraAgain)
                        {
                            // The upload dialog is skipped when the camera was cancelled.
                            if (resultCode != Result.Canceled)
                            {
                                NoteDeFraisPortable.Model.ViewModel.Current.Device.ShowDoNotAskMeAgainDialog("UploadingImagesDialogSeen", this);
                            }

                            if (!string.IsNullOrWhiteSpace(NoteDeFraisPortable.Model.ViewModel.Current.Device.GetSetting("FirstListInvoice")) &&
                               (NoteDeFraisPortable.Model.ViewModel.Current.ExtendedInvoices?.Count(m => m.State == NoteDeFraisPortable.Model.InvoiceState.Validated) ?? 0) > 0)
                            {
                                NoteDeFraisPortable.Model.ViewModel.Current.Device.ShowUserExperiencePopUp("FirstValidInvoice", null, null, this);
                            }

                            if (showFastScanContainer)
                            {
                                // The rate dialog is only offered while the activity is not
                                // finishing; navigation to the invoice list follows in both cases.
                                if (!IsFinishing)
                                {
                                    NoteDeFraisPortable.Model.ViewModel.Current.Device.TryShowRateDialog(this);
                                }

                                NavigateToInvoiceList();
                            }
                        }
                    }

                    break;
                case (int)ExportActivityRequestCode.ExportMission:
                    //Mission export
                    BaseActivity.ProcessActivityResultExportMission(this, MissionBeingExported, () =>
                    {
                        XamlForms.FormatSelectorPage.ResponseUrl = null;
                        MissionBeingExported = null;
                    });
                    break;
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Goes through SwitchContent so the unsaved-settings check still applies; already being on
        /// the invoice list does nothing.
        /// </summary>
        public void NavigateToInvoiceList()
        {
            var content = new InvoiceListFragment();
            if (content.GetType().Name != _content.GetType().Name)
            {
                SwitchContent(content);
            }
        }

        protected ConnectivityManager ConnectivityManager
        {
            get
            {
                // Looked up once and cached in _connectivityManager.
                _connectivityManager = _connectivityManager ?? (ConnectivityManager)GetSystemService(ConnectivityService);
                return _connectivityManager;
            }
        }

        public bool IsNetworkAvailable
        {
            get
            {
                try
                {
                    NetworkInfo activeNetworkInfo = ConnectivityManager.ActiveNetworkInfo;
                    // No active network gives null, which fails the pattern; a Java exception also
                    // yields false.
                    return activeNetworkInfo is { IsConnected: true };
                }
                catch (Java.Lang.Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Back goes home first: delegation-manager-only users go to DefaultdelegatedFragment,
        /// where a second back only toggles the drawer because the class name matches, so back
        /// never leaves the activity in that mode. Other pages go to the invoice list; on the list,
        /// back cancels multi-select before the default back runs.
        /// </summary>
        public override void OnBackPressed()
        {
            if (IsDelegationManagerOnly())
            {
                SwitchContent(new DefaultdelegatedFragment());
                return;
            }
            //Avoid back for some case
            if (_content.GetType().Name != CurrentFragmentInvoiceName)
            {
                SwitchContent(new InvoiceListFragment());
                return;
            }

            //Unselect all elements
            var fragment = (InvoiceListFragment)SupportFragmentManager.Fragments.FirstOrDefault(f => f != null && f.GetType().Name.Equals(CurrentFragmentInvoiceName, StringComparison.OrdinalIgnoreCase));
            if (fragment != null && fragment.GetListSelectionMode() == ChoiceMode.Multiple)
            {
                fragment.CancelMultiCheck(false);
            }
            else
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Keeps the latest position in the static BaseActivity.Location, read when camera results
        /// build GPS data.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            if (!NoteDeFraisPortable.Model.ViewModel.Current.IsElrivioClient())
            {
                BaseActivity.Location = location;
            }
        }

        /// <summary>
        /// Required by ILocationListener; provider and status changes are not acted on.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, global::Android.Locations.Availability status, Bundle extras)
        {
        }

        /// <summary>
        /// The variable names are the reverse of their keys: cancelText holds logout.alert.confirm
        /// and is passed in the first label slot, where SwitchContent passes yes. The callback logs
        /// out, signs out of Intercom and opens login.
        /// </summary>
        private void OnLogOutMenuItemClick()
        {
            var title = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("logout.alert.title");
            var message = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("logout.alert.message");
            var cancelText = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("logout.alert.confirm");
            var okText = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("logout.alert.cancel");
            NoteDeFraisPortable.Model.ViewModel.Current.Device.ShowChoiceMessage(title, message, cancelText, okText, null, this, async () =>
            {
                var activityToIdentification = new Intent(this, typeof(LoginActivity));

                // Logout is awaited before the login screen opens; NewTask with ClearTask clears
                // the back stack so back cannot return here.
                await NoteDeFraisPortable.Model.ViewModel.Current.Logout(false, context: this);


                IntercomLogout();
                activityToIdentification.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);

                this.StartActivity(activityToIdentification);
            });
        }

        /// <summary>
        /// Opens the Intercom messenger and always reports true.
        /// </summary>
        public bool ShowIntercomChat()
        {
            Binding.Intercom.Android.Intercom.Client().DisplayMessenger();
            return true;
        }

        public void InitIntercom()
        {
            // automatic email collect
            // https://developers.intercom.com/installing-intercom/docs/email-collection
            Binding.Intercom.Android.Intercom.Initialize((BrateraApplication)global::Android.App.Application.Context, "YOUR_INTERCOM_API_KEY", "YOUR_INTERCOM_APP_ID");
            // The user is registered under GetUserIdForIntercom's id plus the account email, after
            // Intercom is initialized with the application context.
            var info = Binding.Intercom.Android.Identity.Registration.Create()
                              .WithUserId(NoteDeFraisPortable.Model.ViewModel.Current.GetUserIdForIntercom())
                              .WithEmail(NoteDeFraisPortable.Model.ViewModel.Current.User.Mail);

            Binding.Intercom.Android.Intercom.Client().RegisterIdentifiedUser(info);
        }

        private void IntercomLogout()
        {
            Binding.Intercom.Android.Intercom.Client().Logout();
        }

        /// <summary>
        /// Applies the company primary colour to the status bar, action bar, sync indicator, badge
        /// background and drawer icons, and shows the powered-by logo only in grey-label context. A
        /// null theme changes nothing; textBadgeItemCount must already be set.
        /// </summary>
        public void ApplyTheme(Bratera.Service.Common.CompanyTheme companyTheme)
        {
            if (companyTheme == null) return;

            Window?.SetStatusBarColor(Color.ParseColor(companyTheme.PrimaryColor));
            SupportActionBar.SetBackgroundDrawable(new ColorDrawable(Color.ParseColor(companyTheme.PrimaryColor)));

            syncIndicator?.ApplyThemeOnProgressBar(companyTheme);
            textBadgeItemCount.Background.ApplyThemeOnDrawable(this, companyTheme);

            if (navigationView == null) return;

            // Unchecked and checked states get the same colour, so drawer icons keep one tint
            // whatever item is selected.
            var states = new ColorStateList(
                new[]
                {
                    new[] {-global::Android.Resource.Attribute.StateChecked},
                    new[] {global::Android.Resource.Attribute.StateChecked}
                },
                new[]
                {
                    (int)Color.ParseColor(companyTheme.PrimaryColor), 
                    (int)Color.ParseColor(companyTheme.PrimaryColor)
                });

            navigationView.ItemIconTintList = states;
            var greyLabelLogo = FindViewById<ImageView>(Resource.Id.iv_poweredBy);
            greyLabelLogo.Visibility = NoteDeFraisPortable.Model.ViewModel.Current.CompanyThemeHandler.IsGreyLabelContext ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Cancels the notification stored in the static NotificationId, then sets it to -1 as the
        /// no-notification value.
        /// </summary>
        private void CancelNotification()
        {
            var notifManager = (NotificationManager)GetSystemService(NotificationService);
            notifManager.Cancel(NoteDeFraisPortable.Model.ViewModel.NotificationId);

            NoteDeFraisPortable.Model.ViewModel.NotificationId = -1;
        }
    }
}
