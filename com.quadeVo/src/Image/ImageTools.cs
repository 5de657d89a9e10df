/*
 * Prepares picked, shared or captured images and PDFs for invoices on Android. It decodes bitmaps
 * at a reduced sample size, renders the first page of a PDF, stores JPEG pictures through
 * ViewModel.Current, and checks PDF files before sending them to invoice creation, receipt storage
 * or attachment. Much of the code turns a content or document Uri into a readable local path. It
 * checks the Uri's authority, then falls back to MediaStore queries, the public Download folder,
 * or copies into the app cache. The static filePathUri is set by GetRealPathFromUri and read by
 * the fallback in GetDataColumn, which is only called from there. Most failures are reported
 * through the view model and returned as null, empty strings or localization keys instead of being
 * rethrown.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.Net;
using Android.OS;
using Android.OS.Storage;
using Android.Provider;
using Android.Text;
using AndroidX.Core.Content;
using com.quadeVo.CustomCamera.ImageCropper;
using Bratera.Common.Archiving;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Java.IO;
using Java.Nio;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using NoteDeFraisPortable.Mobile.Utils;
using ThemableViews;

namespace com.quadeVo.Image
{
    public static class ImageTools
    {
        /// <summary>
        /// Provider authorities compared case-insensitively with Uri.Authority by the Is...
        /// predicates at the end of the class. GetRealPathFromUri uses those predicates to choose
        /// how to resolve a Uri.
        /// </summary>
        const string _externalStorageAuthority = "com.android.externalstorage.documents";
        const string _downloadsAuthority = "com.android.providers.downloads.documents";
        const string _mediaAuthority = "com.android.providers.media.documents";
        const string _photoAuthority = "com.google.android.apps.photos.content";
        const string _diskAuthority = "com.google.android.apps.docs.storage";
        const string _diskLegacyAuthority = "com.google.android.apps.docs.storage.legacy";
        /// <summary>
        /// Last Uri passed to GetRealPathFromUri. The IllegalArgumentException fallback in
        /// GetDataColumn copies from this Uri, not from its own uri argument. For a media document
        /// it therefore copies the original document Uri rather than the MediaStore Uri it queried.
        /// </summary>
        static Android.Net.Uri filePathUri;
        /// <summary>
        /// Get the resized version of a image
        /// </summary>
        /// <param name="imagePath">Path of the real image</param>
        /// <returns>A Bitmap</returns>
        public static Bitmap GetBitmapFromStream(string imagePath)
        {
            // First pass reads only the dimensions: with InJustDecodeBounds no pixels are decoded,
            // and only OutWidth and OutHeight are filled in.
            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };
            BitmapFactory.DecodeFile(imagePath, options);

            BitmapFactory.Options resizedOptions = new BitmapFactory.Options();
            // The sample size is the larger side divided by 2048, at least 1, truncated to int. A
            // 5000x3000 photo gives max(1, 1.46, 2.44) = 2.44, so 2, and each side is about
            // halved. A 4000x3000 photo gives 1.95, which truncates to 1, so it is decoded at full
            // size.
            resizedOptions.InSampleSize = (int)Math.Max(Math.Max(1d, (options.OutHeight / 2048d)), options.OutWidth / 2048d);
            return BitmapFactory.DecodeFile(imagePath, resizedOptions);
        }

        /// <summary>
        /// Get the resized version of a image
        /// </summary>
        /// <param name="imageStream">Stream of the real image</param>
        /// <returns>A Bitmap</returns>
        public static Bitmap GetBitmapFromStream(Stream imageStream)
        {
            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };
            BitmapFactory.DecodeStream(imageStream, default, options);

            BitmapFactory.Options resizedOptions = new BitmapFactory.Options();
            resizedOptions.InSampleSize = (int)Math.Max(Math.Max(1d, (options.OutHeight / 2048d)), options.OutWidth / 2048d);
            // Reading the header in the first pass advanced the stream, so this rewind is needed
            // before the real decode, and the stream must support seeking.
            imageStream.Seek(0, SeekOrigin.Begin);
            return BitmapFactory.DecodeStream(imageStream, default, resizedOptions);
        }
        /// <summary>
        /// Get Bitmap from pdf file
        /// (Used for icons)
        /// </summary>
        /// <param name="filename">pdf file</param>
        /// <returns>Pdf cover page if present</returns>
        public static Bitmap GetBitmapFromPdf(string filename)
        {
            // Returns null when the file does not exist or page 0 cannot be opened. Otherwise it
            // returns a bitmap the size of the first page in PDF points, with the page rendered
            // over a white fill. The renderer and page are closed here, and the bitmap belongs to
            // the caller.
            Bitmap bitmap = null;
            var file = new Java.IO.File(filename);
            if (file.Exists())
            {
                var renderer = new PdfRenderer(ParcelFileDescriptor.Open(file, ParcelFileMode.ReadOnly));

                PdfRenderer.Page page = renderer?.OpenPage(0);
                if (page != null)
                {
                    bitmap = Bitmap.CreateBitmap(page.Width, page.Height, Bitmap.Config.Argb8888);
                }

                bitmap?.EraseColor(Android.Graphics.Color.White);

                var canvas = new Android.Graphics.Canvas(bitmap);
                canvas?.DrawColor(Android.Graphics.Color.White);
                canvas?.DrawBitmap(bitmap, 0, 0, null);
                // ForDisplay rendering draws page 0 into the bitmap on top of the white
                // background.
                page?.Render(bitmap, null, null, PdfRenderMode.ForDisplay);
                page?.Close();
                renderer?.Close();
            }
            return bitmap;
        }

        /// <summary>
        /// Resize the image (if necessary) and save it on the picture folder
        /// </summary>
        /// <param name="id">Id of the invoice the picture belongs to</param>
        /// <param name="invoiceTempPicture">Temporary picture file to resize and save</param>
        public static async Task ResizeAndSavePicture(Guid id, Java.IO.File invoiceTempPicture)
        {
            // The downsampled bitmap is disposed as soon as SavePicture has compressed it, so
            // nothing on this path may keep a reference to it.
            using (var resizedBitmap = GetBitmapFromStream(invoiceTempPicture.Path))
            {
                await SavePicture(id, resizedBitmap);
            }
        }
        
        public static async Task SavePicture(Guid id, Bitmap resizedBitmap)
        {
            // The view model creates the output stream for the invoice id, and it is closed once
            // compression ends. The bitmap is written as JPEG at quality 90 of 100.
            using (var outStream = await ViewModel.Current.CreateImageFileAndGetStream(id))
            {
                resizedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, outStream);
            }
        }

        /// <summary>
        /// Create the factures folder if it doesn't exist
        /// </summary>
        public static Java.IO.File CreateTempPicturesDirIfNeeded(Android.App.Activity activity, bool shouldDisplayStoragePermission = true)
        {
            // Create the storage directory if it does not exist
            if (CustomCamera.ImageCropper.Util.IsStoragePermissionGranted(activity))
            {
                // With permission granted, this returns <app external files dir>/Bratera and
                // creates it when missing. Without permission it starts the permission request and
                // returns null, so callers must be ready for null.
                var picDir = new Java.IO.File(activity.GetExternalFilesDir(null), "Bratera");
                if (!(picDir.Exists()))
                {
                    picDir.Mkdirs();
                }
                return picDir;
            }
            // We request the storage permission if needed
            CustomCamera.ImageCropper.Util.RequestStoragePermission(activity);
            
            return null;
        }

        /// <summary>
        /// Check if the device have free space to continue the process
        /// </summary>
        public static bool IsStorageAvailable()
        {
            // Free space is measured on the primary external storage volume.
            StatFs stat = new StatFs(Android.OS.Environment.ExternalStorageDirectory.Path);
            long bytesAvailable;
            // API levels above 17 use the long getters. Older levels widen each int getter to long
            // before multiplying, so the product cannot overflow int.
            if ((int)Build.VERSION.SdkInt > 17)
            {
                bytesAvailable = stat.BlockSizeLong * stat.AvailableBlocksLong;
            }
            else
            {
                bytesAvailable = (long)stat.BlockSize * (long)stat.AvailableBlocks;
            }
            // At least 10 MB must be free. 10,485,760 bytes converts to exactly 10.0 and passes;
            // anything less fails.
            return (ConvertBytesToMegabytes(bytesAvailable) >= 10);
        }

        public static double ConvertBytesToMegabytes(long bytes)
        {
            // Binary megabytes: the divisor is 1,048,576, so 5,242,880 bytes gives 5.0.
            return (bytes / Math.Pow(1024, 2));
        }

        /// <summary>
        /// Method to save / resize the picture taken by the Camera or chosen in the galery to the final destination folder and delete the temp picture
        /// </summary>
        public static async Task MovePictureToFinalDestinationForSharedFiles(Java.IO.File invoicePicture, string invoiceName, Mission mission, Func<Invoice, Task> doAfterImageResize)
        {
            // A new invoice is created for the mission and marked as shared before the picture is
            // stored under its id. A blank or whitespace name keeps the name the new invoice was
            // created with.
            var invoice = ViewModel.Current.GetNewInvoice(false, false, mission, true);
            invoice.PhotoSource = PhotoSource.shared;
            if (!string.IsNullOrWhiteSpace(invoiceName))
            {
                invoice.Name = invoiceName;
            }

            Java.IO.File invoiceTempPicture = invoicePicture;
            // An empty file skips both the resize and the callback. It is still deleted below, so
            // the temp file never outlives this call.
            if (invoiceTempPicture.Length() > 0)
            {
                // Resize and save the picture to the final folder
                await ResizeAndSavePicture(invoice.Id, invoiceTempPicture);
                // And display the illustration
                if (doAfterImageResize != null)
                { 
                    await doAfterImageResize(invoice);
                }
            }
            // Remove the temp image
            invoiceTempPicture.Delete();
        }

        /// <summary>
        /// Method to save / resize the picture taken by the Camera or chosen in the galery to the final destination folder and delete the temp picture
        /// </summary>
        public static async Task MovePictureToFinalDestination(ICameraResultHandler activity, Func<Invoice, Task> doAfterImageResize)
        {
            // Same flow as the shared-file variant. Here the target invoice and the temp file both
            // come from the camera result handler instead of a newly created invoice.
            var invoiceTempPicture = activity.InvoiceTempPicture;
            if (invoiceTempPicture.Length() > 0)
            {
                // Resize and save the picture to the final folder
                await ResizeAndSavePicture(activity.InvoiceToAttachPictureTo.Id, invoiceTempPicture);
                // And display the illustration
                if (doAfterImageResize != null)
                {
                    await doAfterImageResize(activity.InvoiceToAttachPictureTo);
                }
            }

            // Remove the temp image
            invoiceTempPicture.Delete();
        }

        /// <summary>
        /// Reads the named string extra and parses it as a PhotoSource name. Without the extra the
        /// result is notSet. With a value that does not parse, Enum.TryParse sets the result to the
        /// enum's zero value.
        /// </summary>
        public static PhotoSource GetPhotoSourceFromIntent(this Intent intent, string photoSourceKey)
        {
            var photoSource = PhotoSource.notSet;
            if (intent.HasExtra(photoSourceKey))
            {
                Enum.TryParse(intent.GetStringExtra(photoSourceKey), out photoSource);
            }

            return photoSource;
        }


        /// <summary>
        /// Saves a PDF file locally
        /// </summary>
        public static async Task<string> SaveDataFromPdfFile(bool isFastScan, string filePath, Activity activity = null, Page page = null, Invoice invoice = null, Func<Invoice, string, bool?, GpsData, Task> doCreateInvoiceFromPdfFile = null, GpsData gpsData = null, bool isReceiptFile = false)
        {
            // An empty string means success; any other result is a localization key for
            // ShowPdfError. Checks run in order: extension and header first, then size. Only then
            // is one of three routes chosen, based on isFastScan and isReceiptFile.
            try
            {
                var pdfError = await ViewModel.Current.CheckPdfFileExtensionAndHeader(filePath);
                if (string.IsNullOrEmpty(pdfError))
                {
                    Java.IO.File file = new Java.IO.File(filePath);
                    // A file over the limit stops here with the size error key, before any invoice
                    // is created or any copy is made. Helpers.IsMaxSizeExceeded receives the file
                    // length together with the limit 4000.
                    if (Helpers.IsMaxSizeExceeded(Convert.ToUInt64(file.Length()), 4000ul))
                    {
                        return "invoice.Ocr.pdfSizeError";
                    }
                    else
                    {
                        // Fast scan hands the file to doCreateInvoiceFromPdfFile, so that delegate
                        // must be non-null on this route.
                        if (isFastScan)
                        {
                            if (await ViewModel.Current.IsMultiPagePdf(filePath))
                            {
                                // For a multi-page file the user chooses whether to split it: yes
                                // passes true for the split flag, no passes false.
                                ViewModel.Current.Device.ShowChoiceMessage(
                                    ViewModel.Current.Localization.GetLocalizedString("invoice.Ocr.doSplitModal.title"),
                                    ViewModel.Current.Localization.GetLocalizedString("invoice.Ocr.doSplitModal.content"),
                                    ViewModel.Current.Localization.GetLocalizedString("choice.yes"),
                                    ViewModel.Current.Localization.GetLocalizedString("choice.no"),
                                    null,
                                    activity,
                                    () =>
                                    {
                                        doCreateInvoiceFromPdfFile(invoice, filePath, true, gpsData);
                                    },
                                    () =>
                                    {
                                        doCreateInvoiceFromPdfFile(invoice, filePath, false, gpsData);
                                    });
                            }
                            else
                            {
                                // A single-page file passes null for the split flag.
                                await doCreateInvoiceFromPdfFile(invoice, filePath, null, gpsData);
                            }
                        }
                        else
                        {
                            // The receipt route needs a non-null invoice. The PDF bytes are copied
                            // into the invoice's image file, CreateTempPdf then writes the
                            // <guid>.pdf copies, and the upload is queued with the given GPS data.
                            if (isReceiptFile)
                            {
                                // copy file to the pdf/jpg file
                                using (var destinationStream = await ViewModel.Current.CreateImageFileAndGetStream(invoice.Id))
                                    await ViewModel.Current.CopyStreamToFile(destinationStream, filePath);

                                // Because the invoice is not null, CreateTempPdf also copies the
                                // file to the BrateraDownloads icon path for this invoice.
                                CreateTempPdf(filePath, GetInvoicePdfPath(invoice.Id, activity), activity, invoice);

                                //Queue the uploads
                                ViewModel.Current.QueueImageForUpload(invoice.Id, gpsData, true);
                            }
                            else
                            {
                                // Any other file is read fully into memory and attached to the
                                // given page under its original file name. The memory stream is
                                // rewound to position 0 first so DoAttachFile reads from the
                                // start.
                                string fileName = System.IO.Path.GetFileName(filePath);

                                using (var stream = new FileStream(file.AbsolutePath, FileMode.Open, FileAccess.Read))
                                using (MemoryStream memoryStream = new MemoryStream())
                                {
                                    stream.CopyTo(memoryStream);
                                    memoryStream.Seek(0, SeekOrigin.Begin);
                                    await XamlForms.AttachedFilesPage.DoAttachFile(fileName, memoryStream, page);
                                }
                            }
                        }
                    }
                    return string.Empty;
                }
                else
                {
                    return pdfError;
                }
            }
            catch (Exception ex)
            {
                ViewModel.Current.Device.AppCenterTrackEvent(
                    "File Upload failed",
                    new Dictionary<string, string> { { "invoiceId", invoice?.Id.ToString() }, { "Exception", ex.GetType().ToString() }, { "Message", ex.Message } });
            }
            // After an exception is logged, the method returns the generic failure key, which
            // callers show through ShowPdfError.
            return NoteDeFraisPortable.Constants.UserMessage.GenericOperationFailedKey;
        }

        /// <summary>
        /// The message is treated as a localization key, so callers pass the keys returned by
        /// SaveDataFromPdfFile. The OK button runs eventHandler. The context is cast to Activity
        /// for ShowSafe, which gives null when the context is not an Activity.
        /// </summary>
        public static void ShowPdfError(this Context context, string message, EventHandler<DialogClickEventArgs> eventHandler)
        {
            message = ViewModel.Current.Localization.GetLocalizedString(message);
            var alert = context.CreateAlertDialog().Create();
            alert.SetButton(ViewModel.Current.Localization.GetLocalizedString("choice.ok"), eventHandler);
            alert.SetMessage(message);
            alert.ShowSafe(context as Activity);
        }

        /// <summary>
        /// Needs a non-null activity, because the directory comes from GetExternalFilesDir(null).
        /// Each call may also create the folder.
        /// </summary>
        public static string GetInvoicePdfPath(Guid id, Activity activity, bool isIcon = false)
        {
            Java.IO.File picDir;
            if (!isIcon)
            {
                picDir = new Java.IO.File(activity.GetExternalFilesDir(null), "Bratera");
            }
            else
            {
                picDir = new Java.IO.File(activity.GetExternalFilesDir(null), "BrateraDownloads");
            }
            if (!picDir.Exists())
            {
                picDir.Mkdirs();
            }
            var path = picDir.Path;
            // This builds "<files dir>/Bratera/<guid>.pdf", or BrateraDownloads when isIcon is
            // set. The folder is created if it is missing.
            path = string.Join("/", path, id.ToString());
            path = string.Join(".", path, "pdf");
            return path;
        }

        /// <summary>
        /// Copies filePath to tempPath, overwriting any file already there. Without an invoice, an
        /// existing tempPath is deleted first. With one, a second copy is made below.
        /// </summary>
        public static void CreateTempPdf(string filePath, string tempPath, Activity activity, Invoice invoice = null)
        {
            // The returned directory is ignored. The call only ensures the Bratera folder exists,
            // or starts the storage permission request.
            CreateTempPicturesDirIfNeeded(activity);

            if (invoice == null && System.IO.File.Exists(tempPath))
            {
                System.IO.File.Delete(tempPath);
            }

            // A .pdf suffix is added unless one is present in any letter case: /x/a becomes
            // /x/a.pdf, while /x/a.PDF is kept. The delete above checks tempPath before this
            // suffix is added.
            if (!tempPath.EndsWith(".pdf", true, CultureInfo.InvariantCulture))
            {
                tempPath = string.Join(".", tempPath, "pdf");
            }
            System.IO.File.Copy(filePath, tempPath, true);

            if (invoice != null)
            {
                // With an invoice, a second copy goes to BrateraDownloads/<guid>.pdf, the path
                // used for icons.
                System.IO.File.Copy(filePath, GetInvoicePdfPath(invoice.Id, activity, true), true);
            }
        }
        /// <summary>
        /// Writes the bitmap as a PNG file at path, replacing any existing file. Permission is
        /// requested when missing and then checked again. Nothing is written if permission is still
        /// not granted or the bitmap is null.
        /// </summary>
        public static void CreateTempPicture(string path, Bitmap bitmap, Activity activity)
        {
            // Request storage permission
            if (!Util.IsStoragePermissionGranted(activity))
            {
                Util.RequestStoragePermission(activity);
            }

            // If permission has been granted or is already Granted, continue the process
            if (Util.IsStoragePermissionGranted(activity) && bitmap != null)
            {
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }

                // Write failures are reported with the path and the current permission state and
                // are not rethrown. Callers cannot tell from the call whether the file was
                // written.
                try
                {
                    // Write the resized image in a temporary file (the face recognition does not work with UI image)
                    using (var stream = System.IO.File.Create(path))
                    {
                        bitmap?.Compress(Bitmap.CompressFormat.Png, 90, stream);
                    }
                }
                catch (Exception ex)
                {
                    ViewModel.Current.Device.AppCenterReportException(
                        new Exception("Create temp picture failed in CreateTempPicture method"),
                        new Dictionary<string, string>
                        {
                            {"Exception", ex.GetType().ToString()},
                            {"Message", ex.Message},
                            {"Path", path },
                            {"IsStoragePermissionGranted", Util.IsStoragePermissionGranted(activity).ToString() }
                        },
                        false);
                }
            }
        }

        /// <summary>
        /// Deletes each listed path that exists. Missing files are skipped, and the result of each
        /// delete is ignored.
        /// </summary>
        public static void DeleteTempFiles(this string[] paths)
        {
            foreach (string path in paths)
            {
                var fileToDelete = new Java.IO.File(path);
                if (fileToDelete.Exists())
                {
                    fileToDelete.Delete();
                }
            }
        }

        /// <summary>
        /// Appends .temp.png without removing anything: /x/img becomes /x/img.temp.png, and
        /// /x/img.jpg becomes /x/img.jpg.temp.png.
        /// </summary>
        public static string CreateTempPicPath(string tempPath)
        {
            return string.Join(".", tempPath, "temp", "png");
        }

        /// <summary>
        /// Builds a content Uri for the file through the FileProvider registered under &lt;package
        /// name&gt;.provider. When activity is not an Activity, Forms.Context is used instead and
        /// must itself be an Activity.
        /// </summary>
        public static Android.Net.Uri GetUri(object activity, Java.IO.File file)
        {
            var androidActivity = activity as Activity ?? Forms.Context as Activity;
            StringBuilder authority = new StringBuilder(androidActivity.ApplicationContext.PackageName);
            authority.Append(".provider");
            return FileProvider.GetUriForFile(androidActivity, authority.ToString(), file);
        }

        /// <summary>
        /// Resolves the Uri with GetRealPathFromUri first, so all of its side effects happen here
        /// too, including cache copies and the SD card alert. The name is the text after the last
        /// '/': /storage/emulated/0/Download/a.pdf gives a.pdf. A path without '/' is returned
        /// whole, and no path gives an empty string.
        /// </summary>
        public static string GetFileNameFromUri(Context context, Android.Net.Uri uri)
        {
            var path = GetRealPathFromUri(context, uri);
            if (!path.IsNullOrEmpty())
            {
                var paths = path.Split('/');
                int length = paths.Length;
                if (length > 0)
                {
                    return paths[length - 1];
                }
            }

            return string.Empty;
        }
        
        /// <summary>
        /// Receive file and copy it to the App cache directory and get the local path
        /// </summary>
        public static async Task<string> CopyFileToCacheAndGetPath(Context context, Android.Net.Uri uri, bool isCache = true)
        {
            // An empty string means nothing was copied. That happens when there is no
            // ContentResolver, no file name can be resolved, or an exception occurs. A missing
            // file is only traced; other exceptions are reported.
            if (context.ContentResolver != null)
            {
                try
                {
                    var fileName = GetFileNameFromUri(context, uri);
                    if (fileName.IsNullOrEmpty())
                    {
                        return string.Empty;
                    }
                    // The content is read from the Uri itself, not from the resolved path, and
                    // saved under the resolved name in BrateraDownloads. isCache is passed on
                    // unchanged.
                    using (var stream = context.ContentResolver.OpenInputStream(uri))
                    {
                        return await ViewModel.Current.SaveFileToDestination(fileName, stream, "BrateraDownloads", isCache);
                    }
                }
                catch (System.IO.FileNotFoundException)
                {
                    Logger.Trace("File Not Found", null, true, "CopyFileToCacheAndGetPath");
                }
                catch (Exception ex)
                {
                    ViewModel.Current.Device.AppCenterReportException(ex);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Splits a document id at ':'. For example, primary:Download/a.pdf gives [primary,
        /// Download/a.pdf] and image:42 gives [image, 42]. An empty id gives an empty array.
        /// </summary>
        public static string[] GetSplittedDocumentId(Android.Net.Uri uri)
        {
            string docId = DocumentsContract.GetDocumentId(uri);
            var split = new string[0];
            if (!docId.IsNullOrEmpty())
            {
                char[] separators = { ':' };
                split = docId.Split(separators);
            }

            return split;
        }

        /// <summary>
        /// Get a file path from a Uri. This will get the the path for Storage Access
        /// Framework Documents, as well as the _data field for the MediaStore and
        /// other file-based ContentProviders.
        /// </summary>
        public static string GetRealPathFromUri(Context context, Android.Net.Uri uri)
        {   
            // Stored before any branch runs, so the fallback in GetDataColumn can copy this Uri.
            filePathUri = uri;
            // DocumentProvider
            if (DocumentsContract.IsDocumentUri(context, uri))
            {
                // For external storage documents, the part before ':' names the volume.
                // primary:Download/a.pdf becomes <external storage>/Download/a.pdf. Any other
                // volume is mapped onto the first removable volume found by GetAvailableSdPath.
                if (IsExternalStorageDocument(uri))
                {
                    var split = GetSplittedDocumentId(uri);
                    if(split.Length > 1)
                    {
                        var type = split[0];
                        var sdPath = GetAvailableSdPath(context);
                        if ("primary".Equals(type, StringComparison.OrdinalIgnoreCase))
                        {
                            return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                        }
                        else if (!string.IsNullOrWhiteSpace(sdPath))
                        {
                            return sdPath + "/" + split[1];
                        }
                        else
                        {
                            // When no SD volume is found, the user sees an error and execution
                            // falls through to the final return null. An id without a second part
                            // falls through the same way.
                            AlertDialog.Builder alert = new AlertDialog.Builder(context);
                            alert.SetTitle(ViewModel.Current.Localization.GetLocalizedString("error"));
                            alert.SetMessage(ViewModel.Current.Localization.GetLocalizedString("invoice.message.imageFromSdCardError"));
                            alert.SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("alerteSeen.cancel"), (senderAlert, args) =>
                            {
                                alert.Dispose();
                            });
                            alert.ShowSafe(context as Activity);
                        }
                    }
                }
                 // DiskDocumentsProvider
                else if (IsDiskContentUri(uri))
                {
                    // Drive documents have no readable path, so the content is copied into the
                    // cache and the copy's path is returned.
                    return GetAbsolutePathFromDriveFile(context, uri);
                }
                // DownloadsProvider
                else if (IsDownloadsDocument(uri))
                {
                    // Downloads documents are tried in this order. First a raw: path inside the
                    // id, then the _data column under three download content Uris, then the public
                    // Download folder, and finally a copy into cache/documents. Any exception
                    // jumps to the Download folder guess.
                    try
                    {
                        var id = DocumentsContract.GetDocumentId(uri);
                        if (!(TextUtils.IsEmpty(id)))
                        {
                            // raw:/storage/emulated/0/Download/a.pdf returns
                            // /storage/emulated/0/Download/a.pdf directly. msf:123 is reduced to
                            // 123 and resolution continues.
                            if (id.StartsWith("raw:"))
                            {
                                return id.Replace("raw:", string.Empty);
                            }
                            if (id.StartsWith("msf:"))
                            {
                                id = id.Replace("msf:", string.Empty);
                            }

                            // The download content Uris are only tried when a file exists at the
                            // Uri's own path.
                            var file = new Java.IO.File(uri.Path);
                            string fullPath;
                            if (file.Exists())
                            {
                                string[] contentUriPrefixesToTry = new[] {
                                        "content://downloads/public_downloads",
                                        "content://downloads/my_downloads",
                                        "content://downloads/all_downloads"
                                };
                                foreach (var contentUriPrefix in contentUriPrefixesToTry)
                                {
                                    // long.Parse throws on a non-numeric id. That call sits
                                    // outside the inner try, so it reaches the outer catch and
                                    // returns the Download folder path. Errors from the query
                                    // itself are reported, and the next prefix is tried.
                                    var contentUri = ContentUris.WithAppendedId(Android.Net.Uri.Parse(contentUriPrefix), long.Parse(id));

                                    try
                                    {
                                        fullPath = GetDataColumn(context, contentUri, null, null);
                                        if (!string.IsNullOrWhiteSpace(fullPath))
                                        {
                                            return fullPath;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        ViewModel.AppCenterReportException(ex);
                                    }
                                }
                            }
                            // The guess is <external storage>/Download/<display name>, returned
                            // only if that file exists.
                            fullPath = ExternalStorageFilePath(context, uri);
                            if (new Java.IO.File(fullPath).Exists())
                            {
                                return fullPath;
                            }

                            // Last resort: copy the content into cache/documents under a unique
                            // name. SaveFileFromUri runs on the thread pool while this thread
                            // blocks until it finishes.
                            var fileName = GetFileName(context, uri);
                            var cacheDir = GetDocumentCacheDir(context);
                            var destinationFile = GenerateFileName(fileName, cacheDir);
                            // When GenerateFileName returns null, fullPath still holds the
                            // Download folder guess from above, so that path is returned.
                            if (destinationFile != null)
                            {
                                fullPath = destinationFile.AbsolutePath;
                                Task.Run(() => SaveFileFromUri(context, uri, fullPath)).GetAwaiter().GetResult();
                            }

                            if (string.IsNullOrWhiteSpace(fullPath))
                            {
                                return ExternalStorageFilePath(context, uri);
                            }

                            return fullPath;
                        }
                    }
                    catch
                    {
                        return ExternalStorageFilePath(context, uri);
                    }
                }
                // MediaProvider
                else if (IsMediaDocument(uri))
                {
                    // Media document ids have the form type:number. For example, image:42 becomes
                    // a query on the images table for _id = 42.
                    var split = GetSplittedDocumentId(uri);
                    Android.Net.Uri contentUri = null;
 
                    if (split.Length != 0 && "image".Equals(split[0], StringComparison.OrdinalIgnoreCase))
                    {
                        contentUri = MediaStore.Images.Media.ExternalContentUri;
                    }
                    // For Android 10+
                    else if ("document".Equals(split[0], StringComparison.OrdinalIgnoreCase))
                    {
                        // Only above API level Q, so from Android 11, and only when the id has a
                        // second part, is the content copied to the cache. Otherwise the id is
                        // looked up in the generic external files table.
                        if (Build.VERSION.SdkInt > BuildVersionCodes.Q && split.Length > 1)
                        {
                            // One UI File Manager sends the documents content uri for image type.
                            // So we try to get the real path from Android/data/com.sec.android.app.myfiles/files
                            var realPath = GetAbsolutePathFromDriveFile(context, uri);
                            return realPath;
                        }
                        contentUri = MediaStore.Files.GetContentUri("external");
                    }
                    else
                    {
                        // Any other type, such as video or audio, is only logged as an event. It
                        // leaves contentUri null, so the method falls through to return null.
                        ViewModel.AppCenterTrackEvent(
                            "Unsupported File Type Selection", 
                            new Dictionary<string, string>() { { "filetype", split[0] }, { "path", uri.Path } });
                    }
                    if (contentUri != null)
                    {
                        // Path the correct Uri for SDK < Lollipop
                        // Cf : https://stackoverflow.com/a/38552011
                        string selection = "_id=?";
                        var selectionArgs = new string[] { };
                        if (split.Length > 1)
                            selectionArgs = new string[] { split[1] };

                        // Returns the _data value of the matching row, or null when no row
                        // matches.
                        return GetDataColumn(context, contentUri, selection, selectionArgs);
                    }
                }
            }
            // MediaStore (and general)
            else if ("content".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                // Return the remote address
                if (IsGooglePhotosUri(uri))
                    return uri.LastPathSegment;
                else if (IsDiskLegacyContentUri(uri))
                {
                    // Legacy Drive content is copied into the cache, the same way as the newer
                    // Drive authority.
                    return GetAbsolutePathFromDriveFile(context, uri);
                }
                else
                {
                    // Other content Uris are queried directly for _data. A Photos Uri, checked
                    // just above, instead returns its last path segment, which names the item but
                    // is not a local file path.
                    return GetDataColumn(context, uri, null, null);
                }
            }
            // File
            else if ("file".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                // file: Uris already carry the path.
                return uri.Path;
            }

            // Reached for unsupported schemes and for document branches that found nothing.
            return null;
        }

        /// <summary>
        /// Builds &lt;external storage&gt;/Download/&lt;display name&gt; from the Uri without
        /// checking that the file exists.
        /// </summary>
        static string ExternalStorageFilePath(Context context, Android.Net.Uri uri)
        {
            return Android.OS.Environment.ExternalStorageDirectory + "/Download/" + GetFileName(context, uri);
        }

        /// <summary>
        /// Reserves a file in the directory, adding a counter when the name is taken: a.pdf becomes
        /// a(1).pdf, then a(2).pdf. The empty file is created here, so the name stays taken for the
        /// later write. Returns null for a null name, or when creation returns false or throws.
        /// </summary>
        public static Java.IO.File GenerateFileName(string name, Java.IO.File directory)
        {
            if (name == null)
            {
                return null;
            }

            Java.IO.File file = new Java.IO.File(directory, name);

            if (file != null && file.Exists())
            {
                string fileName = name;
                string extension = string.Empty;
                // Only a dot after the first character splits off an extension. So .hidden becomes
                // .hidden(1), and a name with no dot gets the counter at its end.
                int dotIndex = name.LastIndexOf('.');
                if (dotIndex > 0)
                {
                    fileName = name.Substring(0, dotIndex);
                    extension = name.Substring(dotIndex);
                }

                int i = 0;
                while (file.Exists())
                {
                    i++;
                    name = string.Format("{0}({1}){2}", fileName, i, extension);
                    file = new Java.IO.File(directory, name);
                }
            }
            try
            {
                if (!file.CreateNewFile())
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                ViewModel.Current.Device.AppCenterReportException(ex);
                return null;
            }
            return file;
        }

        /// <summary>
        /// Copies the Uri's content into the top level of the app cache under its display name and
        /// returns the copy's path. A null Uri gives null. No cursor row, an unusable name, or an
        /// I/O error gives an empty string. An existing cache file with the same name is
        /// overwritten.
        /// </summary>
        private static string GetAbsolutePathFromDriveFile(Context context, Android.Net.Uri uri)
        {
            if (uri == null)
            {
                return null;
            }

            Android.Database.ICursor itemCursor = null;
            Stream input_stream = null;
            FileOutputStream outStream = null;
            try
            {
                itemCursor = context.ContentResolver.Query(uri, new string[] { OpenableColumns.DisplayName }, null, null, null);
                if (itemCursor != null && itemCursor.MoveToFirst())
                {
                    int columnIndex = itemCursor.GetColumnIndexOrThrow(OpenableColumns.DisplayName);
                    // ToPlainFileName keeps only the last path component, so a display name such
                    // as ../x.pdf is written as <cache>/x.pdf.
                    string fileName = ToPlainFileName(itemCursor.GetString(columnIndex));
                    if (string.IsNullOrEmpty(fileName))
                    {
                        return string.Empty;
                    }

                    var folder = context.CacheDir;
                    string absolutePath = new Java.IO.File(folder, fileName).AbsolutePath;
                    input_stream = context.ContentResolver.OpenInputStream(uri);
                    outStream = new FileOutputStream(absolutePath);

                    // 4 KB buffer
                    int bufferSize = FoundationsConstants.BufferSize;
                    int read = 0;
                    byte[] buffers = new byte[bufferSize];
                    while ((read = input_stream.Read(buffers)) > 0)
                    {
                        outStream.Write(buffers, 0, read);
                    }
                    return new Java.IO.File(absolutePath).AbsolutePath;
                }
            }
            catch (Java.IO.IOException ex)
            {
                ViewModel.Current.Device.AppCenterReportException(ex);
            }
            finally
            {
                // The cursor and both streams are closed whether the copy succeeded, failed or
                // returned early.
                if (itemCursor != null)
                {
                    itemCursor.Close();
                }

                if (input_stream != null)
                {
                    input_stream.Close();
                }
                if (outStream != null)
                {
                    outStream.Close();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// For content Uris this uses the provider's display name. Otherwise, or when the provider
        /// gives none, it takes the text after the last '/' of the Uri path, so /document/123 gives
        /// 123.
        /// </summary>
        private static string GetFileName(Context context, Android.Net.Uri uri)
        {
            string fileName = string.Empty;
            if ("content".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                var cursor = context.ContentResolver.Query(uri, null, null, null, null);
                try
                {
                    if (cursor != null && cursor.MoveToFirst())
                    {
                        fileName = ToPlainFileName(cursor.GetString(cursor.GetColumnIndex(OpenableColumns.DisplayName)));
                    }
                }
                finally
                {
                    if (cursor != null)
                    {
                        cursor.Close();
                    }
                }
            }

            if (string.IsNullOrEmpty(fileName))
            {
                fileName = uri.Path;
                int cut = fileName.LastIndexOf('/');
                if (cut != -1)
                {
                    fileName = fileName.Substring(cut + 1);
                }
            }

            return fileName;
 
        }

        /// <summary>
        /// Reduces a name to its last path component using Java's File.Name, so dir/a.pdf gives
        /// a.pdf. Null, empty, . and .. all give null, which callers treat as having no name.
        /// </summary>
        private static string ToPlainFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            var plainName = new Java.IO.File(name).Name;
            return plainName == "." || plainName == ".." ? null : plainName;
        }
       
        /// <summary>
        /// Returns &lt;cache&gt;/documents, creating it when missing.
        /// </summary>
        private static Java.IO.File GetDocumentCacheDir(Context context)
        {
            var dir = new Java.IO.File(context.CacheDir, "documents");
            if (!dir.Exists())
            {
                dir.Mkdirs();
            }

            return dir;
        }

        /// <summary>
        /// Copies the Uri's content to destinationPath in BufferSize chunks until a read returns 0.
        /// Copy failures are reported rather than thrown, so a partly written file can remain.
        /// Errors while closing are reported separately.
        /// </summary>
        private static async Task SaveFileFromUri(Context context, Android.Net.Uri uri, string destinationPath)
        {
            var stream = context.ContentResolver.OpenInputStream(uri);
            BufferedOutputStream bos = null;
            try
            {
                bos = new BufferedOutputStream(System.IO.File.OpenWrite(destinationPath));
                var bufferSize = FoundationsConstants.BufferSize;
                var buffer = new byte[bufferSize];
                while (true)
                {
                    int len = await stream.ReadAsync(buffer, 0, bufferSize);
                    if (len == 0)
                    {
                        break;
                    }
                    await bos.WriteAsync(buffer, 0, len);
                }
            }
            catch (Exception ex)
            {
                ViewModel.Current.Device.AppCenterReportException(ex);
            }
            finally
            {
                try
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                    if (bos != null)
                    {
                        bos.Close();
                    }
                }
                catch (Exception ex)
                {
                    var properties = new Dictionary<string, string> { { "Method Name", "SaveFileFromUri.finally" } };
                    ViewModel.Current.Device.AppCenterReportException(ex, properties, false);
                }
            }
        }
        
        /// <summary>
        /// Returns the MediaStore _data value of the first row for the uri and selection, or null
        /// when there is no row. A provider that rejects the _data projection throws
        /// IllegalArgumentException. In that case the content of filePathUri is copied to
        /// &lt;cache&gt;/tmp and that path is returned.
        /// </summary>
        private static string GetDataColumn(Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            ICursor cursor = null;
            var column = MediaStore.MediaColumns.Data;
            var projection = new string[] { column };

            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int columnIndex = cursor.GetColumnIndexOrThrow(column);
                    if (columnIndex != -1)
                    {
                        return cursor.GetString(columnIndex);
                    }
                }
            }
            catch (Java.Lang.IllegalArgumentException)
            {
                // The fixed name tmp is reused, so each fallback overwrites the previous copy.
                Java.IO.File tempFile = new Java.IO.File(context.CacheDir, "tmp");
                SaveAnswerFileFromUri(filePathUri, tempFile, context);
                return tempFile.AbsolutePath;
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a removable volume by calling StorageManager's non-public getVolumeList,
        /// getPathFile and isEmulated methods through Java reflection. The first volume that is not
        /// emulated and reports more than zero space wins. If none is found, or reflection fails,
        /// the result is an empty string.
        /// </summary>
        public static string GetAvailableSdPath(Context context)
        {
            try 
            { 
                var manager = (StorageManager)context.GetSystemService(Context.StorageService);
                var volumes = (Java.Lang.Object[])manager.Class.GetDeclaredMethod("getVolumeList").Invoke(manager);

                foreach (var volume in volumes)
                {
                    var pathFile = (Java.IO.File)volume.Class.GetDeclaredMethod("getPathFile").Invoke(volume);
                    var isEmulated = (bool)volume.Class.GetDeclaredMethod("isEmulated").Invoke(volume);

                    if (!isEmulated && pathFile.TotalSpace > 0)
                    {
                        return pathFile.Path;
                    }
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "Method Name", "GenerateFileName" } };
                ViewModel.AppCenterReportExceptionAsEvent(ex, properties);
            }

            return string.Empty;
        }

        /// <summary>
        /// Copies the Uri's content to destFile in 1 KB chunks through a read-only file descriptor.
        /// A null descriptor copies nothing, and a System.IO.IOException is reported, not rethrown.
        /// </summary>
        public static void SaveAnswerFileFromUri(Android.Net.Uri uri, Java.IO.File destFile, Context context)
        {
            try
            {
                var fileDescriptor = context.ContentResolver.OpenFileDescriptor(uri, "r");
                if(fileDescriptor != null)
                {
                    Java.IO.InputStream inputStream = new Java.IO.FileInputStream(fileDescriptor.FileDescriptor);
                    Java.IO.OutputStream outputStream = new Java.IO.FileOutputStream(destFile);
                    byte[] buf = new byte[1024];
                    int len = inputStream.Read(buf);
                    while (len > 0)
                    {
                        outputStream.Write(buf, 0, len);
                        len = inputStream.Read(buf);
                    }
                    outputStream.Flush();
                    inputStream.Close();
                    outputStream.Close();
                    fileDescriptor.Close();
                }
            }
            catch (System.IO.IOException ex)
            {
                ViewModel.AppCenterReportException(ex);
            }
        }

        /// <summary>
        /// A null authority never matches, since string.Equals returns false when its argument is
        /// null; the same holds for the other predicates below.
        /// </summary>
        static bool IsExternalStorageDocument(Android.Net.Uri uri)
        {
            return _externalStorageAuthority.Equals(uri.Authority, StringComparison.OrdinalIgnoreCase);
        }

        static bool IsDownloadsDocument(Android.Net.Uri uri)
        {
            return _downloadsAuthority.Equals(uri.Authority, StringComparison.OrdinalIgnoreCase);
        }

        static bool IsMediaDocument(Android.Net.Uri uri)
        {
            return _mediaAuthority.Equals(uri.Authority, StringComparison.OrdinalIgnoreCase);
        }

        static bool IsGooglePhotosUri(Android.Net.Uri uri)
        {
            return _photoAuthority.Equals(uri.Authority, StringComparison.OrdinalIgnoreCase);
        }

        static bool IsDiskContentUri(Android.Net.Uri uri)
        {
            return _diskAuthority.Equals(uri.Authority, StringComparison.OrdinalIgnoreCase);
        }

        static bool IsDiskLegacyContentUri(Android.Net.Uri uri)
        {
            return _diskLegacyAuthority.Equals(uri.Authority, StringComparison.OrdinalIgnoreCase);
        }
    }
}
