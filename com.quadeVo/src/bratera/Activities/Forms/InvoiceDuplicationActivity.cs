/*
 * Shows the invoice duplication page. OnCreate rebuilds the invoice carried as a string in the
 * invoiceToDuplicate intent extra and hands it, together with this activity, to
 * App.GetInvoiceDuplicationPage.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using com.quadevo.bratera.Activities.Forms.Payment;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms;


namespace com.quadevo.bratera.Activities.Forms
{
    [Activity(Label = "InvoiceDuplicationActivity"
        , ScreenOrientation = ScreenOrientation.Portrait)]
    public class InvoiceDuplicationActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (shouldRestartApplication)
                return;
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // The sender must store the invoice in this extra serialized as JSON, because it is
            // read back with SerializationType.Json.
            Invoice invoiceToDuplicate = SerializationHelpers.FromSerializedString<Invoice>(Intent.GetStringExtra("invoiceToDuplicate"), SerializationType.Json);
            LoadPage(App.GetInvoiceDuplicationPage(invoiceToDuplicate, this));
        }     
    }
}
