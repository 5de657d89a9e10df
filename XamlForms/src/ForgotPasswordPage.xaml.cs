/*
 * Runs the forgot-password screen: it localizes its texts, takes an email address and sends a
 * recovery request through the shared view model. The constructor wires the entry's focus handlers
 * and the button's click handler. The click handler validates the address, keeps a loading dialog
 * in a field while the request is awaited, and then alerts or navigates based on the result.
 * OnDisappearing uses that same field to close a dialog that is still showing.
 */
using System;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        /// <summary>
        /// Set by OnButtonClicked when a request starts and reset to null by OnDisappearing, which
        /// disposes it if it is still showing.
        /// </summary>
        private IProgressDialog forgetPasswordLoadingDialog;

        public ForgotPasswordPage()
        {
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(ForgotPasswordPage), null);

            InitializeComponent();

            // All visible texts are looked up by localization key, so they follow the localization
            // service's language.
            UserMailToSend.Placeholder = ViewModel.Current.Localization.GetLocalizedString("login.form.forgetPasswordLabelText");
            labelInfo.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.forgetPasswordText");
            btnRecoverPassword.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.buttonForgetPassword");

            UserMailToSend.Keyboard = Keyboard.Email;
            // The placeholder is blanked while the entry has focus, and the unfocused handler
            // restores the same localized text.
            UserMailToSend.Focused += (s, e) => OnFocused(s, e);
            UserMailToSend.Unfocused += (s, e) =>
            UserMailToSend.Placeholder = ViewModel.Current.Localization.GetLocalizedString("login.form.forgetPasswordLabelText");

            btnRecoverPassword.Clicked += async (s, e) => await OnButtonClicked();
        }

        private void OnFocused(object s, FocusEventArgs e)
        {
            UserMailToSend.Placeholder = "";
        }

        private async Task OnButtonClicked()
        {
            // Null text gets the same correction message as an invalid address, but only this path
            // awaits the alert.
            if (UserMailToSend.Text != null)
            {
                if (UserMailToSend.Text.IsValidEmail())
                {
                    ValidationResult forgetPasswordResult;
                    // The using block closes the dialog as soon as the request returns, before any
                    // result alert appears.
                    using (forgetPasswordLoadingDialog = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
                    {
                        string mail = UserMailToSend.Text;
                        forgetPasswordResult = await ViewModel.Current.TrySendForgotPasswordRequest(mail);
                    }

                    // A successful request shows an alert and goes to Login only when that alert
                    // is dismissed. A temporary login goes to ResetPasswordNotAllowed with "True".
                    // Any other result shows its Message, which is used as a localization key.
                    if (forgetPasswordResult.IsSuccess)
                    {
                        UserDialogs.Instance.Alert(new AlertConfig
                        {
                            Message = ViewModel.Current.Localization.GetLocalizedString("login.form.passwordSent"),
                            OnAction = () => ViewModel.NavigationService.NavigateTo("Login", null)
                        });
                    }
                    else if (forgetPasswordResult.IsTemporaryLogin)
                    {
                        ViewModel.NavigationService.NavigateTo("ResetPasswordNotAllowed", bool.TrueString);
                    }
                    else
                    {
                        UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString(forgetPasswordResult.Message));
                    }
                }
                else
                {
                    UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("login.form.pleaseCorrectMail"));
                }
            }
            else
            {
                await UserDialogs.Instance.AlertAsync(ViewModel.Current.Localization.GetLocalizedString("login.form.pleaseCorrectMail"));
            }
        }

        protected override void OnDisappearing()
        {
            // Covers the page leaving while a request is still running.
            if (forgetPasswordLoadingDialog != null && forgetPasswordLoadingDialog.IsShowing)
            {
                forgetPasswordLoadingDialog.Dispose();
            }

            forgetPasswordLoadingDialog = null;
            base.OnDisappearing();
        }
    }
}
