/*
 * Opens the quick-send page for invoices chosen by the caller. OnCreate stops early when the base
 * class flags a restart, initializes Xamarin.Forms, then builds the page from the JSON invoice
 * extra, handing it the activity and its UI-thread runner.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;

namespace com.quadevo.bratera
{
    [Activity(Icon = "@drawable/ic_bratera", Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class QuickSendInvoicesToValidationActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (this.shouldRestartApplication)
            {
                return;
            }
            // Forms must be initialized before the page is built below.
            Xamarin.Forms.Forms.Init(this, bundle);
            // Without the serialized invoice list, no page is loaded.
            if (Intent.HasExtra("KeyInvoicesToPrepare"))
            {
                // The extra is JSON, deserialized to InvoicesToPrepare.
                var invoicesToPrepare = Intent.GetStringExtra("KeyInvoicesToPrepare").FromSerializedString<InvoicesToPrepare>(SerializationType.Json);
                // RunOnUiThread is passed so the page can run work on the UI thread.
                LoadPage(XamlForms.App.GetQuickSendInvoicesPage(invoicesToPrepare, this.RunOnUiThread, this));
            }
        }
    }
}
