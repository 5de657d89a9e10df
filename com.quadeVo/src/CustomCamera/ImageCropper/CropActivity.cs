/*
 * Android activity that shows a captured or imported invoice image and lets the user adjust a crop
 * rectangle, rotate the image, and optionally set an invoice name and mission before saving.
 * OnCreate reads the intent extras, decodes a downsampled bitmap and calls AddHighlightView, which
 * may use the TensorFlow Lite detector to propose the crop. Saving goes from OnSaveClicked to
 * CropImage, which fills the static croppedImage, and then to a background job that runs
 * SaveOutput or SaveAttachedFile; those set the activity result and finish. A multi-page invoice
 * is tracked through currentMultiPageInvoiceId, which travels in and out through the
 * "KeyMultipageInvoiceId" extra.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Graphics;
using NoteDeFraisPortable;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using System.IO;
using Android.Content;
using com.quadeVo.Image;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android.AppLinks;
using Bratera.Device;
using XamlForms.Utils.Helpers;
using Org.Tensorflow.Lite.Support.Image;
using Java.Nio;
using Org.Tensorflow.Lite.Support.Label;
using Org.Tensorflow.Lite.Support.Common;
using Org.Tensorflow.Lite.Support.Image.Ops;
using System.Diagnostics;
using Xamarin.TensorFlow.Lite;
using System.IO.Compression;
using static Android.Graphics.BitmapFactory;
using Android.Locations;
using Android.Graphics.Pdf;
using Android.Media;
using Bratera.Foundations.DotNetExtensions;
using com.quadevo.bratera;

namespace com.quadeVo.CustomCamera.ImageCropper
{
    /// <summary>
    /// Portrait only, and NoHistory so the activity leaves the back stack once the user navigates
    /// away from it.
    /// </summary>
    [Activity(
        ScreenOrientation = ScreenOrientation.Portrait,
        NoHistory = true)]
    public class CropActivity : MonitoredActivity
    {
        /// <summary>
        /// Bound to the main looper; every BackgroundJob started here receives this handler.
        /// </summary>
        private readonly Android.OS.Handler mImageBackgroundWorkerHandler = new Android.OS.Handler(Android.OS.Looper.MainLooper);
        /// <summary>
        /// Static, so it outlives the instance: true only while the crop currently on screen is the
        /// detector's proposal, and reported to analytics when saving.
        /// </summary>
        public static bool IsCropModelGenerated { get; set; }
        public HighlightView Crop { get; set; }

        public bool Saving { get; set; }

        /// <summary>
        /// Passed to Util.Transform when a fixed output size is requested with scaling; the
        /// "scaleUpIfNeeded" extra can override the default of true.
        /// </summary>
        private bool scaleUp = true;
        private Android.Net.Uri saveUri;
        private int aspectX;
        private int aspectY;
        private int outputX;
        private int outputY;
        private bool scale;
        private CropImageView imageView;
        private Bitmap bitmap;
        private string imagePath;
        private TextView invoiceName;
        private TextView missionName;
        private ImageView saveAndResure;
        private ImageView save;
        private ImageView rotateRight;
        private ImageView rotateLeft;
        private ImageView discard;
        private TableRow detailsView;
        private Point listMissionsAnchor;
        private LinearLayout missionSelector;
        private Mission mission;        
        /// <summary>
        /// Static and shared between CropImage, the save paths and OnActivityResult, so the crop
        /// survives until the first-OCR pop-up returns; OnDestroy clears it.
        /// </summary>
        private static Bitmap croppedImage;
        /// <summary>
        /// JPEG unless the caller names another format in the "outputFormat" extra.
        /// </summary>
        Bitmap.CompressFormat outputFormat = Bitmap.CompressFormat.Jpeg;

        private List<ExtendedMission> missionsToUse;
        private bool useOcrAgain;
        private bool isAnAttachedFile;
        private bool isShared;
        private string photoSource;
        private FastScanType fastScanType;

        /// <summary>
        /// Guid.Empty means no multi-page invoice is in progress; any other value disables editing
        /// of the name and mission.
        /// </summary>
        private Guid currentMultiPageInvoiceId;
        
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.AddFlags(WindowManagerFlags.Fullscreen);

            // The window feature and fullscreen flag are set before base.OnCreate and
            // SetContentView, the order Android needs for RequestWindowFeature.
            base.OnCreate(savedInstanceState);

            // Intented to handle app restart after unexpected kill
            if (ViewModel.Current == null)
            {
                // Nothing below can run without the view model, so the activity returns here
                // before any layout is inflated.
                BrateraApplication.RestartApp(this);
                return;
            }

            SetContentView(Com.Microblink.Library.Resource.Layout.camera_capture_overlay);

            // Styling and localization are applied to the layout's root view, the first child of
            // the content frame.
            ViewGroup v = (ViewGroup)((ViewGroup)FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
            v.SetFontAndApplyTheme(this);
            v.LocalizeEditText();

            imageView = FindViewById<CropImageView>(Com.Microblink.Library.Resource.Id.image);

            saveAndResure = FindViewById<ImageView>(Com.Microblink.Library.Resource.Id.saveAndRelive);
            rotateRight = FindViewById<ImageView>(Com.Microblink.Library.Resource.Id.rotate_right);
            rotateLeft = FindViewById<ImageView>(Com.Microblink.Library.Resource.Id.rotate_left);
            save = FindViewById<ImageView>(Com.Microblink.Library.Resource.Id.save);
            discard = FindViewById<ImageView>(Com.Microblink.Library.Resource.Id.discard);
            detailsView = FindViewById<TableRow>(Com.Microblink.Library.Resource.Id.detailsView);
            fastScanType = FastScanType.None;

            SetAccessabilityLabels();

            if (Intent.HasExtra("KeyMultipageInvoiceId"))
            {
                // This must run before CanEditInvoiceNameAndMission is called further down,
                // because a non-empty id makes that check return false and hides the details row.
                Guid.TryParse(Intent.GetStringExtra("KeyMultipageInvoiceId"), out currentMultiPageInvoiceId);
            }
            
            // The extra matches a FastScanType name. Only Multipage and Save show the extra
            // button, each with its own icon; any other value keeps it in its layout state.
            if (Intent.HasExtra("FastScanType") && Enum.TryParse(Intent.GetStringExtra("FastScanType"), out fastScanType))
            {
                switch (fastScanType)
                {
                    case FastScanType.Multipage:                        
                        saveAndResure.Visibility = ViewStates.Visible;
                        saveAndResure.SetImageResource(Resource.Drawable.ic_flash_new_page);
                        break;
                    case FastScanType.Save:
                        saveAndResure.Visibility = ViewStates.Visible;
                        saveAndResure.SetImageResource(Resource.Drawable.ic_flash_save);
                        break;
                }
            }

            saveAndResure.Click += (a, b) =>
            {
                // With Save this calls OnSaveClicked(true, true) and with Multipage
                // OnSaveClicked(false, true), so both ask the caller to capture again; any other
                // type gives (false, false).
                OnSaveClicked(fastScanType == FastScanType.Save, fastScanType == FastScanType.Multipage || fastScanType == FastScanType.Save);
            };

            // Hidden for a multi-page continuation, a camera started without tabs, or an attached
            // file.
            if (!CanEditInvoiceNameAndMission()) {   
                detailsView.Visibility = ViewStates.Gone;
            }
            else {
                invoiceName = FindViewById<TextView>(Com.Microblink.Library.Resource.Id.invoiceName);
                invoiceName.Text = Intent.HasExtra("InvoiceName") ? Intent.GetStringExtra("InvoiceName") : string.Empty;

                missionName = FindViewById<TextView>(Com.Microblink.Library.Resource.Id.missionName);
                if (Intent.HasExtra("MISSION_ID"))
                {
                    // new Guid throws a FormatException if the extra is not a valid GUID string.
                    mission = ViewModel.Current.GetMission(new Guid(Intent.GetStringExtra("MISSION_ID")));
                }
                else
                {
                    mission = ViewModel.Current.GetLastUsedMission();
                }
                missionName.Text = mission.Name;
                missionSelector = FindViewById<LinearLayout>(Com.Microblink.Library.Resource.Id.missionSelector);
                missionSelector.Background = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.ParseColor(CompanyThemeHelpers.GetPrimaryColorDarkHex()));
                missionSelector.Click += (a, b) =>
                {
                    ShowMissionsList();
                };
            }

            // Without extras, bitmap stays null and the activity finishes just below.
            Android.OS.Bundle extras = Intent.Extras;
            if (extras != null)
            {
                imagePath = extras.GetString("ImagePath");
                if (extras.GetString("output") != null)
                {
                    // With no "output" extra the crop is written back over the source image path.
                    saveUri = getImageUri(extras.GetString("output"));
                }
                else
                {
                    saveUri = getImageUri(imagePath);
                }
                // getBitmap downsamples large images, so crop coordinates refer to the decoded
                // size and not to the file's full resolution.
                bitmap = getBitmap(imagePath);

                aspectX = extras.GetInt("aspectX");
                aspectY = extras.GetInt("aspectY");
                outputX = extras.GetInt("outputX");
                outputY = extras.GetInt("outputY");
                scale = extras.GetBoolean("Scale", true);
                scaleUp = extras.GetBoolean("scaleUpIfNeeded", true);

                if (extras.GetString("outputFormat") != null)
                {
                    outputFormat = Bitmap.CompressFormat.ValueOf(extras.GetString("outputFormat"));
                }
            }

            if (bitmap == null)
            {
                Finish();
                return;
            }

            // Discard 
            discard.Click += (sender, e) =>
            {
                SetResult(Result.Canceled);
                Finish();
            };

            // Save Output
            save.Click += (sender, e) =>
            {
                OnSaveClicked(fastScanType == FastScanType.Save);
            };

            // Rotate left
            rotateLeft.Click += (o, e) =>
            {
                // Crop still holds the highlight for the image before rotation, because it is only
                // replaced inside AddHighlightView. Its rectangle is mapped into the rotated
                // image: new left = old top, new top = new height minus old right, new right = old
                // bottom, new bottom = new height minus old left. Example: a 1000x2000 image with
                // crop (100,200,400,600) becomes 2000x1000 with crop (200,600,600,900).
                bitmap = Util.RotateImage(bitmap, -90);
                RotateBitmap bm = new RotateBitmap(bitmap);
                imageView.SetImageRotateBitmapResetBase(bm, true);
                AddHighlightView(Crop.CropRect.Top, bitmap.Height - Crop.CropRect.Right, Crop.CropRect.Bottom, bitmap.Height - Crop.CropRect.Left);                          
            };

            // Rotate right
            rotateRight.Click += (o, e) =>
            {
                // Mirror of the left rotation using the new width: (W - old bottom, old left, W -
                // old top, old right). Example: 1000x2000 with crop (100,200,400,600) becomes
                // 2000x1000 with crop (1400,100,1800,400).
                bitmap = Util.RotateImage(bitmap, 90);
                RotateBitmap bm = new RotateBitmap(bitmap);
                imageView.SetImageRotateBitmapResetBase(bm, true);                
                AddHighlightView(bitmap.Width - Crop.CropRect.Bottom, Crop.CropRect.Left, bitmap.Width - Crop.CropRect.Top, Crop.CropRect.Right);
            };

            imageView.SetImageBitmapResetBase(bitmap, true);

            // With no coordinates, the first highlight is the detector's proposal or the centred
            // default.
            AddHighlightView();

            if (Intent.HasExtra("InvoicePhotoSource")) {
                photoSource = Intent.GetStringExtra("InvoicePhotoSource");
            }
            // photoSource stays null when the extra is absent, and it is still passed to the
            // check.
            if (ViewModel.Current.ShouldShowLegalArchivingHelp(photoSource))
            {
                ViewModel.Current.ShowLegalArchivingHelpAlert(this);
            }
        }

        protected override void OnStart()
        {
            // Logs "Null" for a mission or name that was never set, which happens when the details
            // row is hidden.
            ViewModel.Current.Device.AppCenterTrackEvent("CropImage.OnStart",
                new System.Collections.Generic.Dictionary<string, string>() {
                    { "MissionId", mission != null ? mission.Id.ToString() : "Null" },
                    { "InvoiceName", invoiceName != null ? invoiceName.Text : "Null" },
                });

            base.OnStart();
        }

        private void SetAccessabilityLabels()
        {
            save.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("additem.appbar.validate");
            discard.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("picture.menu.discard");
            rotateRight.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.crop.rotateRight");
            rotateLeft.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.crop.rotateLeft");
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            // Records the selector's position on screen so ShowMissionsList can place its pop-up
            // just below it. This needs the window laid out, which is why it runs on focus and not
            // in OnCreate.
            if (missionSelector != null && CanEditInvoiceNameAndMission())
            {
                int[] missionLocation = new int[2];
                missionSelector.GetLocationOnScreen(missionLocation);
                listMissionsAnchor = new Point();
                listMissionsAnchor.X = missionLocation[0];
                listMissionsAnchor.Y = missionLocation[1];
                base.OnWindowFocusChanged(hasFocus);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (bitmap != null && !bitmap.IsRecycled)
            {
                // The full-size working bitmap is recycled here. The static croppedImage reference
                // is only dropped, because a save job may still own that bitmap.
                bitmap.Recycle();
            }

            if (croppedImage != null)
            {
                croppedImage = null;
            }
        }
        
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Passing zeros turns off the exit animation.
            OverridePendingTransition(0, 0);
        }

        /// <summary>
        /// Builds and shows a new HighlightView. Explicit coordinates, used after a rotation, take
        /// priority. Without them the detector's proposal is used when it succeeded; otherwise a
        /// centred rectangle covering 95% of each side, narrowed to aspectX:aspectY when both are
        /// set.
        /// </summary>
        private void AddHighlightView(
                float? left = null,
                float? top = null,
                float? right = null,
                float? bottom = null) {
            int width = bitmap.Width;
            int height = bitmap.Height;
            bool shouldDisplayAutoCropFlag = ViewModel.Current.DisplayAutoCropFlag();
            bool autoCropSavedUserSetting = ViewModel.Current.AutoCropSavedUserSetting();
            
            int resultWidth = (int)(width * 95.0 / 100.0);
            int resultHeight = (int)(height * 95.0 / 100.0);

            // Example: a 1000x2000 bitmap with aspect 4:3 starts at 950x1900; since 4 > 3 the
            // height becomes 950*3/4 = 712, giving the rectangle (25,644,975,1356).
            if (aspectX != 0 && aspectY != 0)
            {
                if (aspectX > aspectY)
                {
                    resultHeight = resultWidth * aspectY / aspectX;
                }
                else
                {
                    resultWidth = resultHeight * aspectX / aspectY;
                }
            }

            int x = (width - resultWidth) / 2;
            int y = (height - resultHeight) / 2;
            RectF expectedCropRect = new RectF(x, y, x + resultWidth, y + resultHeight);
            RectF proposalCropRect = expectedCropRect; 
            IsCropModelGenerated = false;

            // Inference runs only when the auto-crop flag is shown, the user setting is on and
            // CameraActivity has loaded the model.
            if (shouldDisplayAutoCropFlag && autoCropSavedUserSetting && CameraActivity.ModelLoaded) {
                try {
                    // The bitmap is resized bilinearly to the detector's input size. Its output is
                    // mapped back onto the bitmap's own size by MapOutputCoordinates.
                    var imageProcessor = new ImageProcessor.Builder()
                        .Add(new ResizeOp(CameraActivity.TfInputSize.Height, CameraActivity.TfInputSize.Width,
                            ResizeOp.ResizeMethod.Bilinear))
                        .Build();

                    var image = new TensorImage(DataType.Uint8);
                    image.Load(bitmap);
                    var processedImage = imageProcessor.Process(image);

                    Stopwatch sw = Stopwatch.StartNew();
                    var predictions = CameraActivity.Detector.Predict(processedImage);
                    sw.Stop();
                    ViewModel.Current.Device.AppCenterTrackEvent("AutoCropSucceeded", new System.Collections.Generic.Dictionary<string, string>() {
                            { "ImageWidth", width.ToString() },
                            { "ImageHeight", height.ToString() },
                            { "ModelExecutionTime", sw.ElapsedMilliseconds.ToString() }
                        });

                    // Keeps the prediction with the highest score. With no predictions, Aggregate
                    // throws InvalidOperationException, which the catch below reports, and the
                    // centred rectangle is kept.
                    proposalCropRect = MapOutputCoordinates(
                        predictions
                            .Aggregate((p1, p2) => p1.Score > p2.Score ? p1 : p2)
                            .Location,
                        bitmap.Width, bitmap.Height);

                    IsCropModelGenerated = true;
                }
                catch (Exception e) {
                    ViewModel.Current.Device.AppCenterReportException(e);
                }
            }

            RectF cropRect;
            if (!left.HasValue || !top.HasValue || !right.HasValue || !bottom.HasValue) {
                if (IsCropModelGenerated) {
                    cropRect = proposalCropRect;
                }
                else {
                    cropRect = expectedCropRect;
                }
            }
            else {
                // Coordinates from a rotation are never tagged as model-generated, even when the
                // rectangle they were mapped from was.
                cropRect = new RectF(left.Value, top.Value, right.Value, bottom.Value);
                IsCropModelGenerated = false;
            }

            try {
                // If the detector's rectangle cannot be set up, the exception is reported and the
                // centred default is shown instead.
                ShowHighlight(cropRect, width, height);
            }
            catch (Exception e)
            {
                ViewModel.Current.Device.AppCenterReportException(e);
                // Model output produced an error on specific images => fallback to basic crop
                ShowHighlight(expectedCropRect, width, height);
            }
        }

        private void ShowHighlight(RectF cropRect, int width, int height) {
            // The previous highlight is replaced and not reused. The image rectangle uses the
            // bitmap's pixel size, and the aspect is locked only when both aspect values are
            // non-zero.
            Crop = new HighlightView(imageView);
            Rect imageRect = new Rect(0, 0, width, height);
            Crop.Setup(imageView.ImageMatrix, imageRect, cropRect, aspectX != 0 && aspectY != 0);
            imageView.ClearHighlightViews();
            // For attached files the old highlight is cleared but no new one is added, so nothing
            // can be adjusted, and the rotate buttons keep their layout visibility.
            if (!Intent.HasExtra("IsAnAttachedFile"))
            {
                FindViewById<ImageView>(Com.Microblink.Library.Resource.Id.rotate_left).Visibility = ViewStates.Visible;
                FindViewById<ImageView>(Com.Microblink.Library.Resource.Id.rotate_right).Visibility = ViewStates.Visible;
                Crop.Focused = true;
                imageView.AddHighlightView(Crop);
                if (IsCropModelGenerated) {
                    // The first-auto-crop and first-crop dialogs are keyed by these names; the
                    // device layer decides whether they appear again.
                    ViewModel.Current.Device.ShowDoNotAskMeAgainDialog("FirstAutoCropCustomAlertSeen", this);
                }
                ViewModel.Current.Device.ShowUserExperiencePopUp("FirstCrop", null, null, this);
            }
        }

        /// <summary>
        /// Limits value to [min, max]. For example, Clip(-0.05, 0, 1) gives 0 and Clip(1.2, 0, 1)
        /// gives 1.
        /// </summary>
        float Clip(float value, int min, int max) {
            float output = value > max ? max : value;
            return value < min ? min : output;
        }

        /// <summary>
        /// Detector locations are treated as fractions of the image. Example: on a 1000x2000
        /// bitmap, (0.1, 0.2, 1.2, 0.9) becomes (100, 400, 1000, 1800).
        /// </summary>
        RectF MapOutputCoordinates(RectF location, int width, int height) {
            return new RectF(Clip(location.Left, 0, 1) * width, Clip(location.Top, 0, 1) * height,
                Clip(location.Right, 0, 1) * width, Clip(location.Bottom, 0, 1) * height); 
        }

        void ShowMissionsList()
        {
            // The pop-up is 50 px wider than the selector and half the screen tall.
            int width = missionSelector.Width + 50;
            int height = Resources.DisplayMetrics.HeightPixels / 2;
            LinearLayout pwlayout = (LinearLayout)FindViewById(Com.Microblink.Library.Resource.Id.llyPW);

            View layout = ((LayoutInflater)GetSystemService(Android.Content.Context.LayoutInflaterService))
                .Inflate(Com.Microblink.Library.Resource.Layout.crop_targets_list_loader, pwlayout);

            var myListView = layout.FindViewById<ListView>(Com.Microblink.Library.Resource.Id.lstPopupList);
            // Editable missions are loaded once per activity and reused on later openings. The
            // item click indexes the same list, so positions stay aligned with the adapter.
            if(missionsToUse == null)
            {
                missionsToUse = ViewModel.Current.GetEditableMissions();
            }
            var missionNames = from m in missionsToUse select m.Name;
            var adapter = new ArrayAdapter<String>(this, Android.Resource.Layout.SimpleListItem1, missionNames.ToList());
            myListView.Adapter = adapter;
            PopupWindow popup = new PopupWindow(this);
            popup.ContentView = layout;
            popup.Width = width;
            popup.Height = height;
            popup.Focusable = true;
            float x, y;
            x = 0;
            y = missionSelector.Height;
            myListView.ItemClick += (s, e) =>
            {
                var mission = missionsToUse[e.Position];
                missionName.Text = mission.Name;
                this.mission = mission;
                popup.Dismiss();
            };
            popup.SetBackgroundDrawable(new ColorDrawable(Color.White));
            // Placed at the selector's left edge and directly below it, using the anchor saved in
            // OnWindowFocusChanged.
            popup.ShowAtLocation(layout, GravityFlags.NoGravity, listMissionsAnchor.X + (int)x, listMissionsAnchor.Y + (int)y);
        }

        private Android.Net.Uri getImageUri(String path)
        {
            return Uri.FromFile(new Java.IO.File(path));
        }

        /// <summary>
        /// Decodes the image with a power-of-two sample size, so neither side is much larger than
        /// 2048 px. On any exception it logs the message and returns null, which makes OnCreate
        /// finish.
        /// </summary>
        private Bitmap getBitmap(String path)
        {
            Android.Net.Uri uri = getImageUri(path);

            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            try
            {
                const int imageMaxSize = 2048;

                using (System.IO.Stream inputStream = ContentResolver.OpenInputStream(uri))
                {
                    // With InJustDecodeBounds only OutWidth and OutHeight are filled; no pixels
                    // are allocated.
                    DecodeStream(inputStream, null, options);
                }

                // Calculate inSampleSize
                int sampleSize = 1;
                if (options.OutHeight > imageMaxSize || options.OutWidth > imageMaxSize)
                {
                    // log(2048/max)/log(0.5) equals log2(max/2048), rounded to the nearest whole
                    // number and raised to a power of 2. Example: a 4000 px side gives log2(1.95),
                    // about 0.97, so 1 and a sample size of 2 (2000 px); a 6000 px side gives
                    // about 1.55, so 2 and a size of 4 (1500 px).
                    sampleSize = (int)Math.Pow(2, (int)Math.Round(Math.Log(imageMaxSize /
                        (double)Math.Max(options.OutHeight, options.OutWidth)) / Math.Log(0.5)));
                }

                // Decode bitmap with inSampleSize set
                BitmapFactory.Options o2 = new BitmapFactory.Options();
                o2.InSampleSize = sampleSize;
                // A second stream is opened because the first was consumed by the bounds pass.
                using (System.IO.Stream inputStream = ContentResolver.OpenInputStream(uri))
                {
                    return BitmapFactory.DecodeStream(inputStream, null, o2);
                }
            }
            catch (Exception e)
            {
                Log.Error(this.GetType().Name, e.Message);
                return null;
            }
        }

        /// <summary>
        /// async void, so SaveOutput does not wait for the picture save. The code before the first
        /// await runs at once, so currentMultiPageInvoiceId is set to a newly created invoice
        /// before the caller reads it.
        /// </summary>
        async void SaveMultiImage(bool isMultiPageInvoice, bool useAgain, Bitmap croppedImage)
        {
            Invoice newInvoice;
            // The first page creates the invoice, using the chosen mission, the typed name if any,
            // GPS data from the last location and an Import source when the image was imported.
            // Later pages load the invoice by its id.
            if (Guid.Empty.Equals(currentMultiPageInvoiceId))
            {
                GpsData gpsData = BaseActivity.GetGpsDataFromLocation(BaseActivity.Location);
                newInvoice = ViewModel.Current.GetNewInvoice(false, false, mission);
                newInvoice.PhotoSource = PhotoSource.Scan;
                if (newInvoice != null)
                {
                    if (invoiceName != null && !string.IsNullOrWhiteSpace(invoiceName.Text))
                    {
                        newInvoice.Name = invoiceName.Text;
                    }
                    if (string.Equals(photoSource, PhotoSource.Import.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        newInvoice.PhotoSource = PhotoSource.Import;
                    }

                    ViewModel.Current.AddNewInvoiceFromPicture(newInvoice, gpsData, RunOnUiThread, newInvoice.PhotoSource, this);
                    currentMultiPageInvoiceId = newInvoice.Id;
                }
            }
            else
            {
                newInvoice = ViewModel.Current.GetInvoice(currentMultiPageInvoiceId);
            }

            Guid pictureSavedId = Guid.NewGuid();
            // An imported page added to an invoice begun from a scan switches the whole invoice to
            // Import.
            if (string.Equals(photoSource, PhotoSource.Import.ToString(), StringComparison.OrdinalIgnoreCase) && newInvoice.PhotoSource != PhotoSource.Import)
            {
                ViewModel.Current.UpdateInvoicePhotoSource(newInvoice.Id, PhotoSource.Import, RunOnUiThread);
            }
            // The picture is stored under a fresh id, then recycled and linked to the invoice. The
            // bitmap must not be used by anyone else after this.
            await ImageTools.SavePicture(pictureSavedId, croppedImage);
            croppedImage.Recycle();
            ViewModel.Current.AssingImageToInvoice(pictureSavedId, newInvoice);
        }

        void OnSaveClicked(bool isMultiPageInvoice, bool useAgain = false)
        {
            // Kept so OnActivityResult can resume the same save after the first-OCR pop-up.
            useOcrAgain = useAgain;
            if (Intent.HasExtra("IsAnAttachedFile"))
            {
                bool.TryParse(Intent.GetStringExtra("IsAnAttachedFile"), out isAnAttachedFile);
            }
            else
            {
                isAnAttachedFile = false;
            }

            // The 50-character name limit applies only when the name is editable and this is
            // neither a multi-page save nor an attached file; otherwise the save goes ahead.
            if ((isMultiPageInvoice || isAnAttachedFile) || 
                (CanEditInvoiceNameAndMission() && invoiceName.Text.Length <= 50) || !CanEditInvoiceNameAndMission())
            {
                // Saving stops repeated clicks from cropping and starting a second background
                // save.
                if (Saving)
                {
                    return;
                }
                
                Saving = true;

                CropImage();

                bool dataReturned = false;
                Android.OS.Bundle extras = Intent.Extras;
                if (extras != null)
                {
                    isShared = extras.GetBoolean("IsShared");
                }
                if (extras != null)
                {
                    // When the caller asks for data back, only the name and photo source are
                    // returned and the activity finishes; the cropped bitmap is not written to
                    // disk in this path.
                    if (extras.GetParcelable("data") != null || extras.GetBoolean("return-data"))
                    {
                        Android.OS.Bundle newExtras = new Android.OS.Bundle();                        

                        newExtras.PutString("InvoiceName", invoiceName?.Text);
                        newExtras.PutString("InvoicePhotoSource", photoSource);

                        Intent returnedData = new Intent();
                        returnedData.PutExtras(newExtras);

                        SetResult(Result.Ok, returnedData);
                        Finish();
                        dataReturned = true;
                    }
                }

                if (!dataReturned)
                {
                    // On the very first OCR the pop-up is shown instead of saving; the save
                    // continues in OnActivityResult. Attached files skip this step.
                    if (!isAnAttachedFile && ViewModel.Current.Device.GetSetting("FirstOCR") == null)
                    {
                        ViewModel.Current.Device.ShowUserExperiencePopUp("FirstOCR", null, null, this);
                    }
                    else
                    {
                        // The bitmap is captured in a local so the job saves this crop even if the
                        // static field changes.
                        var bitmapToSave = croppedImage;
                        if (isAnAttachedFile)
                        {
                            BackgroundJob.StartBackgroundJob(this, null, ViewModel.Current.Localization.GetLocalizedString("crop.saving"), () =>
                            {
                                SaveAttachedFile(bitmapToSave);
                            }, mImageBackgroundWorkerHandler);
                        }
                        else if (isMultiPageInvoice)
                        {                        
                            BackgroundJob.StartBackgroundJob(this, null, ViewModel.Current.Localization.GetLocalizedString("crop.saving"), () =>
                            {
                                SaveOutput(bitmapToSave, true, useAgain);
                            }, mImageBackgroundWorkerHandler);
                        }
                        else
                        {
                            BackgroundJob.StartBackgroundJob(this, null, ViewModel.Current.Localization.GetLocalizedString("crop.saving"), () =>
                            {
                                SaveOutput(bitmapToSave, false, useAgain);
                            }, mImageBackgroundWorkerHandler);
                        }
                    }
                }
            }
            else
            {
                this.ShowToast(ViewModel.Current.Localization.GetLocalizedString("crop.exception.longName"), "", ToastState.Error);
            }


            // Runs whether or not the save went ahead, recording whether the crop was still the
            // detector's proposal.
            if (ViewModel.Current.DisplayAutoCropFlag() && ViewModel.Current.AutoCropSavedUserSetting() && CameraActivity.ModelLoaded) {
                ViewModel.Current.Device.AppCenterTrackEvent("AutoCropPredictionIsModified", new System.Collections.Generic.Dictionary<string, string>() {
                    {"LastCropIsModelGenerated", IsCropModelGenerated.ToString()},
                });
            }

        }

        private void CropImage()
        {
            // CropRect is in bitmap pixels; drawing it into a bitmap of the same size copies the
            // region 1:1.
            Rect r = Crop.CropRect;

            int width = r.Width();
            int height = r.Height();

            // Rgb565 stores 16 bits per pixel with no alpha channel.
            croppedImage = Bitmap.CreateBitmap(width, height, Bitmap.Config.Rgb565);
            using (Canvas canvas = new Canvas(croppedImage))
            {
                var sourceRect = new Rect(0, 0, width, height);
                canvas.DrawBitmap(bitmap, r, sourceRect, null);
                if (outputX != 0 && outputY != 0)
                {
                    // With a fixed output size, scale resizes the crop through Util.Transform. The
                    // old bitmap is recycled only when Transform returned a different one.
                    if (scale)
                    {
                        /* Scale the image to the required dimensions */
                        Bitmap old = croppedImage;
                        croppedImage = Util.Transform(new Matrix(), croppedImage, outputX, outputY, scaleUp);
                        if (old != croppedImage)
                        {
                            old.Recycle();
                        }
                    }
                    else
                    {

                        /* Don't scale the image crop it to the size requested.
                         * Create an new image with the cropped image in the center and
                         * the extra space filled.
                         */

                        // Don't scale the image but instead fill it so it's the
                        // requested dimension
                        Bitmap b = Bitmap.CreateBitmap(outputX, outputY, Bitmap.Config.Rgb565);
                        Canvas canvasB = new Canvas(b);

                        Rect source = Crop.CropRect;
                        Rect dest = new Rect(0, 0, outputX, outputY);

                        // Example: an 800x600 crop into a 400x400 output gives dx=200 and dy=100,
                        // so the centre 400x400 of the source is taken. A 300x300 crop gives
                        // dx=dy=-50, so it is drawn unscaled into the centred 300x300 of the
                        // output.
                        int dx = (source.Width() - dest.Width()) / 2;
                        int dy = (source.Height() - dest.Height()) / 2;

                        // If the srcRect is too big, use the center part of it.
                        source.Inset(Math.Max(0, dx), Math.Max(0, dy));

                        // If the dstRect is too big, use the center part of it.
                        dest.Inset(Math.Max(0, -dx), Math.Max(0, -dy));

                        // Draw the cropped bitmap in the center
                        canvasB.DrawBitmap(bitmap, source, dest, null);

                        // Set the cropped bitmap as the new bitmap
                        croppedImage.Recycle();
                        croppedImage = b;
                    }
                }

            }
        }

        /// <summary>
        /// Writes nothing. It returns the save URI's path and passes the "AttachedFileSource" extra
        /// back to the caller.
        /// </summary>
        private void SaveAttachedFile(Bitmap croppedImage)
        {
            if (saveUri != null)
            {
                Android.Content.Intent origIntent = new Android.Content.Intent();
                origIntent.PutExtra("AttachedFilePath", saveUri.Path);
                if(Intent.HasExtra("AttachedFileSource"))
                {
                    origIntent.PutExtra("AttachedFileSource", Intent.GetStringExtra("AttachedFileSource"));
                }
                SetResult(Result.Ok, origIntent);
                Finish();
            }
            else
            {
                Log.Error(this.GetType().Name, "Image url not set !");
            }
        }

        private void SaveOutput(Bitmap croppedImage, bool isMultiPageInvoice, bool useAgain = true)
        {
            if (saveUri != null)
            {
                try
                {
                    // Quality 90 applies to JPEG and WebP; PNG ignores it. A write failure is only
                    // logged, and the result is still returned.
                    using (System.IO.Stream outputStream = ContentResolver.OpenOutputStream(saveUri))
                    {
                        if (outputStream != null)
                        {
                            croppedImage.Compress(outputFormat, 90, outputStream);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(this.GetType().Name, exception.Describe());
                }

                Android.OS.Bundle newExtras = new Android.OS.Bundle();
                newExtras.PutString("InvoicePhotoSource", photoSource);
                newExtras.PutString("FastScanType", fastScanType.ToString());
                if (CanEditInvoiceNameAndMission())
                {
                    // A blank name becomes the localized default name built with the current time.
                    // The chosen mission is also stored as the last used one.
                    newExtras.PutString("InvoiceName", string.IsNullOrWhiteSpace(invoiceName.Text) ? ViewModel.Current.Localization.GetLocalizedString("invoice.default.name", DateTime.Now) : invoiceName.Text);
                    newExtras.PutString("MISSION_ID", mission.Id.ToString());
                    ViewModel.Current.SetLastUsedMission(mission.Id);
                }
                
                Intent returnedData = new Intent();

                if (isMultiPageInvoice)
                {
                    // This must run before the id is read: it sets currentMultiPageInvoiceId for a
                    // new invoice. When no further page is wanted, the id is reset so the caller
                    // gets Guid.Empty.
                    SaveMultiImage(isMultiPageInvoice, useAgain, croppedImage);
                    if (useAgain == false)
                    {
                        currentMultiPageInvoiceId = Guid.Empty;
                    }                    
                    newExtras.PutString("KeyMultipageInvoiceId", currentMultiPageInvoiceId.ToString());
                }
                if (isShared)
                {
                    // Shared images are moved to their final location, and the invoice is added
                    // and synced from the callback.
                    ImageTools.MovePictureToFinalDestinationForSharedFiles(new Java.IO.File(saveUri.Path), invoiceName?.Text ?? string.Empty, mission, async (i) =>
                    {
                        ViewModel.Current.AddNewInvoiceFromPictureAndSync(i, null, (action) => RunOnUiThread(action), i.PhotoSource, this);
                    });
                    Finish();
                }
                returnedData.PutExtras(newExtras);

                // FirstUser tells the caller to capture another page; Ok ends the flow.
                SetResult(useAgain ? Result.FirstUser : Result.Ok, returnedData);
                Finish();
            }
            else
            {
                Log.Error(this.GetType().Name, "not defined image url");
            }

            // In the multi-page case the bitmap belongs to SaveMultiImage, which recycles it after
            // saving, so it is recycled here only otherwise.
            if (!isMultiPageInvoice || saveUri == null)
            {
                croppedImage.Recycle();
            }
            Finish();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Resumes the save held back for the first-OCR pop-up. It uses the static croppedImage
            // and the useOcrAgain flag stored by OnSaveClicked.
            if (requestCode == Constants.UserExperienceRequestCode)
            {
                var bitmapToSave = croppedImage;
                BackgroundJob.StartBackgroundJob(this, null, ViewModel.Current.Localization.GetLocalizedString("crop.saving"), () =>
                {
                    SaveOutput(bitmapToSave, fastScanType == FastScanType.Save, useOcrAgain);
                }, mImageBackgroundWorkerHandler);
            }
        }

        /// <summary>
        /// False when a multi-page invoice is in progress, when the camera was started without
        /// tabs, or when the image is an attached file; the name and mission are editable only
        /// otherwise.
        /// </summary>
        private bool CanEditInvoiceNameAndMission()
        {
            Guid multiPageGuid = Guid.Empty;
            if (!multiPageGuid.Equals(currentMultiPageInvoiceId) || Intent.GetBooleanExtra("CameraWithoutTabView", false))
            {
                return false;
            }
            return !Intent.HasExtra("IsAnAttachedFile");
        }
    }
}
