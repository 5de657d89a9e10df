/*
 * Lets the user pick a new password and confirm it, then sends it through
 * ViewModel.Current.TryResetPassword and navigates according to the result. The constructor stores
 * the reset context it is given, and the submit handler passes it on unchanged; only the Password
 * property of updateInput is written. Text-change handlers re-run the validator behaviors declared
 * in XAML, update the error labels and recompute whether the submit button is enabled. Pressing
 * the button or completing the confirmation field both run the same submit routine.
 */
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using NoteDeFraisPortable.Mobile.Utils.Device;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPage : ContentPage
    {
        /// <summary>
        /// Reset context from the caller: none of these fields is read here except updateInput and
        /// isPasswordExpiredContext; the rest are only forwarded to TryResetPassword.
        /// </summary>
        private string expirationDateInTicksStr;
        private string validationCode;
        private bool isTemporaryLoginContext;
        private bool setLightSession;
        private UpdateUserPasswordInput updateInput;
        private bool isPasswordExpiredContext;
        /// <summary>
        /// Opaque platform object, passed to TryResetPassword and to the toast call without being
        /// inspected.
        /// </summary>
        private readonly object parentActivity;
        public ResetPasswordPage(string expirationDateInTicksStrParam, string validationCodeParam, bool isTemporaryLoginContextParam, bool setLightSessionParam, UpdateUserPasswordInput updateInputParam, bool isPasswordExpiredContext = false, object parentActivity = null)
        {
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(ResetPasswordPage));
            // Missing input starts navigation to Login, but the constructor does not return, so
            // the page is still built; updateInput may be null here, and OnResetPasswordClicked
            // then goes back to Login instead of writing to it.
            if (updateInputParam == null || string.IsNullOrEmpty(validationCodeParam) || string.IsNullOrEmpty(expirationDateInTicksStrParam))
            {
                ViewModel.NavigationService.NavigateTo("Login");
            }
            InitializeComponent();
            btnResetPassword.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.forgetPasswordTitle");
            userResetPassword.Placeholder = ViewModel.Current.Localization.GetLocalizedString("resetPassword.form.password");
            confirmResetPassword.Placeholder = ViewModel.Current.Localization.GetLocalizedString("resetPassword.form.confirmPassword");
            this.parentActivity = parentActivity;
            expirationDateInTicksStr = expirationDateInTicksStrParam;
            validationCode = validationCodeParam;
            isTemporaryLoginContext = isTemporaryLoginContextParam;
            setLightSession = setLightSessionParam;
            updateInput = updateInputParam;
            this.isPasswordExpiredContext = isPasswordExpiredContext;
            PasswordExpiredTxt0.Text = ViewModel.Current.Localization.GetLocalizedString("resetPassword.ExpiredPassword.Key0");
            PasswordExpiredTxt1.Text = ViewModel.Current.Localization.GetLocalizedString("resetPassword.ExpiredPassword.Key1");
            PasswordExpiredTxt2.Text = ViewModel.Current.Localization.GetLocalizedString("resetPassword.ExpiredPassword.Key2");

            // The three expiry explanation texts are localized in every case but shown only when
            // the page is opened for an expired password.
            PasswordExpiredTxt0.IsVisible = this.isPasswordExpiredContext;
            PasswordExpiredTxt1.IsVisible = this.isPasswordExpiredContext;
            PasswordExpiredTxt2.IsVisible = this.isPasswordExpiredContext;


            confirmResetPassword.Completed += async (s, e) => await OnResetPasswordClicked();
            btnResetPassword.Clicked += async (s, e) => await OnResetPasswordClicked();

            // Clearing the placeholder on focus and restoring it on unfocus keeps hint text out of
            // a field being edited; both unfocus events set the same string, so it does no harm if
            // both fire.
            userResetPassword.Focused += (s, e) => userResetPassword.Placeholder = string.Empty;
            confirmResetPassword.Focused += (s, e) => confirmResetPassword.Placeholder = string.Empty;

            userResetPassword.AndroidUnFocused += () => userResetPassword.Placeholder = ViewModel.Current.Localization.GetLocalizedString("resetPassword.form.password");
            confirmResetPassword.AndroidUnFocused += () => confirmResetPassword.Placeholder = ViewModel.Current.Localization.GetLocalizedString("resetPassword.form.confirmPassword");

            userResetPassword.Unfocused += (s, e) => userResetPassword.Placeholder = ViewModel.Current.Localization.GetLocalizedString("resetPassword.form.password");
            confirmResetPassword.Unfocused += (s, e) => confirmResetPassword.Placeholder = ViewModel.Current.Localization.GetLocalizedString("resetPassword.form.confirmPassword");

            userResetPassword.Completed += (s, e) =>
            {
                // Only on Android does finishing the first field move focus to the confirmation
                // field; elsewhere focus does not change.
                if(Device.RuntimePlatform == "Android")
                confirmResetPassword.Focus();
            };

            userResetPassword.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                lblPasswordValidity.Text = ViewModel.Current.Localization.GetLocalizedString("resetPassword.error.passwordStrength");
                lblPasswordMatch.Text = ViewModel.Current.Localization.GetLocalizedString("resetPassword.error.confirmPassword");
                // Label visibility is read from the behaviors before ResfreshConfirmedPasswords
                // runs, so it uses whatever IsValid they hold at that moment; the button state set
                // after the refresh uses the refreshed values.
                lblPasswordValidity.IsVisible = !userResetPasswordValidator.IsValid;
                lblPasswordMatch.IsVisible = !confirmPasswordBehaviorForUser.IsValid;
                ResfreshConfirmedPasswords();
                btnResetPassword.IsEnabled = IsResetPasswordButtonEnabled();
            };
            confirmResetPassword.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                lblPasswordMatch.Text = ViewModel.Current.Localization.GetLocalizedString("resetPassword.error.confirmPassword");
                // Only the match label is updated here; the strength label depends solely on the
                // first field and is left as it was.
                lblPasswordMatch.IsVisible = !confirmPasswordBehavior.IsValid;
                ResfreshConfirmedPasswords();
                btnResetPassword.IsEnabled = IsResetPasswordButtonEnabled();
            };
        }

        /// <summary>
        /// All three validators must pass and both fields must be non-empty; for example "abc"
        /// typed twice still leaves the button disabled if the strength validator rejects it.
        /// </summary>
        private bool IsResetPasswordButtonEnabled()
        {
            return confirmPasswordBehavior.IsValid && userResetPasswordValidator.IsValid && confirmPasswordBehaviorForUser.IsValid
                && !string.IsNullOrEmpty(userResetPassword.Text) && !string.IsNullOrEmpty(confirmResetPassword.Text);
        }

        /// <summary>
        /// Each match validator is given the other field's current text, so editing either field
        /// updates both cross-checks.
        /// </summary>
        private void ResfreshConfirmedPasswords()
        {
            confirmPasswordBehavior.IsValidPassword(userResetPassword.Text);
            confirmPasswordBehaviorForUser.IsValidPassword(confirmResetPassword.Text);
        }

        private async Task OnResetPasswordClicked()
        {
            var pwd = userResetPassword.Text;
            var confirmPwd = confirmResetPassword.Text;
            // string.Equals is ordinal and case-sensitive, so "Abc" and "abc" count as different;
            // on a mismatch or a null first field the method returns silently, with no message and
            // no navigation.
            if (pwd != null && pwd.Equals(confirmPwd))
            {
                if (!string.IsNullOrWhiteSpace(pwd))
                {
                    // A page built without input (see the constructor) cannot submit and sends the
                    // user back to Login instead.
                    if (updateInput == null)
                    {
                        ViewModel.NavigationService.NavigateTo("Login");
                        return;
                    }
                    UpdateUserPasswordResponse<Bratera.Service.Common.LoginResult> updateUserPasswordResult = null;
                    // The password is written into the caller's input object before the call, so
                    // that object keeps the new password afterwards.
                    updateInput.Password = pwd;
                    // Disposing the Loading handle closes the progress dialog when the using block
                    // ends, which happens before any navigation below and also if TryResetPassword
                    // throws.
                    using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
                    {
                        // The button is not re-enabled here; it comes back only when a later text
                        // change recomputes IsResetPasswordButtonEnabled.
                        btnResetPassword.IsEnabled = false;
                        updateUserPasswordResult = await ViewModel.Current.TryResetPassword(expirationDateInTicksStr, validationCode, isPasswordExpiredContext, isTemporaryLoginContext, setLightSession, updateInput, parentActivity);
                    }

                    // A null result is treated like a failure and returns to Login.
                    if(updateUserPasswordResult == null)
                    {
                        ViewModel.NavigationService.NavigateTo("Login");
                    }
                    else
                    {
                        if (updateUserPasswordResult.IsSuccess)
                        {
                            // After a successful expired-password change, the user goes to TosPage
                            // when CanDisplayTosPage allows it for the current user, otherwise to
                            // Main; a successful reset outside that context goes to
                            // ResetPasswordNotAllowed with the string "False".
                            if (isPasswordExpiredContext)
                            {
                                if (ViewModel.Current.CanDisplayTosPage(ViewModel.Current.User))
                                {
                                    ViewModel.NavigationService.NavigateTo("TosPage");
                                }
                                else
                                {
                                    ViewModel.NavigationService.NavigateTo("Main");
                                }
                            }
                            else
                            {
                                ViewModel.NavigationService.NavigateTo("ResetPasswordNotAllowed", bool.FalseString);
                            }
                        }
                        else
                        {
                            // A BadCaptcha failure leaves the user on this page; any other failure
                            // returns to Login.
                            if (updateUserPasswordResult.ResultCode != Bratera.Service.ResultCodeEnum.BadCaptcha)
                            {
                                ViewModel.NavigationService.NavigateTo("Login");
                            }
                        }
                    }
                }
                else
                {
                    // A whitespace-only password that matched its confirmation shows an error
                    // toast and then returns to Login.
                    ToastMessage toast;
                    string content = ViewModel.Current.Localization.GetLocalizedString("resetPassword.error.notValidPassword");
                    toast = new ToastMessage(string.Empty, content, ToastState.ErrorConnection);
                    ViewModel.Current.Device.ShowToast(toast, parentActivity, false, false, ToastType.Error);
                    ViewModel.NavigationService.NavigateTo("Login");
                }
            }
        }
    }
}
