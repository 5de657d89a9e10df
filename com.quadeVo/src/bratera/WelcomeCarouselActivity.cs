/*
 * Portrait-locked activity that shows the welcome carousel page from the shared Forms app.
 * OnCreate returns right after the base call when shouldRestartApplication is set; otherwise it
 * initializes Xamarin.Forms and loads the page.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Acr.UserDialogs;
using Xamarin.Forms;
using static Android.Widget.AdapterView;
using Android.Widget;
using Android.Graphics;
using NoteDeFraisPortable.Model;
using Android.Webkit;
using Plugin.HybridWebView;
using XamlForms;
using Xamarin.Forms.Platform.Android;
using Android.Runtime;
using Xamarin.Forms.Internals;
using Android.Views;

namespace com.quadevo.bratera
{
    [Activity(Label = "", Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WelcomeCarouselActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (shouldRestartApplication == true) {
                return;
            }

            // Forms must be initialized before LoadPage can render the page.
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadPage(App.GetWelcomeCarouselPage());
        }

        public override void OnBackPressed()
        {
            // Back closes this activity directly.
            Finish();
        }
    }
}
