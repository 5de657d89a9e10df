/*
 * Shows the currency selector Forms page in a portrait activity, initializing Forms only when
 * base.OnCreate did not start an app restart.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using com.quadevo;
using NoteDeFraisPortable;
using XamlForms;

namespace com.quadeVo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppTheme.BaseThemeDark")]
    class CurrencySelectorActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (shouldRestartApplication)
                return;

            Xamarin.Forms.Forms.Init(this, bundle);

            LoadPage(App.GetCurrencySelectorPage());
        }
    }
}
