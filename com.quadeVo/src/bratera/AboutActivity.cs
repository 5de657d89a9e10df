/*
 * Shows the about page. Back navigation replaces the whole task with the sliding menu screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using com.quadeVo.Fragments;

namespace com.quadevo.bratera {
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = ScreenOrientation.SensorPortrait)]
	class AboutActivity : AndroidFormsApplicationActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			if (shouldRestartApplication)
				return;
			
			Xamarin.Forms.Forms.Init(this, bundle);
			LoadPage(XamlForms.App.GetAboutPage());
		}

		public override void OnBackPressed()
		{
			var intent = new Intent(this, typeof(SlidingMenuActivity));
			// NewTask plus ClearTask empties the current task first, so this screen and everything
			// beneath it are removed. base.OnBackPressed is not called.
			intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.NoAnimation);
			StartActivity(intent);
		}
	}
}
