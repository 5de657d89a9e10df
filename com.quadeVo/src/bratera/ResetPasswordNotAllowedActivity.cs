/*
 * Shows the reset-password-not-allowed page, driven by one "isNotAllowed" flag.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using NoteDeFraisPortable.WebService;

namespace com.quadevo.bratera {
    [Activity(Label = "ResetPasswordNotAllowedActivity", ScreenOrientation = ScreenOrientation.SensorPortrait, Theme = "@style/AppTheme.Bratera", LaunchMode = LaunchMode.SingleTop)]
    public class ResetPasswordNotAllowedActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (shouldRestartApplication)
                return;

            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // Defaults to true both when the extra is absent and as the GetBooleanExtra fallback,
            // so only an explicit false changes it.
            bool isNotAllowed = true;

            if (Intent.HasExtra("isNotAllowed"))
                isNotAllowed = Intent.GetBooleanExtra("isNotAllowed", true );

            LoadPage(XamlForms.App.GetResetPasswordNotAllowedPage(isNotAllowed));
        }
    }
}
