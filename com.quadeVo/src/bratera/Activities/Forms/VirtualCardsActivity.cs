/*
 * Android activity that hosts the Xamarin.Forms virtual card list page.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using com.quadevo.bratera.Activities.Forms.Payment;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms;

namespace com.quadevo.bratera.Activities.Forms
{
    [Activity(Theme = "@style/AppTheme.Bratera"
         , ScreenOrientation = ScreenOrientation.Portrait
         , LaunchMode = LaunchMode.SingleTop)]
    public class VirtualCardsActivity : AndroidFormsApplicationActivity
    {
        /// <summary>
        /// Shows the virtual card list. It needs no intent extras.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Returning here leaves the activity with no content, because the base class has asked
            // for a restart.
            if (shouldRestartApplication)
                return;
            // Initialisation comes before the page is built, because the page needs a running
            // Forms.
            Xamarin.Forms.Forms.Init(this, bundle);
            LoadPage(App.GetVirtualCardsPage());
        }        
    }
}
