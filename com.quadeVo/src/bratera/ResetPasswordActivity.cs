/*
 * Builds the reset password page from optional intent extras. These are a serialized password
 * update input, an expiration passed on as a tick-count string, a validation code, and three
 * context flags. Missing values stay null or false. The page also receives this activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using NoteDeFraisPortable.WebService;

namespace com.quadevo.bratera {
    [Activity(Label ="ResetPasswordActivity",ScreenOrientation = ScreenOrientation.SensorPortrait, Theme = "@style/AppTheme.Bratera", LaunchMode = LaunchMode.SingleTop)]
    public class ResetPasswordActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (shouldRestartApplication)
                return;

            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            UpdateUserPasswordInput updateInput = null;

            if (Intent.HasExtra("updateInputStr")) {
                var strgupdateInput = Intent.GetStringExtra("updateInputStr");
                // An empty string is treated like a missing extra and gives null.
                updateInput = !string.IsNullOrEmpty(strgupdateInput) ? NoteDeFraisPortable.Helpers.SerializationHelpers.FromSerializedString<UpdateUserPasswordInput >(strgupdateInput) : null;
            }
            
            // Passed to the page as the raw string; it is not parsed into a date here.
            string expirationDateInTicksStr = null;

            if (Intent.HasExtra("expirationDateInTicksStr"))
                expirationDateInTicksStr = Intent.GetStringExtra("expirationDateInTicksStr");

            string validationCode = null;

            if (Intent.HasExtra("validationCode"))
                validationCode = Intent.GetStringExtra("validationCode");

            bool isPasswordExpiredContext = false;

            if (Intent.HasExtra("isPasswordExpiredContext"))
                isPasswordExpiredContext = Intent.GetBooleanExtra("isPasswordExpiredContext", false);

            bool isTemporaryLoginContext = false;

            if (Intent.HasExtra("isTemporaryLoginContext"))
                isTemporaryLoginContext = Intent.GetBooleanExtra("isTemporaryLoginContext", false);

            bool setLightSession = false;

            if (Intent.HasExtra("setLightSession"))
				setLightSession = Intent.GetBooleanExtra("setLightSession", false);

            // isTemporaryLoginContext is named at its position, and the arguments after it keep
            // their positional order.
            LoadPage(XamlForms.App.GetResetPasswordPage(expirationDateInTicksStr, validationCode, isPasswordExpiredContext, isTemporaryLoginContext: isTemporaryLoginContext, setLightSession, updateInput, this));
        }
    }
}
