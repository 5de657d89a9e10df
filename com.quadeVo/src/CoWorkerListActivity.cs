/*
 * Hosts the co-worker list page for the invoice whose id arrives as the "invoiceId" string extra.
 * When the extra is missing or is not a GUID, it reports an exception and leaves through
 * OnBackPressed.
 */
using System;
using NoteDeFraisPortable.Model;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace com.quadevo
{
	[Activity(Icon = "@drawable/ic_bratera", ScreenOrientation = ScreenOrientation.SensorPortrait, Theme = "@style/AppTheme.BaseThemeDark", LaunchMode = LaunchMode.SingleTop)]
	class CoWorkerListActivity : AndroidFormsApplicationActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Stops here when the base class asked for a restart, since the code below uses
			// ViewModel.Current.
			if (shouldRestartApplication)
				return;

			Xamarin.Forms.Forms.Init(this, bundle);

			if (Intent.HasExtra("invoiceId"))
			{
				var invoiceId = Intent.GetStringExtra("invoiceId");
				Guid guidInvoiceId;
				// TryParse guards the page load. A bad string is reported with its value and no
				// page is loaded.
				if (Guid.TryParse(invoiceId, out guidInvoiceId))
					LoadPage(XamlForms.App.GetCoWorkerList(guidInvoiceId, this));
				else
				{
                    ViewModel.Current.Device.AppCenterReportException(new Exception($"InvoiceId is not of Type Guid. InvoiceID value : {invoiceId}") );
					OnBackPressed();
				}
			}
			else
			{
                // No "invoiceId" extra at all: the error is reported and the screen is left
                // without loading a page.
                ViewModel.Current.Device.AppCenterReportException(new Exception("MissionId is Null in CoWorkerListActivity navigation"));
				OnBackPressed();
			}
		}

		public override void OnBackPressed()
		{
			base.OnBackPressed();
		}
	}
}
