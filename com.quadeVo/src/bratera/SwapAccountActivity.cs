/*
 * Hosts the Forms tabbed page for switching accounts: it initialises Xamarin.Forms and loads that
 * page, unless the base class signals an application restart, in which case it returns right after
 * base setup.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using NoteDeFraisPortable.Model;

namespace com.quadevo.bratera
{
    [Activity(Theme= "@style/AppTheme.BaseTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class SwapAccountActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (shouldRestartApplication)
            {
                return;
            }

            // Forms.Init must run before the page is built and loaded.
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            LoadPage(XamlForms.App.GetSwapAccountTabbedPage());
        }

        /// <summary>
        /// Back goes to the default handling, unlike the loading and PIN screens, which ignore it.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }
    }
}
