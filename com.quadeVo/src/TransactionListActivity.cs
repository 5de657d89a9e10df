/*
 * Hosts the transaction list page for the invoice given in the "invoiceId" string extra. A missing
 * extra is reported and the screen is left.
 */
using System;
using NoteDeFraisPortable.Model;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace com.quadevo
{
	[Activity(Icon = "@drawable/ic_bratera", ScreenOrientation = ScreenOrientation.SensorPortrait, Theme ="@style/AppTheme.BaseThemeDark", LaunchMode = LaunchMode.SingleTop)]
	class TransactionListActivity : AndroidFormsApplicationActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			if (shouldRestartApplication)
				return;

			Xamarin.Forms.Forms.Init(this, bundle);

			if (Intent.HasExtra("invoiceId"))
			{
				var invoiceId = Intent.GetStringExtra("invoiceId");
				// The Guid constructor throws on a string that is not a GUID, so a bad extra
				// surfaces as an exception here rather than going through the report-and-back
				// path.
				LoadPage(XamlForms.App.GetTransactionsList(new Guid(invoiceId), this));
			}
			else
			{
				// Without the extra, no page is loaded: the error is reported and back navigation
				// runs.
				ViewModel.Current.Device.AppCenterReportException(new Java.Lang.Exception("MissionId Null in FormatSelectorActivity navigation"));
				OnBackPressed();
			}

		}

		public override void OnBackPressed()
		{
			base.OnBackPressed();
		}
	}
}
