/*
 * Runs the first step of one-click sign-up. The user types an email address, or receives one from
 * a social sign-in prefill, gets typo suggestions while typing, and presses continue. The
 * constructor localizes the labels, applies any prefill and attaches every handler. The continue
 * handler first writes sign-up settings. It then either completes a social sign-up and opens the
 * bot validation step or the second form step, or it sends a confirmation email. Analytics go
 * through the device service and two reporters owned by each page.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.SocialSSO;
using NoteDeFraisPortable.Mobile.Utils;
using XamlForms.Models;
using XamlForms.Utils.CustomComponents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class OneClickSignupPage1 : ContentPage
	{
		/// <summary>
		/// Static, so the value set through SetOnclickInfo is shared by every instance of the page
		/// and outlives any single one.
		/// </summary>
		public static OneClickSignUpResult oneClicklInfo;
		/// <summary>
		/// Read by OnBackButtonPressed to decide whether back navigation is blocked.
		/// </summary>
		bool isFromCarousel = false;
        /// <summary>
        /// Holds the latest typo suggestion; it is copied into the field only when the correction
        /// label is tapped.
        /// </summary>
        string suggestedEmailAddress = string.Empty;
        /// <summary>
        /// The social fields stay null unless the constructor receives a prefill with an email; a
        /// non-null token selects the social path in OnButtonClicked.
        /// </summary>
        private string socialToken = null;
        private string firstName = null;
        private string lastName = null;
        private SocialSSoProviderType provider;

        /// <summary>
        /// One reporter per event name, created in the constructor before the handlers that use
        /// them are attached.
        /// </summary>
        private UniqueEventReporter signUpStartReporter;
        private UniqueEventReporter validMailInputReporter;
        public OneClickSignupPage1 (bool isFromCarousel = false, UISocialAuth socialAuthPrefill = null)
		{
            ViewModel.Current.Device.AppCenterTrackEvent("OneClickSignupPage1", new Dictionary<string, string> { { "IsFromCarousel", isFromCarousel.ToString() } });
            InitializeComponent ();
			this.isFromCarousel = isFromCarousel;
            // The placeholders are set in code because the focus handlers below clear and restore
            // them at runtime.
            this.UserMail.Placeholder = ViewModel.Current.Localization.GetLocalizedString("login.form.mail");
            this.UserMail.Keyboard = Keyboard.Email;

            this.UserMailAlias.Placeholder = ViewModel.Current.Localization.GetLocalizedString("user.param.mailAlias");
            this.UserMailAlias.Keyboard = Keyboard.Email;
            // The alias field starts hidden and is shown only for a prefill flagged as a private
            // email.
            this.UserMailAlias.IsVisible = false;

            this.btnContinueSignup.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.buttonContinue");

            InitializeAssistDemoSection();

            this.lblSigin.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.lblHaveAccount");
            this.lblSigninAction.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.lblSignin");

            labelInfo1.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.infotext1");
            labelInfo2.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.infotext2");
            labelInfo3.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.infotext3");
            lblPrivacy.Text = ViewModel.Current.Localization.GetLocalizedString("about.form.lblPrivacy");
            lblEmailCorrection.Text = string.Empty;
            lblEmailCorrection.IsVisible = false;
            lblOr.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.alternative");
            lblOr.TextColor = Color.Gray;
            lblSocialSSO.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.signupwith");

            // Each social button learns which provider it stands for through its bindable Provider
            // property.
            btnLoginGoogle.SetValue(SocialSsoButton.ProviderProperty, SocialSSoProviderType.Google);
            btnLoginApple.SetValue(SocialSsoButton.ProviderProperty, SocialSSoProviderType.Apple);
            btnLoginLinkedIn.SetValue(SocialSsoButton.ProviderProperty, SocialSSoProviderType.LinkedIn);

            validMailInputReporter = new UniqueEventReporter();
            signUpStartReporter = new UniqueEventReporter();

            // The prefill applies only when an email is present; the address field is then locked,
            // and the social buttons and their labels are hidden.
            if (socialAuthPrefill?.Email != null)
            {
                this.socialToken = socialAuthPrefill?.Token;
                this.provider = socialAuthPrefill.Provider;
                this.firstName = socialAuthPrefill.FirstName;
                this.lastName = socialAuthPrefill.LastName;
                this.UserMail.Text = socialAuthPrefill?.Email;
                this.UserMail.IsEnabled = false;
                this.UserMailAlias.IsVisible = socialAuthPrefill.IsPrivateEmail;
                btnLoginApple.IsVisible = false;
                btnLoginLinkedIn.IsVisible = false;
                btnLoginGoogle.IsVisible = false;
                lblOr.IsVisible = false;
                lblSocialSSO.IsVisible = false;
            }

            // Runs on every edit, including the one made in code when a suggestion is accepted, so
            // an accepted address is checked again. For an invalid address the correction label is
            // cleared and hidden. For a valid one, CheckForTypo's result decides whether the label
            // shows, and the valid-input event is reported either way.
            this.UserMail.TextChanged += (s, e) =>
            {
                if (UserMail.Text.IsValidEmail())
                {
                    string suggestedEmail = ViewModel.CheckForTypo(UserMail.Text);
                    if (!string.IsNullOrEmpty(suggestedEmail))
                    {
                        this.suggestedEmailAddress = suggestedEmail;
                        this.lblEmailCorrection.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.emailcorrection", suggestedEmailAddress);
                        this.lblEmailCorrection.IsVisible = true;
                    } else
                    {
                        this.lblEmailCorrection.IsVisible = false;
                        this.lblEmailCorrection.Text = string.Empty;
                    }
                    validMailInputReporter.AppCenterTrackUniqueEvent("Signup.ValidMailInput");
                } else
                {
                    this.lblEmailCorrection.IsVisible = false;
                    this.lblEmailCorrection.Text = string.Empty;
                }
            };

            // Clears the placeholder while the field has focus and reports the sign-up start
            // event; Unfocused puts the localized placeholder back.
            this.UserMail.Focused += (s, e) =>
            {
                this.UserMail.Placeholder = "";
                signUpStartReporter.AppCenterTrackUniqueEvent("Signup.Start");
            };
            this.UserMail.Unfocused += (s, e) =>
            {
                this.UserMail.Placeholder = ViewModel.Current.Localization.GetLocalizedString("login.form.mail");
            };

            this.UserMailAlias.Focused += (s, e) =>
            {
                this.UserMail.Placeholder = string.Empty;
            };
            this.UserMailAlias.Unfocused += (s, e) =>
            {
                this.UserMail.Placeholder = ViewModel.Current.Localization.GetLocalizedString("user.param.mailAlias");
            };

            // The whole continue flow lives in OnButtonClicked so it can be awaited.
            btnContinueSignup.Clicked += async (s, e) =>
            {
                await OnButtonClicked();
            };

            btnAssistDemo.Clicked += async (s, e) =>
            {
                    Xamarin.Essentials.Browser.OpenAsync(new Uri("https://www.bratera.example/fr/formulaire-assister-demo"));
            };

            // Labels have no click event, so three of them act as links through tap recognizers.
            TapGestureRecognizer tapGestureRecognizerLoginLabel = new TapGestureRecognizer();
            tapGestureRecognizerLoginLabel.Tapped +=  (s,e) =>{
                this.OnLabelSigninTapped(s, e);
            };
            lblSigninAction.GestureRecognizers.Add(tapGestureRecognizerLoginLabel);

            TapGestureRecognizer tapGestureRecognizerLabelPrivacy = new TapGestureRecognizer();
			tapGestureRecognizerLabelPrivacy.Tapped += (s,e) => {
				this.OnLabelPrivacyTapped(s, e);
			};
			lblPrivacy.GestureRecognizers.Add(tapGestureRecognizerLabelPrivacy);

            TapGestureRecognizer tapGestureRecognizerEmailCorrection= new TapGestureRecognizer();
            tapGestureRecognizerEmailCorrection.Tapped += (s, e) => {
                this.OnEmailCorrectionClicked(s, e);
            };
            lblEmailCorrection.GestureRecognizers.Add(tapGestureRecognizerEmailCorrection);
        }

        private void OnEmailCorrectionClicked(object sender, EventArgs args)
        {
            // Ignores taps while the label is empty; its text is non-empty only while a suggestion
            // is stored.
            if (!string.IsNullOrEmpty(this.lblEmailCorrection.Text))
            {
                Logger.Trace("Click on email suggestion: " + this.UserMail.Text + " => " + this.suggestedEmailAddress);
                // Setting the text raises TextChanged, which re-runs validation and the typo check
                // on the new address.
                this.UserMail.Text = suggestedEmailAddress;
            }
        }

        private void OnLabelSigninTapped(object sender, EventArgs args)
        {
            ViewModel.NavigationService.NavigateTo("Login");
        }

        private async Task OnButtonClicked()
        {
            // The only check before sending is for an empty address; the format is not validated
            // here.
            if (string.IsNullOrEmpty(this.UserMail.Text))
            {
                await ViewModel.MessageService.ShowError(ViewModel.Current.Localization.GetLocalizedString("message.oneClickSignup.emailAdresse.empty"));
                return;
            }

            // update sign settings
            Settings.AuthToken = "oneClickSignupToken";
            // These settings are written before any request, so they stay changed even when the
            // sign-up call or email send that follows returns no success; the entered address
            // becomes the default logon address.
            Settings.ConsentsAccepted = false;
            Settings.NotificationTokenRegistered = false;
            Settings.UserLogonDefaultMailAddress = this.UserMail.Text;

            // Social path, taken when the constructor stored a provider token; it ends with
            // return, so no confirmation email is sent.
            if (this.socialToken != null && this.provider != null)
            {
                var completeSignupRequest = new OneClickSignUpForm();
                completeSignupRequest.MailAddress = UserMail.Text;
                completeSignupRequest.UserOriginID = "EXP";
                completeSignupRequest.BentoId = "EXP";
                // Locale, device id and sign-up source come from the localization and device
                // services; the name fields come from the prefill.
                completeSignupRequest.Locale = ViewModel.Current.Localization.GetBrowserLanguage();
                completeSignupRequest.GuestSoftwareId = ViewModel.Current.Device.GetUniqueId();
                completeSignupRequest.Source = ViewModel.Current.Device.GetSignupSource();
                completeSignupRequest.Surname = this.lastName;
                completeSignupRequest.GivenName = this.firstName;
                // The device language is sent only on a first login, judged by the IsReturningUser
                // setting; returning users send an empty string.
                var isFirstLogin = !Settings.IsReturningUser;
                completeSignupRequest.DeviceLanguage = isFirstLogin
                    ? ViewModel.Current.Localization.GetDevicePrimaryLanguage()
                    : string.Empty;
                var res = await ViewModel.CompleteSignUpWithSocialLogin(provider, socialToken, completeSignupRequest);
                // A null result or identifier leads to the second form step; only an identifier
                // starting with that prefix leads to the bot validation step.
                if (res?.UniversalPathIdentifier != null && res.UniversalPathIdentifier.StartsWith("EXP/OPEN_XLSX_2"))
                {
                    // Demander à la BOT
                    NavigateToBotValidationStep();
                }
                else
                {
                    NavigateToNextStep();
                }
                return;
            }

            // Email path: the validation email's subject and body come from localized strings.
            var result = await ViewModel.SendConfirmationEmail(
                this.UserMail.Text,
                ViewModel.Current.Localization.GetLocalizedString("signup.form.validationEmail.subject"),
                ViewModel.Current.Localization.GetLocalizedString("signup.form.validationEmail.content"),
				"EXP"
            );

            // Continues only when the send reports success; on false the user stays on this page.
            if (result)
            {
                await OnContinueSignupClicked();
            }
        }

        private void NavigateToNextStep()
        {
            ViewModel.NavigationService.NavigateTo("FormOneClickSignup2");
        }

        /// <summary>
        /// Replaces any earlier result held in the shared static field.
        /// </summary>
        public static void SetOnclickInfo(OneClickSignUpResult oneClicklInfo)
        {
           OneClickSignupPage1.oneClicklInfo = oneClicklInfo;
        }

        private void NavigateToBotValidationStep()
        {
            ViewModel.NavigationService.NavigateTo("FormBotValidationSignup");
        }

        private void OnLabelPrivacyTapped(object sender, EventArgs e)
        {
            // The privacy address is itself a localized string, so each language can point to its
            // own page; a malformed value makes the Uri constructor throw.
            Uri uri = new Uri(ViewModel.Current.Localization.GetLocalizedString("link.privacy"));
            ViewModel.NavigationService.NavigateToBrowser(uri, false);
		}

        /// <summary>
        /// Returning true tells Xamarin.Forms the back press is handled, so back navigation is
        /// blocked when the page was opened from the carousel and works normally otherwise.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return isFromCarousel;
        }

        /// <summary>
        /// Sets up the button that navigates to the assisted demo form; the section stays hidden
        /// </summary>
        private void InitializeAssistDemoSection()
        {
            var isReturningUser = string.IsNullOrWhiteSpace(ViewModel.Current.Device.GetSetting("ReturningUser")) ? false : Convert.ToBoolean(ViewModel.Current.Device.GetSetting("ReturningUser"));
            this.btnAssistDemo.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.assistDemo");
            this.slAssistDemo.IsVisible = false;
        }
    }
}
