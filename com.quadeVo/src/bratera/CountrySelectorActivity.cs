/*
 * Hosts the Xamarin.Forms country selector in a portrait activity: unless the base asks for an
 * application restart, Forms is initialized and the selector page is loaded.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using XamlForms;
using Xamarin.Forms;

namespace com.quadevo.bratera
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppTheme.BaseThemeDark")]
    class CountrySelectorActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (shouldRestartApplication)
            {
                return;
            }

            // Forms must be initialized before any page is loaded.
            Forms.Init(this, bundle);

            // Load the first displayed page
            LoadPage(App.GetCountrySelectorPage());
        }
    }
}
