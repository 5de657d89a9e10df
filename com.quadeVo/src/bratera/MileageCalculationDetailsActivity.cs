/*
 * Shows mileage calculation details built from intent extras. The extras are a serialized
 * MileageExpenses string, a currency, serialized MileageCalculationDetails, and a read-only flag.
 * Every extra is optional: missing ones become empty strings, null or false before the page is
 * built.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace com.quadevo.bratera {
    [Activity(ScreenOrientation = ScreenOrientation.SensorPortrait, Theme = "@style/AppTheme.Bratera", LaunchMode = LaunchMode.SingleTop)]
	class MileageCalculationDetailsActivity : AndroidFormsApplicationActivity
	{

		/// <summary>
		/// Keeps a reference to the page passed to LoadPage.
		/// </summary>
		private Xamarin.Forms.Page mileageCalculationDetailsPage;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if (shouldRestartApplication)
				return;

			Xamarin.Forms.Forms.Init(this, savedInstanceState);

			string SerializedMileageExpenses = string.Empty;
			string Currency = string.Empty;
			NoteDeFraisPortable.Model.Mileage.MileageCalculationDetails MileageDetails = null;
            bool isReadOnly = false;

			if (Intent.HasExtra("mileageCalculationDetails"))
				SerializedMileageExpenses = Intent.GetStringExtra("mileageCalculationDetails");

			if (Intent.HasExtra("Currency"))
				Currency = Intent.GetStringExtra("Currency");
            

            // Deserialised only when the string is non-empty; otherwise the page receives null
            // expenses.
            var mileageExpenses = !string.IsNullOrEmpty(SerializedMileageExpenses) ? NoteDeFraisPortable.Helpers.SerializationHelpers.FromSerializedString<Bratera.Service.Common.Model.Mileages.MileageExpenses>(SerializedMileageExpenses) : null;
			
            if (Intent.HasExtra("MileageMobileHelperValues")) {
                // This extra is deserialised whenever it is present, with no check for an empty
                // string.
                MileageDetails = NoteDeFraisPortable.Helpers.SerializationHelpers.FromSerializedString<NoteDeFraisPortable.Model.Mileage.MileageCalculationDetails>(Intent.GetStringExtra("MileageMobileHelperValues"));
            }

            if (Intent.HasExtra("IsReadOnly"))
                isReadOnly = Intent.GetBooleanExtra("IsReadOnly", false);
            

            mileageCalculationDetailsPage = XamlForms.App.GetMileageCalculationDetailsPage(mileageExpenses, Currency, MileageDetails, isReadOnly);
            LoadPage(mileageCalculationDetailsPage);
		}

		
	}
}
