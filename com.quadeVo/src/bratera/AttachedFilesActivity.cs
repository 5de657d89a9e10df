/*
 * Hosts a Xamarin.Forms page that lists the files attached to one object, whose id, type,
 * read-only flag and new-item flag come from intent extras; without an id the activity backs out
 * at once. Results for request code 7 return through OnActivityResult. A file path is opened and
 * passed with the page to EncryptAndUpload, and a picked PDF URL goes to SaveDataFromPdfFile. When
 * the PDF step returns an error, a dialog shows it and its action calls AddAttachedFile again for
 * the same object.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using com.quadeVo.Image;
using Java.IO;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms;
using static com.quadeVo.Image.ImageTools;
using File = Java.IO.File;

namespace com.quadevo.bratera
{
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    class AttachedFilesActivity : AndroidFormsApplicationActivity
    {
        /// <summary>
        /// Results with any other request code are ignored in OnActivityResult.
        /// </summary>
        private const int TakeOrPickPictureRequestCode = 7;

        Xamarin.Forms.Page attachedFilesPage;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // When the base activity flags a restart, creation stops here, before Forms is set up.
            if (this.shouldRestartApplication)
            {
                return;
            }

            if (this.Intent.HasExtra("AttachedFileObjectId"))
            {
                Xamarin.Forms.Forms.Init(this, savedInstanceState);
                
                var AttachedfileObjectType = this.Intent.GetStringExtra("AttachedfileObjectType");

                // The id extra is parsed as a Guid, so a value that is not a GUID throws
                // FormatException. Both boolean flags default to false.
                this.attachedFilesPage = App.GetAttachedFilesPage(
                    new Guid(this.Intent.GetStringExtra("AttachedFileObjectId")),
                    AttachedfileObjectType,
                    this,
                    this.Intent.GetBooleanExtra("AttachedFileObjectIsReadOnly", false),
                    this.Intent.GetBooleanExtra("KeyAttachedFileObjectIsNewItem", false));

                LoadPage(this.attachedFilesPage);
            }
            else
            {
                // With no object id there is nothing to show, so the activity goes back right
                // away.
                base.OnBackPressed();
            }
        }

        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // The file-path check and the PDF-URL check are separate ifs, so a result carrying
            // both extras runs both branches.
            if (requestCode == TakeOrPickPictureRequestCode && resultCode == Result.Ok && data != null && data.HasExtra("AttachedFilePath"))
            {
                var attachedFile = new File(data.GetStringExtra("AttachedFilePath"));
                // The file is opened read-only, and because the upload is awaited inside the using
                // block, the stream stays open until the upload finishes.
                using (var stream = new FileStream(attachedFile.AbsolutePath, FileMode.Open, FileAccess.Read))
                {
                    if (this.attachedFilesPage is AttachedFilesPage attachedFilesPage)
                    {
                        await CommonImageHelpers.EncryptAndUpload(
                            false,
                            null,
                            null,
                            attachedFilesPage, 
                            attachedFile.Length(), 
                            data.GetPhotoSourceFromIntent("AttachedFileSource"), 
                            fileStream: stream, 
                            ViewModel.Current);
                    }
                }
            }

            if (requestCode == TakeOrPickPictureRequestCode && resultCode == Result.Ok && data != null && data.HasExtra("PickedFileUrl"))
            {
                var currentPage = this.attachedFilesPage as AttachedFilesPage;

                var pdfError = await SaveDataFromPdfFile(false, data.GetStringExtra("PickedFileUrl"), null, currentPage);

                if (!string.IsNullOrEmpty(pdfError))
                {
                    // The dialog's callback calls AddAttachedFile for the page's object id and
                    // type.
                    this.ShowPdfError(pdfError, (sender, args) => ViewModel.Current.Device.AddAttachedFile(currentPage.ObjectId, currentPage.ObjectTypeStr, currentPage));
                }
            }
        }
    }
}
