/*
 * Shows the missions order list page. Back navigation also routes the shared navigation service to
 * "Main".
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using NoteDeFraisPortable.Model;

namespace com.quadevo.bratera {
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.SensorPortrait, LaunchMode = LaunchMode.SingleTop)]
    public class MissionsOrderListActivity : AndroidFormsApplicationActivity
    {
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Runs after the default back handling, so the "Main" navigation is requested as this
            // activity finishes.
            ViewModel.NavigationService.NavigateTo("Main", null);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (shouldRestartApplication)
                return;

            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            var mileagesPage = XamlForms.App.GetMissionsOrderListPage(this );
            LoadPage(mileagesPage);
        }
    }
}
