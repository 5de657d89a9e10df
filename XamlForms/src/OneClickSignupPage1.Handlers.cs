/*
 * A signup landing page that sends the user to activation, an assist demo, login or signup, and
 * reacts to social-login results through Register. The constructor merges the page resources and
 * resolves the App and the social-login service before it reads the activation state. That
 * activation state decides which one of the demo section and the continue-signup button is shown.
 * Each click handler pushes a new page onto the navigation stack.
 */
using System;
using SocialLogins.Identity.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XamlForms.Infrastructure;
using XamlForms.Utils;
using XamlForms.Utils.CustomComponents;
using XamlForms.Utils.Enums;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OneClickSignupPage1 : ContentPage
    {
        /// <summary>
        /// The running application, cast from App.Current, whose DataLogic supplies activation
        /// state and takes activation-flow settings.
        /// </summary>
        private readonly App app;
        private readonly ISocialLoginService SocialLoginService;

        public OneClickSignupPage1()
        {
            InitializeComponent();

            // Replaces the page's own resources with the merged dictionary built from the View
            // resources.
            this.Resources = View.Resources.MergeResourceDictionaryList();

            app = App.Current as App;
            SocialLoginService = XamlServiceProvider.GetServiceByType<ISocialLoginService>();

            bool acivated = app.DataLogic.IsAppActivated().Result;

            // Exactly one of the two controls is visible: an activated app shows the demo section,
            // and an unactivated one shows the continue-signup button.
            this.slAssistDemo.IsVisible = acivated;
            this.btnContinueSignup.IsVisible = !acivated;
        }

        /// <summary>
        /// Event handlers are async void to match the event signature, and each tap awaits the push
        /// of a fresh page instance.
        /// </summary>
        private async void Handle_Clicked_BtnActivateAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ActivationPage());
        }

        private async void Handle_Clicked_btnAssitDemoAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AssistDemoPage());
        }

        private async void lblSignin_Tapped(object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new LoginPage());
        }

        private async void Handle_Clicked_btnContinueSignup(object sender, EventArgs e)
        {
            // delete login
            Preferences.Set(Constants.LAST_LOGIN_USE, string.Empty);

            // The last-login preference is set to an empty string rather than removed, so the key
            // stays present before the signup page opens.
            await Navigation.PushAsync(new SignupPage());
        }

        public void Register(string loadSource, string provider)
        {
            // The ordinal string comparison means any load source other than the login constant
            // makes Register do nothing.
            if (string.Equals(loadSource, SsoConstants.LOAD_SOURCE_LOGIN))
            {
                string strEmail = null;
                string firstName = null;
                string lastName = null;
                string azureData = SocialLoginService.Data;

                if (string.IsNullOrEmpty(strEmail))
                {
                    return;
                }
                else
                {
                    string strFlowId = SocialLoginService.GetSocialSignupToken(strEmail);
                    if (!string.IsNullOrWhiteSpace(strFlowId))
                    {
                        app.DataLogic.SetTemporaryActivationFlowDisabled(false);

                        var answer = new
                        {
                            firstName = firstName,
                            lastName = lastName,
                            email = strEmail,
                            signupFlowId = strFlowId,
                            isUserExist = false
                        };
                        MessagingCenter.Instance.Send<object, dynamic>(this, "ConfirmExternalAccount", answer);
                    }
                    else
                    {
                        app.DataLogic.SetTemporaryActivationFlowDisabled(true);

                        var answer = new
                        {
                            email = strEmail,
                            isUserExist = true,
                        };
                        MessagingCenter.Instance.Send<object, dynamic>(this, "ConfirmExternalLogin", answer);
                    }
                }
            }
        }
    }
}
