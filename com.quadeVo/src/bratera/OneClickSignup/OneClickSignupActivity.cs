/*
 * Five portrait Android activities each host one Xamarin.Forms page of the sign-up flow: the first
 * one-click step, the second and third steps, a bot-validation page and a terms page. Each
 * OnCreate runs the base setup first and stops if the base class flags that the application must
 * restart. It then initializes Xamarin.Forms before building and loading its page. The first
 * activity builds its page arguments from intent extras. The second reads a static field on
 * OneClickSignupPage1, so it gets whatever that field holds when the activity is created.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using com.quadeVo;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.SocialSSO;
using Xamarin.Forms;

namespace com.quadevo.bratera.OneClickSignup 
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/LoginStyle")]
    class OneClickSignupActivity : AndroidFormsApplicationActivity 
	{
        protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			
		    // Returning here skips Forms.Init and page loading, so nothing after this point can
		    // assume a page was loaded.
		    if (base.shouldRestartApplication)
		        return;
			
			// Xamarin.Forms must be initialized before any XamlForms page is created by the
			// factory calls below.
			Xamarin.Forms.Forms.Init(this, savedInstanceState);

		    // The branch depends on HasExtra, not on the flag's value, so an "IsFromCarousel"
		    // extra set to false still takes this path and passes false.
		    if (Intent.HasExtra("IsFromCarousel"))
			{
				this.LoadPage(XamlForms.App.GetOneClickSignupPage1(this.Intent.GetBooleanExtra("IsFromCarousel", false)));
			}
			else
			{
				var socialAuth = new XamlForms.Models.UISocialAuth();
				var isEmail = this.Intent.HasExtra("emailFromSocial");
				// Email and token stay null when their extras are absent, and GetStringExtra also
				// returns null for missing name extras.
				socialAuth.Email = isEmail ? this.Intent.GetStringExtra("emailFromSocial") : null;
				socialAuth.Token = this.Intent.HasExtra("tokenFromSocial") ? this.Intent.GetStringExtra("tokenFromSocial") : null;
				// A missing provider extra yields -1 cast to the enum, which need not match any
				// named member.
				socialAuth.Provider = (SocialSSoProviderType)this.Intent.GetIntExtra("providerFromSocial",-1);
				socialAuth.IsPrivateEmail = this.Intent.GetBooleanExtra("isPrivateEmailFromSocial", false);
				socialAuth.LastName = this.Intent.GetStringExtra("lastName");
				socialAuth.FirstName = this.Intent.GetStringExtra("firstName");
				// The social path always passes false for the carousel flag, together with the
				// collected social data.
				this.LoadPage(XamlForms.App.GetOneClickSignupPage1(false,socialAuth));
			}
		}
    }

    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/LoginStyle")]
    class OneClickSignupActivity2 : AndroidFormsApplicationActivity
    {
        private Page currentPage;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            if (base.shouldRestartApplication)
                return;

            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // The page receives the static info from OneClickSignupPage1 as it stands at creation
            // time.
            currentPage = XamlForms.App.GetOneClickSignupPage2(XamlForms.OneClickSignupPage1.oneClicklInfo);
            LoadPage(currentPage);
        }
    }

    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/LoginStyle")]
    class OneClickSignupActivity3 : AndroidFormsApplicationActivity
    {
        private Page currentPage;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            if (base.shouldRestartApplication)
                return;
            
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            currentPage = XamlForms.App.GetOneClickSignupPage3();
            LoadPage(currentPage);
        }
    }

    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/LoginStyle")]
    class BotValidationSignupActivity : AndroidFormsApplicationActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

		    if (base.shouldRestartApplication)
		        return;

            Xamarin.Forms.Forms.Init(this, savedInstanceState);

			var signup = XamlForms.App.GetBotValidationSignupPage(true);
			this.LoadPage(signup);
		}
    }

    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/LoginStyle")]
    class TosActivity : AndroidFormsApplicationActivity
    {
        private Page currentPage;

        protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			
			if (base.shouldRestartApplication)
				return;

            Xamarin.Forms.Forms.Init(this, savedInstanceState);

			currentPage = XamlForms.App.GetTosPage();
			LoadPage(currentPage);
		}
	}
}
