/*
 * Shows the guests page for the invoice whose id arrives in the "SwipedInvoiceId" intent extra,
 * unless the base class signals an application restart, in which case it stops after the base
 * setup.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using XamlForms;

namespace com.quadevo.bratera
{
    [Activity( ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class GuestsActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (shouldRestartApplication)
            {
                return;
            }

            Xamarin.Forms.Forms.Init(this, bundle);

            // Without the extra, no page is loaded.
            if (Intent.HasExtra("SwipedInvoiceId"))
            {
                var invoiceId = Intent.GetStringExtra("SwipedInvoiceId");
                // The Guid constructor throws when the extra is not a well-formed GUID string.
                LoadPage(XamlForms.App.GetGuestsPage(new Guid(invoiceId)));
            }
        }
    }
}
