using Android.App;
using Android.Content.PM;
using Android.OS;
using NoteDeFraisPortable.Model;
using System;
using XamlForms;
using Xamarin.Forms;

namespace QuadeVo
{
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormatSelectorActivity : global::com.quadevo.AndroidFormsApplicationActivity
    {
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Sent after the base back handling so listeners of "OnAppearing" can refresh the
            // screen below.
            MessagingCenter.Send((object)this, "OnAppearing");
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The base activity asks for a restart, so no page is built on this instance.
            if (shouldRestartApplication)
                return;

            // We need to call forms.init here to ensure the rendering of the new entries.
            // Because a column is added to them with the initialization of a migration
            // Thus the legacy S2d renderers are null after the restart of the application
            Forms.Init(this, bundle);

            // Without the trip id the format page cannot be built, so the missing extra is
            // reported and the screen is closed instead.
            if (Intent.HasExtra("MISSION_ID"))
            {
                string missionId = Intent.GetStringExtra("MISSION_ID");
                // GetStringExtra's value goes to the Guid constructor, which throws if the extra
                // is null or not a valid Guid.
                LoadPage(XamlForms.App.GetFormatSelectorPage(new Guid(missionId)));
            }
            else
            {
                ViewModel.Current.Device.AppCenterReportException(new Exception("MissionId Null in FormatSelectorActivity navigation"));
                OnBackPressed();
            }
        }
    }
}
