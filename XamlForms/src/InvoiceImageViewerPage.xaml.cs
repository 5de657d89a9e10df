/*
 * Shows one invoice image, from a file path, a stream or a URI, and lets the user delete it,
 * retake it or open it as a PDF. Each parameterised constructor first runs the parameterless one,
 * which sets up row heights, tap handlers and accessibility names. It then stores its arguments
 * and calls the matching SetImage overload. Each overload starts with RefreshUI, which applies the
 * invoice's image features and decides whether the PDF buttons show. Delete and retake only set
 * static flags and navigate back, leaving the flags for other code to read, and a stream passed in
 * is disposed when the page disappears.
 */
using Acr.UserDialogs;
using Bratera.Helpers;
using System;
using System.Collections.Generic;
using Bratera.Foundations.Globalization;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common.Model;
using Xamarin.Essentials;
using Uri = System.Uri;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceImageViewerPage : ContentPage
    {
        /// <summary>
        /// Static, so the flags are shared by every instance; this page only ever sets them to true
        /// and never resets them.
        /// </summary>
        public static bool IsToDelete = false;
        public static bool IsToRetake = false;
        /// <summary>
        /// Static as well, and overwritten by each RefreshUI call, so it reflects the most recently
        /// refreshed page.
        /// </summary>
        public static bool isPdf = false;
        /// <summary>
        /// When true and pdfPath is non-empty, the PDF button opens the local pdfPath instead of
        /// downloading the file.
        /// </summary>
        private bool isNewPdf;
        private string pdfPath = string.Empty;
        private string addedPhotoType = string.Empty;
        /// <summary>
        /// Set only by the stream constructor, so OnDisappearing disposes only a stream this page
        /// was given.
        /// </summary>
        private Stream localImageStream = null;
        /// <summary>
        /// Passed through unchanged to the device calls that open files and show messages.
        /// </summary>
        private readonly object parentActivity;
        private Invoice invoice;

        public InvoiceImageViewerPage()
        {
            ViewModel.Current.Device.AppCenterTrackEvent("InvoiceImageViewerPage");

            InitializeComponent();

            gridPrincipal.RaiseChild(btnViewPDFiOS);

            // The flag applies to one page only: it is cleared here, so the next page built shows
            // the delete and update icons again.
            if (ViewModel.IsShowInvoicePictureDetailIcon)
            {
                imgDelete.IsVisible = false;
                imgUpdate.IsVisible = false;
                lytContainer.IsVisible = false;
                ViewModel.IsShowInvoicePictureDetailIcon = false;
            }
            else
            {
                // Rows are sized only when the icons are visible; the hidden case keeps the
                // heights from the layout.
                if (Device.RuntimePlatform == Device.Android)
                {
                    row1.Height = 50;
                    row2.Height = 50;
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    row1.Height = 40;
                    row2.Height = 40;
                }
            }

            // The back tap is wired only on Android, so on other platforms returnHomeButton has no
            // handler from this page.
            if (Device.RuntimePlatform == Device.Android)
            {
                var backButtonRecognizer = new TapGestureRecognizer();
                returnHomeButton.GestureRecognizers.Add(backButtonRecognizer);
                backButtonRecognizer.Tapped += (s, e) =>
                {
                    ViewModel.NavigationService.GoBack();
                };
            }

            var deleteTapped = new TapGestureRecognizer();
            deleteTapped.Tapped += (s, e) => OnDeleteButtonClicked(s, e);
            imgDelete.GestureRecognizers.Add(deleteTapped);
            // The icons are tapped images rather than buttons, so each is added to the
            // accessibility tree and given a localized name.
            imgDelete.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            imgDelete.SetValue(AutomationProperties.NameProperty, ViewModel.Current?.Localization.GetLocalizedString("accessibility.image.viewer.delete"));
            imgDelete.SetValue(AutomationProperties.HelpTextProperty, string.Empty);
            imgDelete.SetValue(AutomationProperties.LabeledByProperty, string.Empty);

            var updateTapped = new TapGestureRecognizer();
            updateTapped.Tapped += (s, e) => OnRetakeButtonClicked(s, e);
            imgUpdate.GestureRecognizers.Add(updateTapped);
            imgUpdate.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            imgUpdate.SetValue(AutomationProperties.NameProperty, ViewModel.Current?.Localization.GetLocalizedString("accessibility.image.viewer.update"));
            imgUpdate.SetValue(AutomationProperties.HelpTextProperty, string.Empty);
            imgUpdate.SetValue(AutomationProperties.LabeledByProperty, string.Empty);
        }

        /// <summary>
        /// The fields are assigned before SetImage because RefreshUI reads invoice, pdfPath and
        /// addedPhotoType.
        /// </summary>
        public InvoiceImageViewerPage(string imgPath, object parentActivity, Invoice invoice, bool newPdf = false, string pdfPath = null, string addedPhotoType = null)
            : this()
        {
            isNewPdf = newPdf;
            this.pdfPath = pdfPath;
            this.parentActivity = parentActivity;
            this.invoice = invoice;
            this.addedPhotoType = addedPhotoType;
            SetImage(imgPath);
        }

        public InvoiceImageViewerPage(Stream imgStream, object parentActivity, Invoice invoice, bool newPdf = false, string pdfPath = null, string addedPhotoType = null, float? height = null, float? width = null)
            : this()
        {
            this.parentActivity = parentActivity;
            this.localImageStream = imgStream;
            this.invoice = invoice;
            isNewPdf = newPdf;
            this.pdfPath = pdfPath;
            this.addedPhotoType = addedPhotoType;
            SetImage(imgStream, height, width);
        }

        /// <summary>
        /// pdfPath and addedPhotoType keep their empty defaults, so PDF mode here depends only on
        /// invoice.FileType.
        /// </summary>
        public InvoiceImageViewerPage(Uri imgUri, object parentActivity, Invoice invoice) : this()
        {
            this.invoice = invoice;
            this.parentActivity = parentActivity;
            SetImage(imgUri);
        }

        public void SetImage(string path)
        {
            RefreshUI(invoice);
            invoicepicture.Source = ImageSource.FromFile(path);
        }

        public void SetImage(Uri uri)
        {
            RefreshUI(invoice);
            // The top row is collapsed for the URI view, and tapping the image navigates back
            // instead.
            row1.Height = 0;

            if (Device.RuntimePlatform == Device.iOS)
            {
                invoicepicture.Source = ImageSource.FromUri(uri);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the bytes come from GetFileAsync on the absolute URI, waited on with
                // .Result inside the stream factory, then wrapped in a MemoryStream.
                invoicepicture.Source = ImageSource.FromStream(() => new MemoryStream(uri.AbsoluteUri.GetFileAsync()?.Result));
            }
            // A new recognizer is added on each call, so calling SetImage(Uri) twice attaches two
            // back handlers.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (a, b) =>
            {
                ViewModel.NavigationService.GoBack();
            };

            invoicepicture.GestureRecognizers.Add(tapGestureRecognizer);
        }
        public void SetImage(Stream stream, float? height = null, float? width = null)
        {
            RefreshUI(invoice, height, width);
            // The factory returns the same stream object every time it is asked, rather than
            // reopening it; the page disposes that stream in OnDisappearing.
            invoicepicture.Source = ImageSource.FromStream(() => stream);
        }

        void OnDeleteButtonClicked(object sender, EventArgs args)
        {
            IsToDelete = true;
            ViewModel.NavigationService.GoBack();
        }

        /// <summary>
        /// The loading dialog stays up for the whole method, including the awaited download,
        /// because it is disposed at the end of the using block.
        /// </summary>
        async void btnViewPDF_Clicked(object sender, EventArgs e)
        {
            if (invoice != null)
            {
                using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
                {
                    // A newly added PDF with a known local path is opened directly, with no
                    // network check.
                    if (isNewPdf && !string.IsNullOrEmpty(pdfPath))
                    {
                        try
                        {
                            ViewModel.Current.Device.OpenFileWithChooser(false, pdfPath, parentActivity, isNewPdf: isNewPdf);
                        }
                        catch (SystemException)
                        {
                            // A SystemException from the chooser is shown as the
                            // missing-PDF-reader message.
                            ViewModel.Current.Device.ShowMessage(ViewModel.Current.Localization.GetLocalizedString("error"),
                                    ViewModel.Current.Localization.GetLocalizedString("pdf.reader.noApp"), parentActivity);
                        }
                    }
                    else
                    {
                        // When offline nothing is opened and no message is shown; only the loading
                        // dialog appears briefly.
                        if (ViewModel.Current.IsOnline())
                        {
                            var result = await ViewModel.Current.DownloadInvoiceImageFromServerNonBackground(invoice, true);
                            if (result.IsSuccess)
                            {
                                try
                                {
                                    // The file is opened by name, built from the invoice Id: an Id
                                    // of 42 gives "42.pdf".
                                    ViewModel.Current.Device.OpenFileWithChooser(false, invoice.Id + ".pdf", parentActivity);
                                }
                                catch (SystemException)
                                {
                                    ViewModel.Current.Device.ShowMessage(ViewModel.Current.Localization.GetLocalizedString("error"),
                                            ViewModel.Current.Localization.GetLocalizedString("pdf.reader.noApp"), parentActivity, null);
                                }
                            }
                            else
                            {
                                // A failed download result shows the service-error message rather
                                // than trying to open the file.
                                ViewModel.Current.Device.ShowMessage(ViewModel.Current.Localization.GetLocalizedString("error"),
                                        ViewModel.Current.Localization.GetLocalizedString("exception.client.serviceError"), parentActivity, null);
                            }
                        }
                    }
                }
            }
            else
            {
                // A page built without an invoice cannot open a PDF, so it only shows the
                // unknown-error message.
                ViewModel.Current.Device.ShowMessage(ViewModel.Current.Localization.GetLocalizedString("error"),
                                ViewModel.Current.Localization.GetLocalizedString("exception.client.unknownError"), parentActivity, null);
            }
        }

        void OnRetakeButtonClicked(object sender, EventArgs args)
        {
            IsToRetake = true;
            ViewModel.NavigationService.GoBack();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (localImageStream != null)
            {
                // The stream is disposed on every disappearance, so if the page is shown again the
                // image source's factory would return a disposed stream.
                localImageStream.Dispose();
            }
        }

        /// <summary>
        /// invoice is dereferenced straight away, so every constructor path must supply a non-null
        /// invoice before SetImage runs.
        /// </summary>
        private void RefreshUI(Invoice invoice, float? height = null, float? width = null)
        {
            invoicepicture.ImageFeatures = invoice.GetImageFeatures();
            invoicepicture.Width = width;
            invoicepicture.Height = height;
            zoomView.ImageFeatures = invoice.GetImageFeatures();

            // FileType "pdf" gives true, and FileType "jpg" with a non-empty pdfPath also gives
            // true. An addedPhotoType of "jpg" then forces false in every case.
            isPdf = (!string.IsNullOrEmpty(invoice.FileType) && invoice.FileType == "pdf") || !string.IsNullOrEmpty(pdfPath);

            if (!string.IsNullOrEmpty(addedPhotoType) && addedPhotoType.Equals("jpg"))
            {
                isPdf = false;
            }

            imgPdf.IsVisible = isPdf;
            // Only the button for the current platform is shown, and only in PDF mode.
            btnViewPDFiOS.IsVisible = isPdf && Device.RuntimePlatform == Device.iOS;
            btnViewPDFAndroid.IsVisible = isPdf && Device.RuntimePlatform == Device.Android;

            btnViewPDFAndroid.Text = ViewModel.Current.Localization.GetLocalizedString("pdf.reader.viewAll");
            btnViewPDFiOS.Text = btnViewPDFAndroid.Text;
            // Outside iOS the plain image layout is put in cell 0,0 across both columns and
            // zoomView is removed. btnViewPDFiOS is raised again so it stays above the re-added
            // layout.
            if (Device.RuntimePlatform != Device.iOS)
            {
                gridPrincipal.Children.Add(relativeLayoutImageView, 0, 0);
                Grid.SetColumnSpan(relativeLayoutImageView, 2);
                gridPrincipal.Children.Remove(zoomView);
                gridPrincipal.RaiseChild(btnViewPDFiOS);
            }
        }
    }
}
