/*
 * Runs a full-screen portrait camera screen on the legacy Android Camera API. It captures a
 * receipt photo after an autofocus attempt, or lets the user pick a file, then passes the image on
 * to a cropping activity and relays that activity's result to its own caller. OnCreate reads
 * intent extras, wires the buttons and scan-mode tabs, and may start loading an on-device
 * TensorFlow Lite detector in the background. Once OnResume registers the activity as a surface
 * callback, SurfaceCreated opens the camera, SurfaceChanged sizes and starts the preview, and
 * SurfaceDestroyed releases it. The shared fields cameraObject, fastScanType and
 * currentMultiPageInvoiceId carry state between these callbacks and OnActivityResult.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.App;
using Activity = Android.App.Activity;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Hardware;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Bratera.Device;
using Bratera.Helpers;
using Firebase.Messaging;
using com.quadeVo.CustomCamera.ImageCropper;
using com.quadevo.bratera;
using com.quadeVo.Image;
using Google.Android.Material.Tabs;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils;
using Xamarin.TensorFlow.Lite;
using Android.Content.Res;
using Thread = System.Threading.Thread;
using Camera = Android.Hardware.Camera;
using ThemableViews;
using AndroidX.Core.App;
using Org.Tensorflow.Lite.Support.Common;
using Java.Nio;

namespace com.quadeVo.CustomCamera
{
    /// <summary>
    /// Implements the picture, preview, shutter, autofocus and surface-holder callbacks itself and
    /// passes `this` to the camera and surface APIs, so every camera event arrives back on this
    /// instance.
    /// </summary>
    [Activity(Label = "Graphics/Camera Preview", Theme = "@style/AppTheme.Bratera.Main.AppCompat", ScreenOrientation = ScreenOrientation.Portrait)]
    internal class CameraActivity : Activity, Android.Hardware.Camera.IPictureCallback, Android.Hardware.Camera.IPreviewCallback, Android.Hardware.Camera.IShutterCallback, Android.Hardware.Camera.IAutoFocusCallback, ISurfaceHolderCallback
    {
        /// <summary>
        /// Opened in CreateCamera and set back to null in DestroyCamera; capture, flash and preview
        /// code check it for null before use.
        /// </summary>
        Android.Hardware.Camera cameraObject;

        /// <summary>
        /// Tracks whether the torch is on. TurnFlashOnOff toggles it, and ResetFlashStatus sets it
        /// when it turns the torch back on after the camera is reopened.
        /// </summary>
        bool isLightOn = false;
        /// <summary>
        /// Cleared just before AutoFocus and set by OnAutoFocus; the two-second watchdog in
        /// TakePictureWithAutoFocusMode reads it to decide whether to cancel focusing and capture
        /// anyway.
        /// </summary>
        bool isFocusReady = false;

        /// <summary>
        /// Both come from the "ImagePath" extra and stay null without it. The captured JPEG is
        /// written to imgFileName, and imageFile (same path) is used for EXIF and for the Uri and
        /// output path given to cropping.
        /// </summary>
        string imgFileName = null;
        Java.IO.File imageFile;

        const string debugTag = "#### Bratera Photo ####";

        CameraView cameraSurface;
        ImageView shutter;
        ImageView dismissCameraButton;
        ImageView flash;
        ImageView album;

        /// <summary>
        /// Set true once SurfaceChanged has started the preview and false by DestroyCamera.
        /// </summary>
        bool isPreviewRunning;
        /// <summary>
        /// Parsed from a string extra. It hides the tab bar, chooses which source key is sent to
        /// cropping, and is forwarded to the crop and PDF viewer activities.
        /// </summary>
        bool isAnAttachedFile;
        /// <summary>
        /// Read from the boolean "CameraWithoutTabView" extra; it hides the tab bar and is
        /// forwarded to CropActivity.
        /// </summary>
        bool shouldHideBottomTab;

        /// <summary>
        /// Asset name of the detector model loaded by TryLoadingInvoiceDetector.
        /// </summary>
        private const string ModelPath = "invoiceDetector.tflite";

        /// <summary>
        /// Side length of the square input size published through TfInputSize (384 x 384).
        /// </summary>
        private const int InputWidthAndHeight = 384;

        /// <summary>
        /// Class labels handed to ObjectDetectionHelper in this order.
        /// </summary>
        private static List<string> modelClasses = new List<string>
        {
            "Invoice", "Background"
        };

        /// <summary>
        /// Static, so a detector loaded by one instance of this activity remains available to later
        /// instances in the same process. OnCreate skips reloading while ModelLoaded is true.
        /// </summary>
        public static ObjectDetectionHelper Detector { get; set; }

        /// <summary>
        /// Square model input size, assigned together with Detector when the model loads.
        /// </summary>
        public static Android.Util.Size TfInputSize { get; set; }

        // Flag to indicate when the model is loaded
        public static bool ModelLoaded { get; set; }

        /// <summary>
        /// Interpreter wrapped by Detector; kept static alongside it.
        /// </summary>
        private static Interpreter Tflite { get; set; }

        /// <summary>
        /// Stays Guid.Empty until a multi-page crop returns an invoice ID. While it holds an ID,
        /// OnActivityResult keeps the activity open for the next page, and OnResume hides the tab
        /// bar.
        /// </summary>
        private Guid currentMultiPageInvoiceId = Guid.Empty;

        /// <summary>
        /// Scan-mode tabs at positions 0, 1 and 2, mapped to scan types by ClickeTabLayout.
        /// </summary>
        private TabLayout tabLayout;

        /// <summary>
        /// Replaced by a new dialog on each capture in ShowProgressDialog; dismissed by
        /// TryHideProgressDialog.
        /// </summary>
        private ProgressDialog progressDialog = null;

        /// <summary>
        /// Current scan mode. It is set from the intent extra and from tab selection, forwarded to
        /// cropping, and checked when a crop result returns.
        /// </summary>
        private FastScanType fastScanType = FastScanType.Normal;

        /// <summary>
        /// Returns the size whose width/height ratio is closest to the requested one, but only if
        /// it is within 0.1. Each accepted size lowers the threshold to its own difference, so a
        /// later size must be strictly closer to replace it. Example for 1920 x 1080 (ratio 1.778):
        /// 1280x720 (diff 0) is taken and 1440x1080 (ratio 1.333) is rejected. The method returns
        /// null for a null list, a zero ratio, or when no size falls within 0.1.
        /// </summary>
        public static Camera.Size TryGetOptimalPreviewSize(List<Camera.Size> sizes, int width, int height)
        {
            double threshold = 0.1;

            // A zero height gives ratio 0 instead of dividing by zero; a zero width also gives 0.
            // Both cases are rejected below.
            double ratio = height != 0 ? (double)width / height : 0;

            if (sizes == null)
            {
                Logger.Trace("SupportedPreviewSizes is null");
                return null;
            }

            if (ratio == 0)
            {
                Logger.Trace($"Camera Ratio == 0 : original preview sizes {width} x {height}");
                return null;
            }

            Camera.Size previewSize = null;

            for (int i = 0; i < sizes.Count; i++)
            {
                Camera.Size size = sizes[i];
                double sizeRatio = (double)size.Width / size.Height;

                if (Math.Abs(sizeRatio - ratio) < threshold)
                {
                    previewSize = size;
                    threshold = Math.Abs(sizeRatio - ratio);
                }
            }

            return previewSize;
        }

        /// <summary>
        /// Fallback used by SurfaceChanged when the preview will not start. Unlike
        /// TryGetOptimalPreviewSize it has no threshold, so a non-empty list always yields the
        /// closest-ratio size, and the first one wins on ties. With a zero ratio it returns the
        /// last size, and an empty list gives null.
        /// </summary>
        public static Camera.Size HardGetSupportedPreviewSize(List<Camera.Size> sizes, int width, int height)
        {
            Camera.Size optimal = null;
            double diff = double.MaxValue;

            double ratio = height != 0 ? (double)width / height : 0;

            if (sizes == null)
            {
                Logger.Trace("SupportedPreviewSizes is null");
                return null;
            }
            if (ratio == 0)
            {
                Logger.Trace($"Camera Ratio == 0 : original preview sizes {width} x {height}");
                return sizes.LastOrDefault();
            }

            for (int i = 0; i < sizes.Count; i++)
            {
                Camera.Size size = sizes[i];
                double sizeRatio = (double)size.Width / size.Height;

                var tempDiff = Math.Abs(sizeRatio - ratio);
                if (tempDiff < diff)
                {
                    diff = tempDiff;
                    optimal = size;
                }
            }
            return optimal;
        }

        /// <summary>
        /// Memory-maps the model asset, builds an interpreter and wraps it in
        /// ObjectDetectionHelper. It reports the load time as an analytics event on success. Any
        /// exception leaves ModelLoaded false and is reported, so a later OnCreate will try again.
        /// </summary>
        private async Task TryLoadingInvoiceDetector()
        {
            try
            {
                var stopWatch = Stopwatch.StartNew();
                var tfliteModel = Org.Tensorflow.Lite.Support.Common.FileUtil.LoadMappedFile(Android.App.Application.Context, ModelPath);

                var tfliteOptions = new Interpreter.Options();
                // Uses half the reported processors, never fewer than one: 8 processors give 4
                // threads, and 1 processor gives 0, which is raised to 1.
                var optimalNumThreads = Math.Max(1, System.Environment.ProcessorCount / 2);
                tfliteOptions.SetNumThreads(optimalNumThreads);
                Tflite = new Interpreter(tfliteModel, tfliteOptions);

                Detector = new ObjectDetectionHelper(Tflite, modelClasses);
                TfInputSize = new Android.Util.Size(InputWidthAndHeight, InputWidthAndHeight);

                // Set only after Detector and TfInputSize are assigned, so code that checks the
                // flag finds both ready.
                ModelLoaded = true;

                stopWatch.Stop();
                ViewModel.Current.Device.AppCenterTrackEvent("AutoCropModelLoadingSucceeded",
                    new Dictionary<string, string>
                    {
                        { "invoiceId", $"{ViewModel.InvoiceIdForNavigation}" },
                        { "UsedDeviceModel", $"{Xamarin.Essentials.DeviceInfo.Model}" },
                        { "OperatingSystemVersion", $"{Xamarin.Essentials.DeviceInfo.VersionString}" },
                        { "OptimalNumberOfCoresToUse", optimalNumThreads.ToString() },
                        { "ModelLoadTime", stopWatch.ElapsedMilliseconds.ToString() }
                    });
            }
            catch (Exception ex)
            {
                ModelLoaded = false;
                ViewModel.Current.Device.AppCenterReportException(ex);
            }
        }

        /// <summary>
        /// Configures the screen from intent extras and wires every control. The camera itself is
        /// not touched here; it opens later, once the surface exists.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without a current ViewModel the app is restarted and setup stops here, because the
            // rest of this method reads ViewModel.Current.
            if (ViewModel.Current == null)
            {
                BrateraApplication.RestartApp(this);
                return;
            }

            var shouldDisplayAutoCrop = ViewModel.Current.DisplayAutoCropFlag();
            var isAutoCropSaveUserSettingOn = ViewModel.Current.AutoCropSavedUserSetting();

            // The model loads only when the auto-crop feature is shown, the user setting is on,
            // and no model is loaded yet. Task.Run keeps OnCreate from waiting for the load.
            if (shouldDisplayAutoCrop && isAutoCropSaveUserSettingOn && !ModelLoaded)
            {
                // Start loading the model asynchronously
                Task.Run(() => TryLoadingInvoiceDetector());
            }

            // Android requires window features to be requested before SetContentView is called.
            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.AddFlags(WindowManagerFlags.Fullscreen);

            SetContentView(Resource.Layout.layout_camera);
            cameraSurface = FindViewById<CameraView>(Resource.Id.camera_surfaceview);
            shutter = FindViewById<ImageView>(Resource.Id.camera_shutter);
            shouldHideBottomTab = Intent.GetBooleanExtra("CameraWithoutTabView", false);
            if (Intent.HasExtra("ImagePath"))
            {
                imgFileName = Intent.GetStringExtra("ImagePath");
                imageFile = new Java.IO.File(imgFileName);
            }

            // The extra is sent as text, so it is parsed with bool.TryParse; text that cannot be
            // parsed leaves the field false.
            if (Intent.HasExtra("IsAnAttachedFile"))
                bool.TryParse(Intent.GetStringExtra("IsAnAttachedFile"), out isAnAttachedFile);
            else
                isAnAttachedFile = false;

            flash = FindViewById<ImageView>(Resource.Id.flash);

            // The flash button is wired only when the device reports a flash; otherwise it is
            // removed from the layout.
            if (this.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureCameraFlash))
            {
                flash.SetBackgroundResource(Resource.Mipmap.ic_camera_flash_off_icon);
                flash.Click += (a, b) => {
                    TurnFlashOnOff();
                };
            }
            else
            {
                flash.Visibility = ViewStates.Gone;
            }

            album = FindViewById<ImageView>(Resource.Id.album);
            // The object-type extra is read at click time and decides which MIME types PickFile
            // offers.
            album.Click += (a, b) => {
                var objectType = Intent.GetStringExtra("AttachedfileObjectType");
                PickFile(objectType);
            };

            // The shutter button and a tap on the preview (cameraSurface_Click) both start the
            // same focus-then-capture sequence.
            shutter.Click += (a, b) => {
                TakePictureWithAutoFocusMode();
            };

            cameraSurface.Click += cameraSurface_Click;

            tabLayout = FindViewById<TabLayout>(Resource.Id.camera_modes_tab_bar_layout);

            dismissCameraButton = FindViewById<ImageView>(Resource.Id.dismissCameraButton);
            dismissCameraButton.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("picture.menu.discard");
            // Leaves with a Canceled result and no data.
            dismissCameraButton.Click += delegate {
                SetResult(Result.Canceled);
                Finish();
            };

            // Legal-archiving countries get no mode choice. The tabs are still added below, so tab
            // positions stay valid.
            if (ViewModel.Current.HasBrateraLegalArchiving(ViewModel.Current.User.GetLocalCountry()))
            {
                tabLayout.Visibility = ViewStates.Gone;
            }

            // Tab order must match ClickeTabLayout and the `(int)FastScanType` casts below, which
            // use the enum's numeric values as tab indexes.
            tabLayout.AddTab(tabLayout.NewTab().SetText(ViewModel.Current.Localization.GetLocalizedString("addphoto.option.simpleScan")));
            tabLayout.AddTab(tabLayout.NewTab().SetText(ViewModel.Current.Localization.GetLocalizedString("addphoto.option.multipleScan")));
            tabLayout.AddTab(tabLayout.NewTab().SetText(ViewModel.Current.Localization.GetLocalizedString("addphoto.option.multiPageScan")));

            // Selecting a tab from code (the Select calls below) also fires this handler, which
            // keeps fastScanType in step with the visible tab.
            tabLayout.TabSelected += new EventHandler<TabLayout.TabSelectedEventArgs>((sender, e) =>
            {
                ClickeTabLayout(e.Tab.Position);
            });

            // Enum.TryParse reads the extra by name. If parsing fails it has already overwritten
            // fastScanType with the enum's default value. MultiPage selects its tab and disables
            // the tab bar; MultiReceipt selects its tab; any other parsed value is reset to
            // Normal.
            if (Intent.HasExtra("FastScanType") && Enum.TryParse(Intent.GetStringExtra("FastScanType"), out fastScanType))
            {
                if (fastScanType == FastScanType.MultiPage)
                {
                    tabLayout.GetTabAt((int)FastScanType.MultiPage).Select();
                    tabLayout.Enabled = false;
                }
                else
                {
                    tabLayout.Enabled = true;
                    if (fastScanType == FastScanType.MultiReceipt)
                        tabLayout.GetTabAt((int)FastScanType.MultiReceipt).Select();
                    else
                        fastScanType = FastScanType.Normal;
                }
            }

            SetAccessabilityLabels();
        }

        private void SetAccessabilityLabels()
        {
            shutter.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.camera.shutter");
            album.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.camera.gallery");
        }

        /// <summary>
        /// Logs an analytics event each time the activity becomes visible, including on returns
        /// from cropping or file picking.
        /// </summary>
        protected async override void OnStart()
        {
            ViewModel.Current.Device.AppCenterTrackEvent("CameraActivity");

            base.OnStart();
        }

        /// <summary>
        /// Maps a tab position to a scan mode; any unexpected position falls back to Normal.
        /// </summary>
        private void ClickeTabLayout(int position)
        {
            switch (position)
            {
                case 0:
                    fastScanType = FastScanType.Normal;
                    break;
                case 1:
                    fastScanType = FastScanType.MultiReceipt;
                    break;
                case 2:
                    fastScanType = FastScanType.MultiPage;
                    break;
                default:
                    fastScanType = FastScanType.Normal;
                    break;
            }
        }

        /// <summary>
        /// Re-enables the controls disabled during a capture and registers this activity as the
        /// surface callback, so surface creation, change and destruction drive the camera's
        /// lifecycle.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            cameraSurface.Enabled = true;
            shutter.Enabled = true;

            ISurfaceHolder holder = cameraSurface.Holder;
            holder.AddCallback(this);
            holder.SetType(SurfaceType.PushBuffers);

            // The tab bar is hidden when the caller asked for it, in attached-file mode, under
            // legal archiving, or once a multi-page invoice has started. After the first page
            // returns an ID, for example, the user cannot switch modes partway through the
            // invoice.
            if (tabLayout != null)
                tabLayout.Visibility = shouldHideBottomTab || isAnAttachedFile || ViewModel.Current.HasBrateraLegalArchiving(ViewModel.Current.User.GetLocalCountry()) || (fastScanType == FastScanType.MultiPage && !currentMultiPageInvoiceId.Equals(Guid.Empty)) ? ViewStates.Gone : ViewStates.Visible;
        }

        void cameraSurface_Click(object sender, EventArgs e)
        {
            TakePictureWithAutoFocusMode();
        }

        /// <summary>
        /// Shows the flash icon and the inactive label. It then compares the constant state of the
        /// image drawable with that of the background, which TurnFlashOnOff swaps. Only when they
        /// match and camera parameters are available does it switch the torch on. SurfaceCreated
        /// calls this right after CreateCamera, so a failed camera open leaves parameters null and
        /// the torch untouched.
        /// </summary>
        public void ResetFlashStatus()
        {
            flash?.SetImageResource(Resource.Mipmap.ic_camera_flash_icon);
            var flashConstantState = flash?.Drawable.GetConstantState();
            var flashBackgroundConstantState = flash?.Background?.GetConstantState();
            var parameters = cameraObject?.GetParameters();

            if (flash != null)
                flash.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.camera.flash.inactive");

            if (flashBackgroundConstantState == flashConstantState && parameters != null)
            {
                if (flash != null)
                    flash.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.camera.flash.active");

                parameters.FlashMode = Android.Hardware.Camera.Parameters.FlashModeTorch;
                isLightOn = true;
                cameraObject.SetParameters(parameters);
            }
        }

        /// <summary>
        /// Forces JPEG output, then asks the camera to capture. This activity is passed as the
        /// shutter callback and as both picture callbacks, so OnPictureTaken can also receive the
        /// raw call, whose data is usually null and is ignored. Any failure shows the camera-error
        /// toast and returns false.
        /// </summary>
        public bool TakePicture()
        {
            if (cameraObject != null)
            {
                try
                {
                    var parameters = cameraObject.GetParameters();
                    parameters.PictureFormat = ImageFormatType.Jpeg;
                    cameraObject.SetParameters(parameters);
                    Logger.Trace("##### Taking Picture: Start");
                    cameraObject.TakePicture(this, this, this);
                    Logger.Trace("##### Taking Picture: End");

                    return true;
                }
                catch (Exception ex)
                {
                    Log.Debug(debugTag, ex.Message);
                    this.ShowToast(ViewModel.Current.Localization.GetLocalizedString("camera.error.cameraNull"), "", ToastState.KO);

                    return false;
                }
            }
            else
            {
                this.ShowToast(ViewModel.Current.Localization.GetLocalizedString("camera.error.cameraNull"), "", ToastState.KO);
                return false;
            }
        }

        /// <summary>
        /// Runs the capture sequence after checking storage permission (the request returns early,
        /// so the user must press again) and free storage. The progress dialog and disabled
        /// controls block repeated taps until OnPause or CropCapturedImage restores them.
        /// </summary>
        public void TakePictureWithAutoFocusMode()
        {
            if (!Util.IsStoragePermissionGranted(this))
            {
                Util.RequestStoragePermission(this);
                return;
            }

            if (ImageTools.IsStorageAvailable())
            {
                if (cameraObject != null)
                {
                    ShowProgressDialog();
                    cameraSurface.Enabled = false;
                    shutter.Enabled = false;
                    Logger.Trace("#### AutoFocus: Start");
                    Android.Hardware.Camera.Parameters parameters = null;
                    try
                    {
                        parameters = cameraObject.GetParameters();
                    }
                    catch (Exception e)
                    {
                        ViewModel.AppCenterReportExceptionAsEvent(e);
                        Logger.Trace("Couldn't get camera parameters");
                    }

                    // If no supported focus mode exists, the picture is taken at once without
                    // autofocus. If parameters could not be read, both branches are skipped and
                    // autofocus runs with the camera's current settings.
                    if (parameters != null && !SetFocusMode(parameters))
                    {
                        TakePicture();
                        return;
                    }
                    else if (parameters != null)
                    {
                        cameraObject.SetParameters(parameters);
                    }

                    try
                    {
                        // Cleared before each attempt so the watchdog reacts only to this
                        // attempt's OnAutoFocus call.
                        isFocusReady = false;
                        cameraObject.AutoFocus(this);
                        // Watchdog on the thread pool: if OnAutoFocus has not fired within two
                        // seconds, focusing is cancelled and the picture is taken anyway.
                        Task.Run(() =>
                        {
                            Thread.Sleep(2000);
                            if (!isFocusReady)
                            {
                                cameraObject.CancelAutoFocus();
                                TakePicture();
                            }
                        });
                    }
                    catch (Java.Lang.RuntimeException)
                    {
                        Finish();
                    }
                }
                else
                {
                    this.ShowToast(ViewModel.Current.Localization.GetLocalizedString("camera.error.cameraNull"), "", ToastState.KO);
                    return;
                }
            }
            else
            {
                this.ShowToast(ViewModel.Current.Localization.GetLocalizedString("storage.error.noAvailableSpace"), "", ToastState.KO);
                return;
            }
        }

        /// <summary>
        /// Each call creates a new non-cancelable dialog, so the user cannot dismiss it while a
        /// capture is in progress.
        /// </summary>
        private void ShowProgressDialog()
        {
            progressDialog = new ProgressDialog(this, FoundationThemeStyle.ProgressBarThemeRes);
            progressDialog.SetCancelable(false);
            progressDialog.ShowSafe(this);
        }

        /// <summary>
        /// Dismisses only a showing dialog while the activity is still alive. In every other case
        /// the reference is simply dropped.
        /// </summary>
        private void TryHideProgressDialog()
        {
            if (progressDialog != null && progressDialog.IsShowing && !IsFinishing && !IsDestroyed)
                progressDialog.Dismiss();
            else
                progressDialog = null;
        }

        /// <summary>
        /// Restores the controls and hides the dialog whenever the activity leaves the foreground,
        /// for example when cropping or a file picker opens.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            shutter.Enabled = true;
            cameraSurface.Enabled = true;
            TryHideProgressDialog();
        }

        /// <summary>
        /// Toggles between torch and off, swapping the icon background that ResetFlashStatus
        /// compares and the accessibility label. It then restarts the preview. A Java runtime
        /// exception gets one Reconnect attempt; any other failure, or a null camera, shows the
        /// camera-error toast.
        /// </summary>
        private void TurnFlashOnOff()
        {
            if (cameraObject != null)
            {
                Android.Hardware.Camera.Parameters parameters = cameraObject.GetParameters();

                if (isLightOn)
                {
                    flash.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.camera.flash.inactive");
                    flash.SetBackgroundResource(Resource.Mipmap.ic_camera_flash_off_icon);
                    parameters.FlashMode = Android.Hardware.Camera.Parameters.FlashModeOff;
                    isLightOn = false;
                }
                else
                {
                    flash.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.camera.flash.active");

                    flash.SetBackgroundResource(Resource.Mipmap.ic_camera_flash_icon);
                    parameters.FlashMode = Android.Hardware.Camera.Parameters.FlashModeTorch;
                    isLightOn = true;
                }

                cameraObject.SetParameters(parameters);

                try
                {
                    cameraObject.StartPreview();
                }
                catch (Exception e)
                {
                    if (e is Java.Lang.RuntimeException)
                    {
                        try
                        {
                            cameraObject.Reconnect();
                        }
                        catch (Exception)
                        {
                            ShowCameraErrorMessage();
                        }
                    }
                    else
                    {
                        ShowCameraErrorMessage();
                    }
                }
            }
            else
            {
                ShowCameraErrorMessage();
                return;
            }
        }

        /// <summary>
        /// Receives the captured bytes, which may arrive from a background decode since the method
        /// is async. It decodes and normalises the image, writes it as JPEG to imgFileName, stamps
        /// EXIF and opens cropping. Null data (such as the raw callback) is ignored.
        /// </summary>
        public async void OnPictureTaken(byte[] data, Android.Hardware.Camera camera)
        {
            if (data != null)
            {
                Logger.Trace("##### Saving Image: Start");
                using (Bitmap img = await DecodeByteArrayAsync(data))
                {
                    // On that model above API 23 (Marshmallow), the frame is first turned 180
                    // degrees; on every other device the decoded bitmap is used as is.
                    Bitmap dst = ("Nexus 5X".Equals(Build.Model, StringComparison.InvariantCultureIgnoreCase) && Build.VERSION.SdkInt > BuildVersionCodes.M) ? Util.RotateImage(img, 180) : img;

                    // A failed decode ends the session: the camera is released and the activity
                    // finishes.
                    if (dst == null)
                    {
                        this.ShowToast(ViewModel.Current.Localization.GetLocalizedString("generic.alert"), "", ToastState.KO);
                        DestroyCamera();
                        Finish();
                        return;
                    }

                    Logger.Trace($"##### temp bitmap size: {dst?.ByteCount.ToString()}");

                    // Landscape or square frames are turned 90 degrees, so the saved image is
                    // always portrait: a 4000x3000 frame becomes 3000x4000, while 3000x4000 is
                    // left as is.
                    var rotatedBitmap = Util.RotateImage(dst, dst.Width < dst.Height ? 0 : 90);

                    using (rotatedBitmap)
                    {
                        // Without permission the image is not written. The permission is requested
                        // and cropping is skipped for this capture.
                        if (Util.IsStoragePermissionGranted(this))
                        {
                            ImageTools.CreateTempPicturesDirIfNeeded(this);
                            Logger.Trace($"##### Saving the final bitmap: {rotatedBitmap?.ByteCount.ToString()}");
                            using var bitmapFileStream = new FileStream(imgFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                            // JPEG quality 90 is used for the saved file, whereas the camera
                            // itself captures at quality 100.
                            rotatedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, bitmapFileStream);
                        }
                        else
                        {
                            Util.RequestStoragePermission(this);
                            return;
                        }
                    }

                    // Writes a Make tag and the UTC time (formatted with the invariant culture).
                    // An I/O failure is only reported, and cropping still proceeds with the saved
                    // image.
                    try
                    {
                        ExifInterface exif = new ExifInterface(imageFile.CanonicalPath);
                        if (exif != null)
                        {
                            exif.SetAttribute(ExifInterface.TagMake, "Bratera");
                            exif.SetAttribute(ExifInterface.TagDatetime, DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
                            exif.SaveAttributes();
                        }
                    }
                    catch (Java.IO.IOException ex)
                    {
                        ViewModel.AppCenterReportExceptionAsEvent(ex);
                    }

                    var picUri = Android.Net.Uri.FromFile(imageFile);
                    Logger.Trace("##### Saving Image: End");

                    CropCapturedImage(picUri, fastScanType, false);
                }
            }
        }

        /// <summary>
        /// Opens the default camera and configures it. Picture size comes from the display's pixel
        /// size, and preview size from that picture size. It then sets rotation, display
        /// orientation and focus mode, registers the preview callback and attaches the surface. The
        /// preview is started later, by SurfaceChanged. Any exception is only logged.
        /// </summary>
        private void CreateCamera(ISurfaceHolder holder)
        {
            try
            {
                if (holder != null)
                {
                    cameraObject = Android.Hardware.Camera.Open();

                    // now that the size is known, set up the camera parameters
                    var parameters = cameraObject.GetParameters();
                    parameters.PictureFormat = ImageFormatType.Jpeg;

                    var displayMetrics = Resources.DisplayMetrics;
                    // The helper is given each size's Height before its Width, and the chosen
                    // result's Height is passed as the width argument of SetPictureSize and
                    // SetPreviewSize below; the two orders must be changed together.
                    var bestPictureSize = Bratera.Helpers.BrateraCameraSize.GetOptimalPictureSize(parameters.SupportedPictureSizes.Select(size => new BrateraCameraSize(size.Height, size.Width)).ToList(), displayMetrics.WidthPixels, displayMetrics.HeightPixels);
                    var bestPreviewSize = Bratera.Helpers.BrateraCameraSize.GetOptimalPreviewSize(parameters.SupportedPreviewSizes.Select(size => new BrateraCameraSize(size.Height, size.Width)).ToList(), bestPictureSize.Width, bestPictureSize.Height);

                    parameters.JpegQuality = 100;
                    parameters.SetPictureSize(bestPictureSize.Height, bestPictureSize.Width);

                    parameters.SetPreviewSize(bestPreviewSize.Height, bestPreviewSize.Width);

                    //To fix landscape preview
                    parameters.SetRotation(90);
                    var cameraId = GetBackCameraId();

                    //To fix picture rotation, check if camera info can be retrieved
                    //if camera info cannot be retrieved use the line: cameraObject.SetDisplayOrientation(90)
                    if (cameraId == null)
                        cameraObject.SetDisplayOrientation(90);
                    else
                        SetCameraDisplayOrientation(this, (int)cameraId, cameraObject);

                    // The result is ignored here. If no mode is supported, the camera's default
                    // focus mode stays in place.
                    SetFocusMode(parameters);

                    cameraObject.SetParameters(parameters);
                    cameraObject.SetPreviewCallback(this);
                    // Lock keeps this process's hold on the camera before the preview display is
                    // attached.
                    cameraObject.Lock();

                    cameraObject.SetPreviewDisplay(holder);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceException(ex);
            }
        }

        /// <summary>
        /// Returns the index of the first back-facing camera, or null when the device has none.
        /// </summary>
        private int? GetBackCameraId()
        {
            int? cameraId = null;
            int numberOfCameras = Android.Hardware.Camera.NumberOfCameras;
            Android.Hardware.Camera.CameraInfo info = new Android.Hardware.Camera.CameraInfo();
            for (int i = 0; i < numberOfCameras; i++)
            {
                Android.Hardware.Camera.GetCameraInfo(i, info);
                if (info.Facing == CameraFacing.Back)
                {
                    cameraId = i;
                    break;
                }
            }
            return cameraId;
        }

        /// <summary>
        /// Computes the clockwise display rotation that turns the sensor image upright for the
        /// current screen rotation. Example: a back camera with orientation 90 on a Rotation0
        /// screen gives (90 - 0 + 360) % 360 = 90. A front camera with orientation 270 gives 270
        /// and is then mirrored to (360 - 270) % 360 = 90.
        /// </summary>
        private void SetCameraDisplayOrientation(Activity activity,
            int cameraId, Android.Hardware.Camera camera)
        {
            Android.Hardware.Camera.CameraInfo info =
                    new Android.Hardware.Camera.CameraInfo();

            Android.Hardware.Camera.GetCameraInfo(cameraId, info);

            var rotation = activity.WindowManager.DefaultDisplay.Rotation;
            int degrees = 0;
            switch (rotation)
            {
                case SurfaceOrientation.Rotation0: degrees = 0; break;
                case SurfaceOrientation.Rotation90: degrees = 90; break;
                case SurfaceOrientation.Rotation180: degrees = 180; break;
                case SurfaceOrientation.Rotation270: degrees = 270; break;
            }

            int result;
            if (info.Facing == CameraFacing.Front)
            {
                result = (info.Orientation + degrees) % 360;
                result = (360 - result) % 360;  // compensate the mirror
            }
            else
            {  // back-facing
                result = (info.Orientation - degrees + 360) % 360;
            }
            camera.SetDisplayOrientation(result);
        }

        /// <summary>
        /// Chooses continuous-picture, then macro, then auto focus, whichever the camera supports
        /// first. It only changes the given parameters object, so the caller must pass it to
        /// SetParameters. It returns false, leaving FocusMode unchanged, when none is supported.
        /// </summary>
        private static bool SetFocusMode(Android.Hardware.Camera.Parameters cameraParameters)
        {
            var supportedFocusModes = cameraParameters.SupportedFocusModes.ToList<string>();
            if (supportedFocusModes.Contains(Android.Hardware.Camera.Parameters.FocusModeContinuousPicture))
            {
                cameraParameters.FocusMode = Android.Hardware.Camera.Parameters.FocusModeContinuousPicture;
                return true;
            }
            if (supportedFocusModes.Contains(Android.Hardware.Camera.Parameters.FocusModeMacro))
            {
                cameraParameters.FocusMode = Android.Hardware.Camera.Parameters.FocusModeMacro;
                return true;
            }
            else if (supportedFocusModes.Contains(Android.Hardware.Camera.Parameters.FocusModeAuto))
            {
                cameraParameters.FocusMode = Android.Hardware.Camera.Parameters.FocusModeAuto;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stops the preview and clears the preview callback before releasing the camera, then
        /// nulls the field so other code sees that no camera is open. When the field is already
        /// null, only the flag is reset.
        /// </summary>
        private void DestroyCamera()
        {
            if (cameraObject != null)
            {
                cameraObject.StopPreview();
                cameraObject.SetPreviewCallback(null);
                cameraObject.Release();
                cameraObject=null;
            }
            isPreviewRunning = false;
        }

        /// <summary>
        /// The camera is released whenever the surface goes away and reopened by SurfaceCreated
        /// when it returns.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            DestroyCamera();
        }

        /// <summary>
        /// Forces a full garbage collection after the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            GC.Collect();
        }

        /// <summary>
        /// Order matters: ResetFlashStatus reads cameraObject, which CreateCamera has just opened.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            CreateCamera(holder);
            ResetFlashStatus();
        }

        /// <summary>
        /// Stops the preview and picks a preview size close to the surface ratio; if none is within
        /// 0.1, the size set by CreateCamera is kept. Here Width is passed before Height, unlike in
        /// CreateCamera. If StartPreview throws, the failure is logged as an event and one retry is
        /// made with the closest-ratio size. An exception from that retry leaves this callback.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height)
        {
            // if preview can't be changed or camera is null then it is set up properly
            if (cameraObject == null)
            {
                return;
            }
            cameraObject.StopPreview();
            var parameters = cameraObject.GetParameters();

            var optimalPreviewSize = TryGetOptimalPreviewSize(parameters.SupportedPreviewSizes.ToList<Camera.Size>(), width, height);

            if (optimalPreviewSize != null)
            {
                Logger.Trace($"PreviewSize set to {optimalPreviewSize.Width} x {optimalPreviewSize.Height}, was originally {width} x {height}");
                parameters.SetPreviewSize(optimalPreviewSize.Width, optimalPreviewSize.Height);
            }
            cameraObject.SetParameters(parameters);

            try
            {
                cameraObject.SetPreviewDisplay(holder);
            }
            catch (Java.IO.IOException except)
            {
                except.PrintStackTrace();
            }
            try
            {
                cameraObject.StartPreview();
            }
            catch (Exception ex)
            {
                ViewModel.Current.Device.AppCenterTrackEvent("Camera Start Preview failed", new Dictionary<string, string> { { "Exception", $"{ex.GetType()}" }, { "Message", ex.Message } });

                var hardOptimalPreviewSize = HardGetSupportedPreviewSize(parameters.SupportedPreviewSizes.ToList(), width, height);
                if (hardOptimalPreviewSize != null)
                {
                    Logger.Trace($"PreviewSize hard set to {hardOptimalPreviewSize.Width} x {hardOptimalPreviewSize.Height}, was originally {width} x {height}");
                    parameters.SetPreviewSize(hardOptimalPreviewSize.Width, hardOptimalPreviewSize.Height);
                }
                cameraObject.SetParameters(parameters);
                cameraObject.StartPreview();
            }

            isPreviewRunning = true;
        }

        /// <summary>
        /// Called for every preview frame because CreateCamera registers this activity as the
        /// preview callback; frames are not used.
        /// </summary>
        public void OnPreviewFrame(byte[] data, Android.Hardware.Camera camera)
        {
        }

        /// <summary>
        /// Shutter moment callback passed to TakePicture; no action is taken.
        /// </summary>
        public void OnShutter()
        {
        }

        /// <summary>
        /// Starts CropActivity for the image at picUri. It forwards the caller's mission, invoice
        /// name, OCR and attached-file extras, and always sends the scan type and the current
        /// multi-page invoice ID. An output path is added unless the image was picked from storage
        /// in attached-file mode. The progress dialog is hidden once the crop is launched.
        /// </summary>
        public void CropCapturedImage(Android.Net.Uri picUri, FastScanType? fastScanType, bool isFromPickImg = false)
        {
            var cropIntent = new Intent(this, typeof(CropActivity));
            cropIntent.PutExtra("ImagePath", picUri.Path);
            cropIntent.PutExtra("Scale", true);
            cropIntent.PutExtra("CameraWithoutTabView", shouldHideBottomTab);
            if (!isFromPickImg || !isAnAttachedFile)
                cropIntent.PutExtra("output", imageFile.Path);

            // Records whether the image came from the camera or from the picker, under a key that
            // depends on attached-file mode.
            var photoSource = (isFromPickImg ? PhotoSource.CameraRolePicker : PhotoSource.Camera).ToString();
            cropIntent.PutExtra(isAnAttachedFile ? "AttachedFileSource" : "InvoicePhotoSource", photoSource);

            if (Intent.HasExtra("MISSION_ID"))
                cropIntent.PutExtra("MISSION_ID", Intent.GetStringExtra("MISSION_ID"));
            if (Intent.HasExtra("InvoiceName"))
                cropIntent.PutExtra("InvoiceName", Intent.GetStringExtra("InvoiceName"));

            // A parseable, non-empty invoice ID replaces ViewModel.InvoiceIdForNavigation, which
            // the analytics events read.
            if (Intent.HasExtra("KeyInvoiceId"))
            {
                Guid.TryParse(Intent.GetStringExtra("KeyInvoiceId"), out Guid invoiceId);
                if (invoiceId != Guid.Empty)
                    ViewModel.InvoiceIdForNavigation = invoiceId;
            }

            if (isAnAttachedFile)
                cropIntent.PutExtra("IsAnAttachedFile", isAnAttachedFile.ToString(CultureInfo.InvariantCulture));

            // When the caller gave no OCR flag, the text "False" is sent.
            if (Intent.HasExtra("CanUseOCRAgain"))
                cropIntent.PutExtra("CanUseOCRAgain", Intent.GetStringExtra("CanUseOCRAgain"));
            else
                cropIntent.PutExtra("CanUseOCRAgain", bool.FalseString);

            cropIntent.PutExtra("FastScanType", fastScanType.HasValue ? fastScanType.Value.ToString() : null);
            // Always sent; until a multi-page invoice has started this is the text of Guid.Empty.
            cropIntent.PutExtra("KeyMultipageInvoiceId", currentMultiPageInvoiceId.ToString());

            StartActivityForResult(cropIntent, Constants.CropImgRequestCode);
            // Zero animation resources switch off the transition animation into cropping.
            OverridePendingTransition(0, 0);
            TryHideProgressDialog();
        }

        /// <summary>
        /// Opens the system content chooser for images and PDFs, adding calendar and generic binary
        /// types when attaching to a mission. The chosen file comes back in OnActivityResult under
        /// PickFileRequestCode. With no available storage, a toast is shown instead.
        /// </summary>
        public void PickFile(string objectType)
        {
            if (ImageTools.IsStorageAvailable())
            {
                var mimeTypes = new List<string>
                {
                    "image/*", // gif, png, jpg, jpeg
                    "application/pdf"
                };

                if (objectType == "NoteDeFraisPortable.Model.Mission")
                {
                    mimeTypes.Add("text/calendar"); // ics
                    mimeTypes.Add("application/octet-stream"); // Any application binary supports diary files (like .ics); tested with attachements.zip
                }

                // The MIME types are given both as one joined type string and as the array extra;
                // read and write URI grants are requested for the returned content.
                var intent = new Intent(Intent.ActionGetContent)
                    .AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission)
                    .SetType(string.Join("|", mimeTypes))
                    .PutExtra(Intent.ExtraMimeTypes, mimeTypes.ToArray());

                StartActivityForResult(Intent.CreateChooser(intent, ViewModel.Current.Localization.GetLocalizedString("addphoto.selectphotoOrpdf.title")), Constants.PickFileRequestCode);
            }
            else
            {
                this.ShowToast(ViewModel.Current.Localization.GetLocalizedString("storage.error.noAvailableSpace"), "", ToastState.KO);
            }
        }

        /// <summary>
        /// Handles results from cropping, file picking and the PDF viewer. Results without a data
        /// intent are ignored and the activity stays open.
        /// </summary>
        protected async override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (data != null)
            {
                if (requestCode == Constants.CropImgRequestCode)
                {
                    var resultIntent = new Intent();
                    // SetResult keeps a reference to this intent, so the extras added afterwards
                    // are still delivered when the activity finishes.
                    SetResult(resultCode, resultIntent);

                    // An attached-file result returns only its path and source; otherwise the
                    // invoice-related extras are relayed.
                    if (data.HasExtra("AttachedFilePath"))
                    {
                        resultIntent.PutExtra("AttachedFilePath", data.GetStringExtra("AttachedFilePath"));

                        if (data.HasExtra("AttachedFileSource"))
                            resultIntent.PutExtra("AttachedFileSource", data.GetStringExtra("AttachedFileSource"));
                    }
                    else
                    {
                        if (data.HasExtra("InvoiceName"))
                            resultIntent.PutExtra("InvoiceName", data.GetStringExtra("InvoiceName"));

                        if (data.HasExtra("MISSION_ID"))
                            resultIntent.PutExtra("MISSION_ID", data.GetStringExtra("MISSION_ID"));

                        if (data.HasExtra("InvoicePhotoSource"))
                            resultIntent.PutExtra("InvoicePhotoSource", data.GetStringExtra("InvoicePhotoSource"));
                        if (data.HasExtra("FastScanType"))
                            resultIntent.PutExtra("FastScanType", data.GetStringExtra("FastScanType"));

                        // In multi-page mode the returned invoice ID is stored; text that cannot
                        // be parsed resets it to Empty.
                        if (fastScanType == FastScanType.MultiPage && data.HasExtra("KeyMultipageInvoiceId"))
                        {
                            resultIntent.PutExtra("KeyMultipageInvoiceId", data.GetStringExtra("KeyMultipageInvoiceId"));
                            if (!Guid.TryParse(data.GetStringExtra("KeyMultipageInvoiceId"), out currentMultiPageInvoiceId))
                                currentMultiPageInvoiceId = Guid.Empty;
                        }
                    }

                    // The activity finishes unless a multi-page invoice is in progress. For
                    // example, after the first page returns ID X it stays open, and the next crop
                    // is sent X to add another page.
                    if ((fastScanType != FastScanType.MultiPage || currentMultiPageInvoiceId.Equals(Guid.Empty)))
                    {
                        TrackAddReceiptToInvoice();
                        Finish();
                    }
                }
                else if (requestCode == Constants.PickFileRequestCode)
                {
                    // The picked content is copied into the cache first. A null path means nothing
                    // further happens.
                    string pathToFile = await ImageTools.CopyFileToCacheAndGetPath(this, data.Data);

                    if (pathToFile != null)
                    {
                        // The PDF check ignores case, whereas the image, ics and msg checks below
                        // compare the suffix exactly.
                        if (pathToFile.EndsWith("pdf", true, CultureInfo.InvariantCulture))
                        {
                            var intent = new Intent(this, typeof(PdfViewerActivity));
                            intent.PutExtra("PickedFileUrl", pathToFile);
                            intent.PutExtra("FileName", System.IO.Path.GetFileName(pathToFile));
                            intent.PutExtra("IsAnAttachedFile", isAnAttachedFile);
                            StartActivityForResult(intent, Constants.AddOrAttachPDFFileRequestCode);
                        }
                        else if (Invoice.ImageFileTypes.Any(fileType => pathToFile.EndsWith(fileType)))
                        {
                            CropCapturedImage(Android.Net.Uri.Parse(pathToFile), fastScanType, true);
                        }
                        else if (pathToFile.EndsWith("ics") || pathToFile.EndsWith("msg"))
                        {
                            var intent = new Intent();
                            SetResult(Result.Ok, intent);
                            intent.PutExtra("PickedFileUrl", pathToFile);

                            Finish();
                        }
                        else
                        {
                            var msg = ViewModel.Current.Localization.GetLocalizedString("file.notSupported.format");
                            // A path ending in this marker gets the crop error message instead of
                            // the unsupported-format one.
                            if (pathToFile.EndsWith("badFileDescriptor"))
                            {
                                msg = ViewModel.Current.Localization.GetLocalizedString("crop.exception.errorMessage");
                            }
                            var dialog = this.CreateAlertDialog().Create();
                            dialog.SetButton(ViewModel.Current.Localization.GetLocalizedString("choice.ok"), (EventHandler<DialogClickEventArgs>)null);
                            dialog.SetMessage(msg);
                            dialog.ShowSafe(this);
                        }
                    }
                }
                else if (requestCode == Constants.AddOrAttachPDFFileRequestCode)
                {
                    var pathToFile = data.GetStringExtra("PickedFileUrl");
                    // The PDF is returned only when the viewer confirms it should be added;
                    // otherwise the camera stays open.
                    if (data.GetBooleanExtra("ShouldAddOrAttachPDFFile", false))
                    {
                        var intent = new Intent();
                        SetResult(Result.Ok, intent);
                        intent.PutExtra("PickedFileUrl", pathToFile);
                        TrackAddReceiptToInvoice();
                        Finish();
                    }
                }
            }
        }

        /// <summary>
        /// Logs an event only when InvoiceIdForNavigation holds a non-empty Guid; the pattern match
        /// fails on null or on any value that is not a Guid.
        /// </summary>
        private void TrackAddReceiptToInvoice()
        {
            if (ViewModel.InvoiceIdForNavigation is Guid invoiceId)
            {
                if (invoiceId != Guid.Empty)
                {
                    var invoiceString = invoiceId.ToString();
                    ViewModel.Current.Device.AppCenterTrackEvent("AddReceiptToInvoice", new Dictionary<string, string>
                    {
                        { "invoiceId", invoiceString },
                    });
                }
            }
        }

        /// <summary>
        /// Builds decode options that subsample large pictures, based on the camera's current
        /// picture size, so it needs an open camera. The division is integer, so scale is a whole
        /// number. For example, 4000x3000 gives 12,000,000 / 1,024,000 = 11, which selects sample
        /// size 4 (a quarter of each side). 2592x1944 gives 4, which selects 2; 2048x1536 gives 3,
        /// which selects no subsampling.
        /// </summary>
        private Android.Graphics.BitmapFactory.Options PrepareBitmapOptionsForCompression()
        {
            var options = new Android.Graphics.BitmapFactory.Options
            {
                InTempStorage = new byte[16384]
            };

            var cameraSize = cameraObject.GetParameters().PictureSize;
            var height = cameraSize.Height;
            var width = cameraSize.Width;

            double scale = width * height / 1024000;

            if (scale > 4)
            {
                options.InSampleSize = 4;
            }
            else if (scale > 3)
            {
                options.InSampleSize = 2;
            }

            return options;
        }

        /// <summary>
        /// First tries a full-size mutable decode. A null result or an OutOfMemoryError triggers
        /// one retry with the subsampled options, which are not mutable. An error during that retry
        /// leaves the method.
        /// </summary>
        private async Task<Bitmap> DecodeByteArrayAsync(byte[] data)
        {
            try
            {
                var options = new Android.Graphics.BitmapFactory.Options();
                options.InMutable = true;

                Logger.Trace($"##### data size: {data.Length}");

                var bitmap = await BitmapFactory.DecodeByteArrayAsync(data, 0, data.Length, options);

                if (bitmap == null)
                {
                    options = PrepareBitmapOptionsForCompression();
                    bitmap = await BitmapFactory.DecodeByteArrayAsync(data, 0, data.Length, options);
                }

                return bitmap;
            }
            catch (Java.Lang.OutOfMemoryError)
            {
                var options = PrepareBitmapOptionsForCompression();
                Logger.Trace($"##### data compression options: {options.InSampleSize}");
                return await BitmapFactory.DecodeByteArrayAsync(data, 0, data.Length, options);
            }
        }

        /// <summary>
        /// Fires whether focusing succeeded or not. It marks focus as done so the watchdog does not
        /// capture a second time, then takes the picture.
        /// </summary>
        public void OnAutoFocus(bool success, Android.Hardware.Camera camera)
        {
            isFocusReady = true;
            Logger.Trace("#### AutoFocus: End");
            TakePicture();
        }

        /// <summary>
        /// Shared toast for camera failures, used by the flash toggle.
        /// </summary>
        public void ShowCameraErrorMessage()
        {
            this.ShowToast(ViewModel.Current.Localization.GetLocalizedString("camera.error.cameraNull"), "", ToastState.KO);
        }
    }
}
