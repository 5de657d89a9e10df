/*
 * Loads the card page built by App into a portrait activity with the base theme. OnCreate returns
 * right after base.OnCreate when a restart is flagged, which skips Xamarin.Forms initialization.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms;

namespace com.quadevo.bratera.Activities.Forms.Payment
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait,
           Theme = "@style/AppTheme.BaseTheme")]
    class BrateraCardActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (shouldRestartApplication)
                return;
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadPage(App.GetBrateraCardsPage());
        }  
    }
}
