/*
 * Displays HTML content in a portrait, single-top activity. OnCreate passes the HtmlSource and
 * PageTitle intent extras straight to App.GetHtmlWebViewPage and loads the page it returns, unless
 * the base class has flagged an application restart.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Microsoft.AppCenter.Crashes;
using com.quadevo.bratera.Activities.Forms.Payment;
using Xamarin.Forms;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using XamlForms;
using Android.Content;
using Java.Lang;
using Android.Runtime;

namespace com.quadevo.bratera.Activities.Forms
{
    [Activity(Icon = "@drawable/ic_bratera", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppTheme.Bratera", LaunchMode = LaunchMode.SingleTop)]
    public class HtmlWebViewActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (shouldRestartApplication)
                return;
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            // GetStringExtra returns null for a missing extra, so the page receives a null source
            // or title instead of failing here.
            LoadPage(App.GetHtmlWebViewPage(
                    Intent.GetStringExtra("HtmlSource"), 
                    Intent.GetStringExtra("PageTitle")
                ));         
        }     
    }
}
