/*
 * Drives the login screen: it fills the email and password entries with localized text and any
 * values saved when the page last disappeared, and it wires focus, completion and button events to
 * the sign-in paths. Three paths can end a login. A token from a deep link can refresh the session
 * on the main thread at startup. An external (SSO) login can be attempted whenever the email entry
 * loses focus or the password entry gains it. A password login runs when the button is pressed or
 * the password is completed, and only if the external attempt gives no result or returns false.
 * All three paths end in ProcessLoginResult, which navigates, shows an alert, and re-enables the
 * login button.
 */
using Acr.UserDialogs;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.SocialSSO;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.Utils;
using XamlForms.Utils.CustomComponents;
using XamlForms.Utils.Helpers;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage, IThemableView
    {
        #region Attributes

        private readonly Func<string, SSOSettings, string, Task> goToExternalLogin;
        private readonly string userTokenFromDeeplink;

        /// <summary>
        /// Kept as a field, not only as a using variable, so OnDisappearing can dismiss a loading
        /// dialog that is still showing if the page leaves mid-login.
        /// </summary>
        private IProgressDialog loginLoadingDialog;
        /// <summary>
        /// Replaced on each external login attempt that gets the semaphore; OnLoginClicked cancels
        /// the current one before starting its own attempt.
        /// </summary>
        private CancellationTokenSource ssoCancellationTokenSource;

        #endregion

        #region Constructors

        public LoginPage(Func<string, SSOSettings, string, Task> goToExternalLogin, string userTokenFromDeeplink = null, bool isSocialAuthError = false, string userMessage = null,object activity = null,bool cannotUseApp = false)
        {
            // The deep-link token and the two social-auth flags are handled further down: the
            // token by TryNavigateOnDeepLink and the error flag by an immediate alert.
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(LoginPage));
            this.goToExternalLogin = goToExternalLogin;
            this.userTokenFromDeeplink = userTokenFromDeeplink;

            InitializeComponent();
            ViewModel.Current.CompanyThemeHandler.ObserveThemeChanges(this);

            if (isSocialAuthError)
            {
                // Falls back to the localized "email already used" text when the caller passes no
                // message, or only whitespace.
                UserDialogs.Instance.Alert(message: string.IsNullOrWhiteSpace(userMessage) ? ViewModel.Current.Localization.GetLocalizedString("signup.emailAlreadyUsed") : userMessage);
            }

            UserLogin.Placeholder = ViewModel.Current.Localization.GetLocalizedString("login.form.mail");
            UserLogin.Keyboard = Keyboard.Email;
            UserPassword.Placeholder = ViewModel.Current.Localization.GetLocalizedString("login.form.password");
            UserLogin.TextChanged += (s, e) => UpdatePasswordFieldBasedOnEmailValidity();

            // Restores the values OnDisappearing stored, so text typed before leaving the page
            // reappears; empty values leave the placeholders visible.
            if (!login.IsNullOrEmpty())
            {
                UserLogin.Text = login;
            }
            if (!password.IsNullOrEmpty())
            {
                UserPassword.Text = password;
            }

            // Called once after the restore because setting Text above may precede this call, and
            // the password entry must start enabled only if the restored email is valid.
            UpdatePasswordFieldBasedOnEmailValidity();

            btnLogin.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.buttonConnect");
            lblSignup.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.createAccountCTA");
            lblSignupAction.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.createAccount");
            lblOr.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.alternative");
            lblOr.TextColor = Color.Gray;
            lblSocialSSO.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.signinwith");
            lblForgetPassword.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.lostPassword");
            lblForgetPasswordAction.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.forgetPasswordAction");


            var tapGestureRecognizerLoginRegister = new TapGestureRecognizer();
            tapGestureRecognizerLoginRegister.Tapped += (s, e) => OnLabelRegisterClicked(s, e);
            lblSignupAction.GestureRecognizers.Add(tapGestureRecognizerLoginRegister);

            UserPassword.Completed += async (s, e) => await OnLoginClicked();

            btnLogin.Clicked += async (s, e) => await OnLoginClicked();

            // Each social button is told its provider through a bindable property rather than by
            // subclass, so the same control type serves all three.
            btnLoginGoogle.SetValue(SocialSsoButton.ProviderProperty, SocialSSoProviderType.Google);
            btnLoginApple.SetValue(SocialSsoButton.ProviderProperty, SocialSSoProviderType.Apple);
            btnLoginLinkedIn.SetValue(SocialSsoButton.ProviderProperty, SocialSSoProviderType.LinkedIn);

            // Placeholders are cleared on focus and restored on unfocus, so the hint is not shown
            // while the user types.
            UserLogin.Focused += (s, e) => UserLogin.Placeholder = string.Empty;
            UserPassword.Focused += async (s, e) =>
            {
                UserPassword.Placeholder = string.Empty;
                await TryTiggerExternalLogin();
            };

            // A custom Android-only unfocus hook also triggers the external login check, alongside
            // the standard Unfocused handler below.
            UserLogin.AndroidUnFocused += async () => await TryTiggerExternalLogin();

            UserLogin.Unfocused += async (s, e) =>
            {
                UserLogin.Placeholder = ViewModel.Current.Localization.GetLocalizedString("login.form.mail");
                await TryTiggerExternalLogin();
            };
            UserPassword.Unfocused += (s, e) => UserPassword.Placeholder = ViewModel.Current.Localization.GetLocalizedString("login.form.password");

            UserLogin.Completed += async (s, e) =>
            {
                bool? void_method = await TryTiggerExternalLogin();
                // On Android focus always moves to the password; elsewhere it moves only when the
                // external check definitely returned false, so a null (busy) or true result leaves
                // focus where it is.
                if (Device.RuntimePlatform == Device.Android || (void_method.HasValue && !void_method.Value))
                {
                    UserPassword.Focus();
                }
            };

            // try connect to app if we were deeplinked with a valid user token
            Device.InvokeOnMainThreadAsync(TryNavigateOnDeepLink);

            var tapGestureRecognizerLabelForgetPassword = new TapGestureRecognizer();

            tapGestureRecognizerLabelForgetPassword.Tapped += (s, e) => OnLabelForgetPasswordClicked(s, e);

            lblForgetPasswordAction.GestureRecognizers.Add(tapGestureRecognizerLabelForgetPassword);

            passwordVisibiltyToggleImage.Source = "ic_show_password.png";
            // Both device checks receive the optional activity object passed to the constructor,
            // and the update check also receives the cannotUseApp flag.
            ViewModel.Current.Device.CheckJailbrokenOrRootedDevice(true,activity);
            ViewModel.Current.Device.UpdateToNewAppIfNecessary(activity, cannotUseApp);
        }

        /// <summary>
        /// Runs on every keystroke in the email entry, so the password entry stays disabled until
        /// the text passes IsValidEmail.
        /// </summary>
        private void UpdatePasswordFieldBasedOnEmailValidity() => UserPassword.IsEnabled = UserLogin.Text.IsValidEmail();

        /// <summary>
        /// Chooses one outcome in order: navigate to ResetPassword with parameters, navigate to any
        /// other non-empty page, or show an alert when there is a message. In every case it ends by
        /// re-enabling the login button that OnLoginClicked disabled.
        /// </summary>
        private void ProcessLoginResult(string destinationPage, string loginResultMsg, bool isPasswordExpiredContext = false, string loginResultErrorTitle = null, TryLoginResult loginResult = null)
        {
            if (destinationPage != string.Empty && "ResetPassword".Equals(destinationPage))
            {
                var updateUserPasswordInput = new UpdateUserPasswordInput(ViewModel.Current.User.Mail, string.Empty, ViewModel.Current.User.FirstName, ViewModel.Current.User.LastName, ViewModel.Current.User.Language);

                // When the user has no expiration date, the current time in ticks is sent instead,
                // so the reset page always receives a tick string.
                var expirationDateInTicksStr = ViewModel.Current.User.ExpirationDate.HasValue ? ViewModel.Current.User.ExpirationDate.Value.Ticks.ToString() : DateTime.Now.Ticks.ToString();

                var parameters = new Dictionary<string, string>
                {
                    { "updateInputStr", updateUserPasswordInput.ToSerializedString(SerializationType.Json, false)},
                    { "expirationDateInTicksStr",  expirationDateInTicksStr},
                    { "validationCode", ViewModel.Current.User.UserToken},
                    { "isPasswordExpiredContext", isPasswordExpiredContext.ToString() },
                    { "isTemporaryLoginContext", (isPasswordExpiredContext) ? bool.FalseString : bool.TrueString },
                    { "setLightSession", bool.TrueString}
                };

                ViewModel.NavigationService.NavigateTo(destinationPage, parameters);
            }
            else if (destinationPage != string.Empty)
            {
                ViewModel.NavigationService.NavigateTo(destinationPage);
            }
            else if (!loginResultMsg.IsNullOrEmpty())
            {
                // The title key falls back to "splash.login.errorTitle" when the result has no
                // title; an empty message skips the alert entirely.
                UserDialogs.Instance.Alert(new AlertConfig
                {
                    Message = loginResultMsg,
                    Title = ViewModel.Current.Localization.GetLocalizedString(loginResultErrorTitle.IsNullOrEmpty() ? "splash.login.errorTitle" : loginResultErrorTitle),
                    OkText = ViewModel.Current.Localization.GetLocalizedString("splash.login.errorOk"),
                    OnAction = OnLoginResultAction(loginResult)
                });
            }

            btnLogin.IsEnabled = true;
        }

        /// <summary>
        /// Only an AppRequired result gets an OK action, which opens the platform's app store page
        /// (App Store on iOS, Play Store otherwise); any other result closes the alert with no
        /// action.
        /// </summary>
        private Action OnLoginResultAction(TryLoginResult loginResult)
            => (loginResult is not null && loginResult.State == TryLoginResultState.AppRequired)
                ? () =>
                {
                    var appUrl = Device.RuntimePlatform == Device.iOS
                        ? new Uri("itms-apps://itunes.apple.com/app/idAPP_STORE_ID")
                        : new Uri("https://play.google.com/store/apps/details?id=PLAY_STORE_APP_ID");
                    ViewModel.NavigationService.NavigateToBrowser(appUrl);
                }
                : null;

        /// <summary>
        /// Does nothing unless the page was opened with a non-whitespace token. The loading dialog
        /// is disposed before ProcessLoginResult runs, so any alert or navigation comes after the
        /// spinner is gone.
        /// </summary>
        private async Task TryNavigateOnDeepLink()
        {
            if (!string.IsNullOrWhiteSpace(userTokenFromDeeplink))
            {
                string destinationPage = string.Empty;
                string loginResultMsg = string.Empty;

                using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.login")))
                {
                    var loginResult = await ViewModel.Current.TryLoginWithRefreshingUserToken(userTokenFromDeeplink);
                    destinationPage = await ValidateLoginResultOnLogin(loginResult);
                    loginResultMsg = loginResult is not null ? loginResult.Message : string.Empty;
                }

                ProcessLoginResult(destinationPage, loginResultMsg);
            }
        }

        /// <summary>
        /// The icon is chosen from the state before the toggle: while the text is hidden, pressing
        /// the eye shows the text and switches the icon to the hide image, and the reverse on the
        /// next press.
        /// </summary>
        public void ShowHidePassword(object sender, EventArgs args)
        {
            passwordVisibiltyToggleImage.Source = UserPassword.IsPassword ? "ic_hide_password.png" : "ic_show_password.png";
            UserPassword.IsPassword = !UserPassword.IsPassword;
            //This workaround fixes the issue that does not reapply input mask from the Entry's editor
            //unless there's a change in the Text value.
            if (Device.RuntimePlatform == Device.Android)
            {
                var value = UserPassword.Text;
                UserPassword.Text = string.Empty;
                UserPassword.Text = value;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Waits at most 250 ms for the semaphore. If it cannot get it, it only logs and returns
        /// null, which callers treat as "no external result" and not as success.
        /// </summary>
        private async Task<bool?> TryTiggerExternalLogin()
        {
            if (await externalLoginSemaphoreSlim.WaitAsync(250))
            {
                // A fresh token source is created for each attempt, so a cancel in OnLoginClicked
                // reaches the attempt that is running.
                ssoCancellationTokenSource = new CancellationTokenSource();
                return await TryGoToExternalLogin(ssoCancellationTokenSource.Token);
            }
            else
            {
                Logger.Trace("Try to navigate to external login when already another external login is in progress.", memberName: nameof(TryTiggerExternalLogin));
            }

            return null;
        }

        private async Task OnLoginClicked()
        {
            // success stays null or false unless the external path succeeds; in that case
            // destinationPage and the message stay empty, and ProcessLoginResult only re-enables
            // the button.
            bool? success = null;
            var destinationPage = string.Empty;
            var loginResultMsg = string.Empty;
            string loginResultErrorTitle = string.Empty;
            bool isPasswordExpiredContext = false;
            TryLoginResult loginResult = null;
            using (loginLoadingDialog = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.login")))
            {
                // Cancels any external attempt started by focus changes before starting this one,
                // so two attempts do not compete.
                ssoCancellationTokenSource?.Cancel();
                success = await TryTiggerExternalLogin();
                // Falls back to password login when the external check is busy (null) or returned
                // false.
                if (!success.HasValue || (success.HasValue && !success.Value))
                {
                    // Disabled here to block repeat presses during the request; ProcessLoginResult
                    // is the only place that turns it back on.
                    btnLogin.IsEnabled = false;
                    loginResult = await ViewModel.Current.TryLogin(UserLogin.Text, UserPassword.Text);
                    destinationPage = await ValidateLoginResultOnLogin(loginResult);
                    loginResultMsg = loginResult is not null ? loginResult.Message : string.Empty;
                    loginResultErrorTitle = loginResult is not null ? loginResult.Title : string.Empty;
                    // Missing results count as not expired, so the reset parameters then mark a
                    // temporary-login context.
                    isPasswordExpiredContext = loginResult is not null && loginResult.State == TryLoginResultState.PasswordExpired;
                }
            }

            ProcessLoginResult(destinationPage, loginResultMsg, isPasswordExpiredContext, loginResultErrorTitle, loginResult);
        }

        #endregion

        #region Events

        private void OnLabelRegisterClicked(object sender, EventArgs args) => ViewModel.NavigationService.NavigateTo("FormOneClickSignup1");

        /// <summary>
        /// Both supported platforms open the same ForgetPassword page; on any other platform the
        /// tap does nothing.
        /// </summary>
        private void OnLabelForgetPasswordClicked(object sender, EventArgs args)
        {
            if (Device.RuntimePlatform == Device.Android)
                ViewModel.NavigationService.NavigateTo("ForgetPassword");
            else if (Device.RuntimePlatform == Device.iOS)
                ViewModel.NavigationService.NavigateTo("ForgetPassword");
        }

        protected override void OnDisappearing()
        {
            // Saves the typed credentials so the constructor can put them back into the entries
            // the next time this page is built.
            login = UserLogin.Text;
            password = UserPassword.Text;

            // Disposes the loading dialog only if it is still on screen, then clears the reference
            // so a later disappearance does not touch it again.
            if (loginLoadingDialog is not null && loginLoadingDialog.IsShowing)
            {
                loginLoadingDialog.Dispose();
            }
            loginLoadingDialog = null;
            base.OnDisappearing();
        }

        /// <summary>
        /// Called by the theme handler registered in the constructor. The signup and social-login
        /// section is hidden in a grey-label context and shown otherwise.
        /// </summary>
        public async void ApplyTheme(CompanyTheme companyTheme)
        {
            await CompanyThemeHelpers.SetLogoFromThemeOrPartner(logoImg, "ic_logo_login.png");
            signupAndSocialLoginSection.IsVisible = !ViewModel.Current.CompanyThemeHandler.IsGreyLabelContext;
        }

        #endregion
    }
}
