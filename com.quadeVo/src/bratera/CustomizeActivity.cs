/*
 * Hosts the Xamarin.Forms customize page in a portrait-locked activity. OnCreate initializes Forms
 * and loads the page from XamlForms.App, unless the inherited restart flag ends setup early. Back
 * never returns to the previous screen; it restarts navigation at SlidingMenuActivity.
 */
using System;
using Android.OS;
using Android.Widget;
using Android.Content.PM;
using Bratera.Foundations.DotNetExtensions;
using Android.Provider;
using System.Runtime.CompilerServices;
using Android.Views;
using Android.Graphics;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using System.Net.Security;
using Android.Webkit;
using Android.App;
using Android.Content;
using com.quadeVo.Fragments;
using NoteDeFraisPortable.Model;
using System.Collections.Immutable;
using Android.Runtime;
using Android.Media;
using Android.Net;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using static NoteDeFraisPortable.Model.ViewModel;
using NoteDeFraisPortable.Helpers;
using com.quadevo.bratera;
using Plugin.HybridWebView;
using XamlForms;

namespace com.quadevo.bratera
{
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CustomizeActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // When the inherited shouldRestartApplication flag is set, Forms is never initialized
            // and no page is loaded.
            if (shouldRestartApplication)
            {
                return;
            }

            // Forms must be initialized before a Forms page is created and loaded.
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            LoadPage(XamlForms.App.GetCustomizePage());
        }

        /// <summary>
        /// Back goes to a fresh SlidingMenuActivity and clears the task stack instead of returning
        /// to the previous screen.
        /// </summary>
        public override void OnBackPressed()
        {
            Intent intent = new Intent(this, typeof(SlidingMenuActivity));
            // Android requires NewTask alongside ClearTask; together they empty the task, so
            // SlidingMenuActivity becomes its only activity.
            intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
            StartActivity(intent);
        }
    }
}
