/*
 * Shows the broken-rules list page, unless the base class requested an application restart.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace com.quadevo.bratera {
    [Activity(ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class BrokenRulesListActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (shouldRestartApplication)
                return;

            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            
            LoadPage(XamlForms.App.GetRulesListPage());
        }
   
    }
}
