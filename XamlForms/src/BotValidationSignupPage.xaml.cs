/*
 * Runs the email-verification step of signup that opens when signup is flagged as a potential bot:
 * the user types a numeric code that was emailed to them, and the page submits it together with
 * the stored email. The page's state lives in static fields that SetUserMail and SetSocialAuth
 * fill before the page is built. The constructor reads userMail for its label, so SetUserMail must
 * run first. If the code is accepted, the email, the code and any social-auth details are passed
 * to OneClickSignupPage2 and the app navigates to the next signup form. The user can also ask for
 * the code to be emailed again.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.SocialSSO;
using NoteDeFraisPortable.WebService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BotValidationSignupPage : ContentPage
    {
        /// <summary>
        /// These fields are static, so every instance of the page shares them and they keep their
        /// values until the setters overwrite them.
        /// </summary>
        static string userMail;

        static string userMailAlias;

        static string firstName;

        static string lastName;

        static string socialToken;

        static SocialSSoProviderType provider;

        public BotValidationSignupPage(bool showMessage = false)
        {
            ViewModel.Current.Device.AppCenterTrackEvent("BotValidationSignupPage");

            InitializeComponent();
            // When showMessage is true, an alert explains that the signup attempt was flagged as a
            // potential bot.
            if (showMessage)
            {
                UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("signup.failed.potentialBot"));
            }
            errorValidationCode.IsVisible = false;
            ValidationCode.ShouldShowDrawable = false;
            ValidationCode.Placeholder = ValidationCode.PlaceHolder = ViewModel.Current.Localization.GetLocalizedString("signup.input.validationCode");
            ValidationCode.Keyboard = Keyboard.Numeric;
            btnContinueSignup.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.buttonContinue");
            labelInfo1.Text = ViewModel.Current.Localization.GetLocalizedString("signup.botDetection.emailVerification.title");
            labelInfo2.Text = ViewModel.Current.Localization.GetLocalizedString("signup.botDetection.emailVerification.text1");
            // The email is read once, at construction, so a later SetUserMail call does not update
            // this label.
            labelInfo3.Text = userMail;
            labelInfo4.Text = ViewModel.Current.Localization.GetLocalizedString("signup.botDetection.emailVerification.text2");
            lblResendEmailText.Text = ViewModel.Current.Localization.GetLocalizedString("signup.botDetection.resendValidationCode.text");
            lblResendEmailAction.Text = ViewModel.Current.Localization.GetLocalizedString("signup.botDetection.resendValidationCode.linkText");
            errorValidationCode.Text = string.Empty;
            // The handler is attached once, here, so each tap runs exactly one submission.
            btnContinueSignup.Clicked += async (s, e) => await OnButtonClicked();
            var resendValidationCodeTapGesture = new TapGestureRecognizer();
            resendValidationCodeTapGesture.Tapped += (s, e) => OnLabelResendEmailTapped(s, e);
            lblResendEmailAction.GestureRecognizers.Add(resendValidationCodeTapGesture);
        }

        public static void SetSocialAuth(string socialToken, SocialSSoProviderType provider, string userMailAlias, string firstName, string lastName)
        {
            BotValidationSignupPage.socialToken = socialToken;
            BotValidationSignupPage.provider = provider;
            // The alias is kept only if IsValidEmail accepts it. Otherwise it is stored as null,
            // so the next page never receives a malformed alias.
            BotValidationSignupPage.userMailAlias = userMailAlias.IsValidEmail() ? userMailAlias : null;
            BotValidationSignupPage.firstName = firstName;
            BotValidationSignupPage.lastName = lastName;
        }

        public static void SetUserMail(string email)
        {
            userMail = email;
        }

        /// <summary>
        /// The button is disabled while the code is checked. The lookup result is stored on
        /// OneClickSignupPage1 and logged, and then the page branches on that stored result.
        /// </summary>
        async Task OnButtonClicked()
        {
            var loading = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("signup.progress.step1"));
            try
            {
                btnContinueSignup.IsEnabled = false;
                var info = await ViewModel.Current.TryGetOneClickSignUpInformation(userMail, ValidationCode.Text);
                // The checks below read OneClickSignupPage1.oneClicklInfo, not the local info
                // variable.
                OneClickSignupPage1.SetOnclickInfo(info);
                // The analytics payload marks the signup as social when socialToken is non-null.
                // The provider name is sent only in that case, and the string "Null" is sent
                // otherwise.
                ViewModel.Current.Device.AppCenterTrackEvent("OneClickSignupPage1.TryOneClick",
                        new System.Collections.Generic.Dictionary<string, string>
                        {
                             { "Email", userMail },
                             { "ResultCode", OneClickSignupPage1.oneClicklInfo?.ResultCode.ToString() },
                             { "Country", OneClickSignupPage1.oneClicklInfo?.Country },
                             { "Currency", OneClickSignupPage1.oneClicklInfo?.Currency },
                             { "Language", OneClickSignupPage1.oneClicklInfo?.Language },
                             { "UserMessage", OneClickSignupPage1.oneClicklInfo?.UserMessage },
                             { "isSocialAuth",(socialToken != null).ToString() },
                             { "socialAuthprovider", socialToken != null ? provider.ToString():"Null" }
                        });
            }
            finally
            {
                // The finally block closes the loading dialog even when the lookup throws.
                loading?.Dispose();
            }
            // There are three outcomes: a success moves on to the next step, an invalid code for a
            // potential bot shows an inline error under the field, and any other result shows the
            // server's message in an alert.
            if (OneClickSignupPage1.oneClicklInfo.IsSuccess)
            {
                errorValidationCode.IsVisible = false;
                // The code, email and social-auth values are copied to the next page before
                // navigating, so that page has them when it opens.
                OneClickSignupPage2.SetValidationCode(ValidationCode.Text);
                OneClickSignupPage2.SetUserMail(userMail);
                OneClickSignupPage2.SetSocialAuth(socialToken, provider, userMailAlias, firstName, lastName);
                NavigateToNextStep();
            }
            else if (OneClickSignupPage1.oneClicklInfo.IsInvalidCodeForPotentialBot)
            {
                errorValidationCode.IsVisible = true;
                errorValidationCode.Text = OneClickSignupPage1.oneClicklInfo.UserMessage;
            }
            else
            {
                UserDialogs.Instance.Alert(OneClickSignupPage1.oneClicklInfo.UserMessage);
            }
            // The button is re-enabled after each branch, including after navigation has been
            // requested.
            btnContinueSignup.IsEnabled = true;
        }

        async void OnLabelResendEmailTapped(object sender, EventArgs args)
        {
            // The server's UserMessage is shown whether or not the resend succeeded.
            ResendValidationMailResponse result = await ViewModel.Current.TryReSendValidationCodeRequest(userMail);
            UserDialogs.Instance.Alert(result.UserMessage);
        }

        void NavigateToNextStep()
        {
            // The next page is reached through the navigation service's route key, not by
            // constructing it directly.
            ViewModel.NavigationService.NavigateTo("FormOneClickSignup2");
        }
    }
}
