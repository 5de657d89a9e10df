/*
 * Hosts the Forms mileage address autocomplete page. OnCreate reads the serialized address data,
 * the location text, the vehicle type and two flags from the launching intent and passes them to
 * XamlForms.App.GetMileageAutoCompletePage. On back, one of those same intent flags picks which
 * MessagingCenter message is sent.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using static NoteDeFraisPortable.Helpers.SerializationHelpers;

namespace com.quadevo.bratera
{
    [Activity(Theme = "@style/AppTheme.BaseThemeDark", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class MileageAutoCompleteActivity : AndroidFormsApplicationActivity
    {
        /// <summary>
        /// After closing, listeners are told which mission-order end, departure or destination, was
        /// being edited.
        /// </summary>
        public override void OnBackPressed()
        {
            // The base call closes the activity first, and only then is the message sent, with
            // this activity as sender.
            base.OnBackPressed();
            // A missing extra reads as false, so any launch without it, per diem ones included,
            // sends the destination message.
            if (Intent.GetBooleanExtra("IsForODMDeparture", false))
            {
                Xamarin.Forms.MessagingCenter.Send<object>(this, "OnMissionOrderDepartureSet");
            }
            else
            {
                Xamarin.Forms.MessagingCenter.Send<object>(this, "OnMissionOrderDestinationSet");
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // When the inherited restart flag is set, Forms isn't initialized and no page is
            // loaded.
            if (shouldRestartApplication)
            {
                return;
            }

            Xamarin.Forms.Forms.Init(this, bundle);


            // Both extras are required. A missing or unparsable VehicleType stays
            // VehicleType.None.
            if (Intent.HasExtra("AddressAutoComplete") && Intent.HasExtra("LocationAutoComplete"))
            {
                GoogleMapsData googleMapsData = Intent.GetStringExtra("AddressAutoComplete").FromSerializedString<GoogleMapsData>();
                string locationAutoComplete = Intent.GetStringExtra("LocationAutoComplete");
                string vehicleTypeAsString = Intent.GetStringExtra("VehicleType");
                bool isForPerdiem = Intent.GetBooleanExtra("IsForPerdiem", false);
                bool isForODMDeparture = Intent.GetBooleanExtra("IsForODMDeparture", false);

                VehicleType vehicleType = VehicleType.None;
                if (!string.IsNullOrWhiteSpace(vehicleTypeAsString))
                {
                    // Parsing matches a member name or numeric text and is case-sensitive, so a
                    // name in a different case doesn't match.
                    Enum.TryParse(vehicleTypeAsString, out vehicleType);
                }

                // Without both required extras this line is skipped, and the activity shows no
                // page.
                LoadPage(XamlForms.App.GetMileageAutoCompletePage(vehicleType, googleMapsData, locationAutoComplete, isForPerdiem, isForODMDeparture));
            }
        }
    }
}
