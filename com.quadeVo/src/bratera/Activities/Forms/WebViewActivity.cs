/*
 * Android activity that opens a Xamarin.Forms web view page, using a path and a title from the
 * launch intent. It follows the usual order: base setup, an early return if a restart is pending,
 * Forms initialisation, and then page loading.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Microsoft.AppCenter.Crashes;
using com.quadevo.bratera.Activities.Forms.Payment;
using Xamarin.Forms;
using XamlForms;

namespace com.quadevo.bratera.Activities.Forms
{
    /// <summary>
    /// Besides the theme, orientation and launch mode, this attribute also gives the activity an
    /// icon.
    /// </summary>
    [Activity(Icon = "@drawable/ic_bratera", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppTheme.Bratera", LaunchMode = LaunchMode.SingleTop)]
    public class WebViewActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (shouldRestartApplication)
                return;
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            // The second page argument is always null here. RedirectionPath and PageTitle come
            // straight from the intent.
            LoadPage(App.GetWebViewPage(Intent.GetStringExtra("RedirectionPath"), null, Intent.GetStringExtra("PageTitle")));
        }     
    }
}
