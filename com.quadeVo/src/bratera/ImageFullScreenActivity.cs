/*
 * Shows an invoice image full screen through a Xamarin.Forms viewer. The invoice arrives as a
 * Json.NET-serialized string extra, and an image path extra is preferred over an image URI extra.
 * When the invoice extra or both image extras are missing, an exception is reported to App Center
 * and the activity backs out.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using XamlForms;
using Xamarin.Forms;

namespace com.quadevo.bratera
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Label = "Image")]
    class ImageFullScreenActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (shouldRestartApplication)
            {
                return;
            }

            Forms.Init(this, bundle);

            if (Intent.HasExtra("Invoice"))
            {
                var invoice = Intent.GetStringExtra("Invoice").FromSerializedString<Invoice>(SerializationType.JsonNet);

                if (Intent.HasExtra("ImagePath"))
                {
                    // AddedNewPhoto defaults to false when absent, and GetStringExtra returns null
                    // for a missing PdfPath or PhotoType.
                    LoadPage(App.GetInvoiceImageViewer(Intent.GetStringExtra("ImagePath"), this, invoice, Intent.GetBooleanExtra("AddedNewPhoto", false), Intent.GetStringExtra("PdfPath"), Intent.GetStringExtra("PhotoType")));
                }
                else if (Intent.HasExtra("ImageUri"))
                {
                    // The URI variant passes only the image location and the invoice to the
                    // viewer.
                    LoadPage(App.GetInvoiceImageViewer(new Uri(Intent.GetStringExtra("ImageUri")), this, invoice));
                }
                else
                {
                    ViewModel.Current.Device.AppCenterReportException(new Exception("No image path passed as Extra in ImageFullScreenActivity"));
                    OnBackPressed();
                }
            }
            else
            {
                ViewModel.Current.Device.AppCenterReportException(new Exception("An issue while passing the invoice Id As extra"));
                OnBackPressed();
            }
        }
    }
}
