/*
 * Shows the items-to-validate page in a portrait activity. It passes the page an optional tab
 * index and mission id read from the launching intent. Pressing back also navigates to the Main
 * page.
 */
using Android.App;
using Android.OS;
using NoteDeFraisPortable.Model;

using Xamarin.Forms;

namespace com.quadevo.bratera
{
    [Activity(Theme = "@style/AppTheme.BaseThemeCompanyMissions", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    internal class CompanyMissionsActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (shouldRestartApplication) return;
            Forms.Init(this, savedInstanceState);
            var guid = System.Guid.Empty;
            var res = false;
            // A missing extra reads as -1, which becomes null below so no tab is forced; a value
            // of 2 is passed through as 2.
            int? index = Intent.GetIntExtra("KeySelectedTabIndex", -1);
            if (Intent.HasExtra("MISSION_ID"))
            {
                // A missing or unparsable id leaves res false, so null is passed instead of
                // Guid.Empty.
                res = System.Guid.TryParse(Intent.GetStringExtra("MISSION_ID"),
                    out guid);
            }

            LoadPage(XamlForms.App.GetItemsToValidatePage(selectedTabIndex: index == -1 ? null : index,
                                                          missionId: res ? guid : (System.Guid?)null));
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ViewModel.NavigationService.NavigateTo("Main");
        }
    }
}
