/*
 * Android activity that hosts the Xamarin.Forms bookings list page, which can be limited to one
 * mission order given in the launch intent. OnCreate runs the base setup and stops if a restart is
 * pending. Otherwise it initialises Forms and then loads the page.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using com.quadevo.bratera.Activities.Forms.Payment;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms;

namespace com.quadevo.bratera.Activities.Forms
{
    [Activity(Theme = "@style/AppTheme.Bratera"
         , ScreenOrientation = ScreenOrientation.Portrait
         , LaunchMode = LaunchMode.SingleTop)]
    public class BookingsListActivity : AndroidFormsApplicationActivity
    {

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A pending restart ends setup here, so Forms is not initialised and no page is
            // loaded.
            if (shouldRestartApplication)
                return;
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // A missing or malformed id gives null, meaning no mission-order filter.
            var missionOrderIdResult = Guid.Empty;
            bool parseSuccessMissionOrderId = false;
            if (Intent.HasExtra("MissionOrderId"))
            {
                // TryParse returns false for a null or malformed string, so the flag stays false.
                parseSuccessMissionOrderId = Guid.TryParse(Intent.GetStringExtra("MissionOrderId"), out missionOrderIdResult);
            }  
            LoadPage(App.GetBookingsListPage(parseSuccessMissionOrderId ? (Guid?)missionOrderIdResult : null));           
        }
    }
}
