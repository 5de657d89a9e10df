/*
 * Handles the continue-signup action on the first one-click signup page. It trims the typed email
 * and alias and rejects either one that exceeds the length limit. It then validates the email and
 * asks the view model for one-click signup information, which it stores in the static
 * oneClicklInfo field. That result picks the next step: success or a potential bot hands the email
 * and social-auth data to the next page through static setters, and any other outcome shows the
 * returned user message. Each lookup and each invalid email is sent as an App Center event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Acr.UserDialogs;

using Debug = System.Diagnostics.Debug;

using Plugin.Clipboard;


using XamlForms.Utils.CustomComponents;


using NoteDeFraisPortable.Model;

using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Model;
using Bratera.Helpers;


namespace XamlForms
{
    public partial class OneClickSignupPage1 : ContentPage
    {
        /// <summary>
        /// Method executed when the user click on button to continue the signup process from email address
        /// </summary>
        async Task OnContinueSignupClicked()
        {
            // A null Text gives a null string here, which the IsNullOrEmpty checks below treat
            // like an empty field.
            String userMail = UserMail.Text?.Trim();
            String mailAlias = UserMailAlias.Text?.Trim();

            //limite email emailAlias
            if (!String.IsNullOrEmpty(userMail)
            && !userMail.IsEmailNotExceedingLimit())
            {
                // The email is checked before the alias, so when both are too long only this alert
                // shows; an empty email skips the check.
                UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("exception.login.mailLimit", 100), null, null);
            }
            else if (!String.IsNullOrEmpty(mailAlias)
            && !mailAlias.IsEmailNotExceedingLimit())
            {
                // The alias is optional: an empty alias skips the limit check and goes straight to
                // email validation.
                UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("exception.login.mailLimit", 100), null, null);
            }
            else
            {
                // An empty email or one failing IsValidEmail goes to the else branch, which tracks
                // ResultCode EmailNotValid and alerts the user.
                if (!String.IsNullOrEmpty(userMail)
                    && userMail.IsValidEmail())
                {
                    // Show UserDialog
                    IProgressDialog progress = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("signup.progress.step1"), null, null, true, null);

                    try
                    {
                        // The button stays disabled while the lookup is awaited, so repeated taps
                        // do not start parallel requests.
                        this.btnContinueSignup.IsEnabled = false;

                        // The null argument is passed in the second parameter position; the result
                        // is kept in a static field.
                        OneClickSignupPage1.oneClicklInfo = await ViewModel.Current.TryGetOneClickSignUpInformation(userMail, null);

                        // App Center events on signup start
                        ViewModel.Current.Device.AppCenterTrackEvent("OneClickSignupPage1.TryOneClick",
                             new Dictionary<string, string> {
                                { "Email", userMail },
                                { "ResultCode", OneClickSignupPage1.oneClicklInfo?.ResultCode.ToString() },
                                { "Country", OneClickSignupPage1.oneClicklInfo?.Country },
                                { "Currency", OneClickSignupPage1.oneClicklInfo?.Currency },
                                { "Language", OneClickSignupPage1.oneClicklInfo?.Language },
                                { "UserMessage", OneClickSignupPage1.oneClicklInfo?.UserMessage },
                                { "isSocialAuth", (this.socialToken != null).ToString()},
                                { "socialAuthprovider", this.socialToken != null ? this.provider.ToString() : "Null"}
                             });
                    }
                    finally
                    {
                        // The finally block closes the loading dialog whether the lookup returns
                        // or throws.
                        if (progress != null)
                        {
                            progress.Dispose();
                        }
                    }
                    progress = null;

                    // IsSuccess is tested before IsPotentialBot, so a result with both flags set
                    // goes to the normal next step.
                    if (OneClickSignupPage1.oneClicklInfo.IsSuccess)
                    {
                        // The next page gets its data through static members, so they must be set
                        // before navigating.
                        OneClickSignupPage2.userMail = userMail;
                        OneClickSignupPage2.SetSocialAuth(
                            this.socialToken, 
                            this.provider, 
                            mailAlias, 
                            this.firstName, 
                            this.lastName);
                        NavigateToNextStep();
                    }
                    else if (OneClickSignupPage1.oneClicklInfo.IsPotentialBot)
                    {
                        // Same hand-off pattern as the success branch, aimed at the bot-validation
                        // page before it is shown.
                        BotValidationSignupPage.SetUserMail(userMail);
                        BotValidationSignupPage.SetSocialAuth(
                            this.socialToken,
                            this.provider,
                            mailAlias,
                            this.firstName,
                            this.lastName);
                        NavigateToBotValidationStep();
                    }
                    else
                    {
                        // Any other result shows the UserMessage returned with the signup
                        // information.
                        UserDialogs.Instance.Alert(OneClickSignupPage1.oneClicklInfo.UserMessage, null, null);
                    }

                    // The button is enabled again after navigating or alerting, so the user can
                    // retry from this page.
                    this.btnContinueSignup.IsEnabled = true;
                }
                else
                {
                    // App Center events on signup error
                    ViewModel.Current.Device.AppCenterTrackEvent("OneClickSignupPage1.Error",
                                                            new Dictionary<string, string> {
                                    { "Email", userMail },
                                    { "ResultCode", "EmailNotValid" }
                                                            });

                    // Send error message to user. This method will continue
                    UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("signup.alert.mail"));
                }
            }
        }
    }
}
