/*
 * Portrait activity that hosts the mission validation page. It skips Forms initialization and page
 * loading when the base activity has flagged that the application must restart.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms;

namespace com.quadevo.bratera
{
	[Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.Portrait)]
	internal class ValidateMissionActivity : AndroidFormsApplicationActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
            if (shouldRestartApplication) return;
            Forms.Init(this, savedInstanceState);
			LoadPage(App.GetValidateMissionPage());
		}
	}
}
