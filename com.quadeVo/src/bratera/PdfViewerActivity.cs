using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.IO;
using NoteDeFraisPortable.Model;
using System.Diagnostics;
using com.quadevo.bratera.MyRenderers;
using com.quadeVo;
using ThemableViews;
using Bratera.Service.Common;

namespace com.quadevo.bratera
{
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PdfViewerActivity : com.quadeVo.BaseActivity
    {
        /// <summary>
        /// The descriptor is opened in OpenRenderer and closed in CloseRenderer, so it lives from
        /// OnStart to OnStop and is reopened each time the screen comes back.
        /// </summary>
        ParcelFileDescriptor fileDescriptor;

        // PdfRenderer is the primary class
        PdfRenderer pdfRenderer;

        // Must always close each page after you open it and before you open another one.
        PdfRenderer.Page currentPage;

        // View to display a single PDF page
        ScaleImageView pdfView;

        // Button to navigate to the previous page of the PDF
        Button buttonPrevious;

        // Button to navigate to the next page of the PDF
        Button buttonNext;

        // Index of the current page in the PDF being displayed in the PdfRenderer
        TextView txtIndex;

        /// <summary>
        /// Page shown when OnStart opens the renderer. It is set to 0 in OnCreate and never
        /// changed, so returning from OnStop always restarts at the first page.
        /// </summary>
        int pageIndex;

        string filePath;

        string title;

        public PdfViewerActivity() : base("PdfViewerActivity")
        {
            ViewModel.Current.Device.AppCenterTrackEvent("PdfViewerActivity", null);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            IMenuItem closeMenuItem = menu.Add(0, 0, 0, title);
            closeMenuItem.SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
            closeMenuItem.SetIcon(Resource.Drawable.ikw_close);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Item 0 is the only item added in OnCreateOptionsMenu, so it returns the file path
            // together with the request to add or attach it. Any other item, including the home
            // button, finishes without a result.
            if (item.ItemId == 0)
            {
               Intent intent = new Intent();
                // The result intent is passed by reference here and the extras are added
                // afterwards. They are still delivered because Finish runs later.
                this.SetResult(Result.Ok, intent);
                intent.PutExtra("PickedFileUrl", this.filePath);
                intent.PutExtra("ShouldAddOrAttachPDFFile", true);
                this.Finish();
            }
            else
            {
                this.Finish();
            }

            return base.OnOptionsItemSelected(item);
        }
        
        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
        }

        /// <summary>
        /// The page buttons read currentPage.Index, so they only work after OnStart has shown a
        /// page. The title chosen here also labels the close menu item.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PDFViewer);
            pdfView = FindViewById<ScaleImageView>(Resource.Id.pdfView);
            buttonPrevious = FindViewById<Button>(Resource.Id.previous);
            buttonNext = FindViewById<Button>(Resource.Id.next);
            txtIndex = FindViewById<TextView>(Resource.Id.pdfIndex);

            buttonPrevious.Click += (sender, e) =>
            {
                // ShowPage returns early when the index is at or above the page count, but it does
                // not check for negative indexes. Going back from page 0 is blocked only because
                // UpdateUI disables this button there.
                ShowPage(currentPage.Index - 1);
            };

            buttonNext.Click += (sender, e) =>
            {
                ShowPage(currentPage.Index + 1);
            };
            pageIndex = 0;
            if (this.Intent.HasExtra("PickedFileUrl"))
            {
                this.filePath = this.Intent.GetStringExtra("PickedFileUrl");
            }

            bool isAnAttachedFile = false;
            if (this.Intent.HasExtra("IsAnAttachedFile"))
            {
                isAnAttachedFile = this.Intent.GetBooleanExtra("IsAnAttachedFile", false);
            }


            string fileName = string.Empty;
            if (this.Intent.HasExtra("FileName"))
            {
                fileName = this.Intent.GetStringExtra("FileName");
            }
            // Whether the screen is titled for an already attached file or for adding a new
            // invoice depends only on the IsAnAttachedFile extra, which defaults to false.
            this.title = isAnAttachedFile ? ViewModel.Current.Localization.GetLocalizedString("attached.button.title") : ViewModel.Current.Localization.GetLocalizedString("mission.form.addInvoice");

            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_close_material);
            ActionBar.Subtitle = fileName;
            ActionBar.Title = this.title;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Open the document and its first page
            try
            {
                // A missing, unreadable or damaged file throws Java.IO.IOException. The catch logs
                // it to App Center and then offers the user only a way back.
                OpenRenderer();

                // Display the first page (at index 0) of the
                // selected document
                ShowPage(pageIndex);
            }
            catch (Java.IO.IOException e)
            {
                ViewModel.AppCenterReportExceptionAsEvent(e);
                string ev = "Error while reading PDF";
                Dictionary<string, string> data = new Dictionary<string, string>();
                // Both values come straight from the intent. Either one may be null when the extra
                // was not passed.
                data.Add("filename", Intent.GetStringExtra("FileName"));
                data.Add("path", Intent.GetStringExtra("PickedFileUrl"));
                ViewModel.AppCenterTrackEvent(ev, data);
                var alert = this.CreateAlertDialog();
                alert.SetTitle(ViewModel.Current.Localization.GetLocalizedString("error"));
                alert.SetMessage(ViewModel.Current.Localization.GetLocalizedString("file.isCorrupted.error"));
                alert.SetPositiveButton(ViewModel.Current.Localization.GetLocalizedString("alerteSeen.cancel"), (senderAlert, args) =>
                {
                    alert.Dispose();
                    ViewModel.NavigationService.GoBack();
                });
                alert.ShowSafe(this);
            }
        }

        protected override void OnStop()
        {
            try
            {
                // The page has to be closed before the renderer, and the renderer before its
                // descriptor. CloseRenderer keeps that order.
                CloseRenderer();
            }
            catch (Java.IO.IOException e)
            {
                ViewModel.Current.Device.AppCenterReportException(e);
            }
            base.OnStop();
        }

        private void OpenRenderer()
        {
            var file = new Java.IO.File(filePath);
            fileDescriptor = ParcelFileDescriptor.Open(file, ParcelFileMode.ReadOnly);

            // This is the PdfRenderer we use to render the PDF.
            if (fileDescriptor != null)
            {
                // OpenRenderer does not touch pdfRenderer if the descriptor is null. ShowPage
                // would then read PageCount from a null or stale renderer.
                pdfRenderer = new PdfRenderer(fileDescriptor);
            }
        }

        private void CloseRenderer()
        {
            if (currentPage != null)
            {
                // After Close and Dispose the field keeps pointing at the disposed page. ShowPage
                // therefore tests IsNullOrDisposed instead of testing only for null.
                currentPage.Close();
                currentPage.Dispose();
            }
            pdfRenderer?.Close();
            fileDescriptor?.Close();
        }

        private void ShowPage(int index)
        {
            // Indexes past the last page are ignored. For example, with 3 pages, index 3 does
            // nothing and the display stays on page 3/3.
            if (pdfRenderer.PageCount <= index)
            {
                return;
            }

            // Close the current page before opening another one.
            if (!currentPage.IsNullOrDisposed())
            {
                // PdfRenderer allows only one open page at a time. Opening a new page without
                // closing the previous one throws.
                currentPage.Close();
            }
            // Use `openPage` to open a specific page in PDF.
            currentPage = pdfRenderer.OpenPage(index);
            // Important: the destination bitmap must be ARGB (not RGB).
            Android.Graphics.Bitmap bitmap = Bitmap.CreateBitmap(
                currentPage.Width, currentPage.Height, Bitmap.Config.Argb8888);

            // Here, we render the page onto the Bitmap.
            // To render a portion of the page, use the second and third parameter. Pass nulls to get the default result.
            // Pass either RENDER_MODE_FOR_DISPLAY or RENDER_MODE_FOR_PRINT for the last parameter.
            currentPage.Render(bitmap, null, null, PdfRenderMode.ForDisplay);
            // We are ready to show the Bitmap to user.
            pdfView.SetImageBitmap(bitmap);
            // The Argb8888 bitmap is sized to the page's point dimensions, so rendering does no
            // extra scaling. ZoomToAspect in UpdateUI then fits it to the view.
            pdfView.ZoomImage = pdfView;
            UpdateUI();
        }

        void UpdateUI()
        {
            // The index label is one-based. For example, Index 0 of 4 pages shows "1/4", and Next
            // stays enabled while index + 1 < 4.
            pdfView.ZoomToAspect();
            int index = currentPage.Index;
            int pageCount = pdfRenderer.PageCount;

            // With a single page both buttons are hidden but keep their space in the layout. With
            // more pages they are shown, and they are enabled according to the current position.
            if (pageCount == 1)
            {
                buttonPrevious.Visibility = ViewStates.Invisible;
                buttonNext.Visibility = ViewStates.Invisible;
            } else {
                buttonPrevious.Visibility = ViewStates.Visible;
                buttonNext.Visibility = ViewStates.Visible;
            }

            buttonPrevious.Enabled = (index != 0);
            buttonNext.Enabled = (index + 1 < pageCount);
            txtIndex.Text = $"{index + 1}/{pageCount}";
        }
    }
}
