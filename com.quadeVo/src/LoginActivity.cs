/*
 * Android activity that shows the login page and runs single sign-on from it. OnCreate sets the
 * navigation service before the base setup, initialises Forms and calls DoDisplayLoginPage.
 * DoDisplayLoginPage reads deep-link extras from the intent and loads the login page, handing it
 * OnAadLoginRequest as the external-login callback. That callback checks that a WebView can be
 * built, then either opens a redirection link or requests a directory token through ADAL. On a
 * failure it reports the error and shows the login page again with a message. OnActivityResult
 * passes activity results back to ADAL so an interactive sign-in can finish.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppLinks;
using Bratera.Service;
using NoteDeFraisPortable;
using XamlForms;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using NoteDeFraisPortable.Model;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Mobile.ViewModels;
using NoteDeFraisPortable.WebService;
using com.quadevo;
using com.quadevo.bratera;

namespace com.quadeVo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/LoginStyle", Label = "Bratera")]
    internal class LoginActivity : AndroidFormsApplicationActivity
    {
        /// <summary>
        /// ADAL context, rebuilt from the settings' authority on every directory sign-in.
        /// </summary>
        private AuthenticationContext authContext;
        /// <summary>
        /// Result of the last directory token request; it is passed to TryProcessAuthResult whether
        /// or not a token came back.
        /// </summary>
        public AuthenticationResult FullAuthResult;

        protected override void OnCreate(Bundle bundle)
        {
            // Assigned before base.OnCreate, so the service is already set while the base setup
            // runs.
            ViewModel.NavigationService = new AndroidNavigationService();
            base.OnCreate(bundle);

            // When the base setup raises this flag, Forms is not initialised and no login page is
            // loaded.
            if (shouldRestartApplication) return;
                
            Forms.Init(this, bundle);
            ViewModel.ShortcutAction = null;
            DoDisplayLoginPage();
        }

        /// <summary>
        /// Tests for a usable WebView by building one and discarding it. An AndroidRuntimeException
        /// is reported as an event and gives false.
        /// </summary>
        private bool IsWebViewEnabled()
        {
            try
            {
                Android.Webkit.WebView testWebViewEnable = new Android.Webkit.WebView(BaseContext);
            }
            catch (Android.Util.AndroidRuntimeException ex)
            {
                ViewModel.AppCenterReportExceptionAsEvent(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Treat the display of the login page in the navigation (LoadPage method).
        /// </summary>
        /// <param name="errorMessage"> An optional error message in case we were disconnected. </param>
        public void DoDisplayLoginPage(string errorMessage = null)
        {
            // A null or empty message shows nothing. Otherwise a UI-thread message is shown, with
            // the localized unknown-error title and this text as the body.
            if (!errorMessage.IsNullOrEmpty())
            {
                RunOnUiThread(() => ViewModel.Current.Device.ShowMessage(
                                            ViewModel.Current.Localization.GetLocalizedString("invoice.toast.unknownErrorMessage"),
                                            errorMessage, this));
            }

            #region Deeplink Auth_Signup / Sign Up social
            // These defaults hold when an extra is missing: empty token, no social error, null
            // message, app usable.
            string userTokenFromDeeplink = string.Empty;
            bool isSocialAuthError = false;
            bool cannotUseApp = false;
            string userMessage = null;

            if (Intent.HasExtra("UserTokenFromDeeplink"))
            {
                userTokenFromDeeplink = Intent.GetStringExtra("UserTokenFromDeeplink");
            }
            if (Intent.HasExtra("isErrorFromSocial"))
            {
                isSocialAuthError = Intent.GetBooleanExtra("isErrorFromSocial", false);
                // The message is read only when the social-error extra is present.
                userMessage = Intent.GetStringExtra("userMessage");
            }
            if (Intent.HasExtra("cannotUseApp"))
            {
                cannotUseApp = Intent.GetBooleanExtra("cannotUseApp", false);
            }
            #endregion

            // Callback the login page invokes with the email, SSO settings and chosen service URL.
            Func<string, SSOSettings, string, Task> goToExternalLogin = async (loginMail, ssoSettings, customServiceUrl) => await OnAadLoginRequest(loginMail, ssoSettings, customServiceUrl);
            // Posted to the UI thread because this method is also reached from the async SSO path
            // and its catch block.
            RunOnUiThread(() => LoadPage(XamlForms.App.GetLoginPage(goToExternalLogin, userTokenFromDeeplink, isSocialAuthError, userMessage, this, cannotUseApp)));
        }

        /// <summary>
        /// Treatment performed when we log in via SSO.
        /// </summary>
        /// <param name="loginMail"> User email </param>
        /// <param name="ssoSettings"> SSO settings </param>
        /// <param name="customServiceUrl"> Choosing a service client </param>
        private async Task OnAadLoginRequest(string loginMail, SSOSettings ssoSettings, string customServiceUrl)
        {
            // Without a WebView, an error is shown and no SSO work starts.
            if(!IsWebViewEnabled())
            {
                RunOnUiThread(()=>ViewModel.Current.Device.ShowMessage(
                                            ViewModel.Current.Localization.GetLocalizedString("error"),
                                            ViewModel.Current.Localization.GetLocalizedString("login.error.noWebview"),
                                            this));
                return;
            }
            try
            {
                var ssoViewModel = new MobileSsoViewModel(ViewModel.Current);
                // A blank email or null settings redisplays the login page without an error
                // message.
                if (!string.IsNullOrWhiteSpace(loginMail) && ssoSettings != null)
                {
                    var parent = BrateraApplication.GetCurrentActivity();

                    var isAreasClient = ViewModel.IsAreasClient(ssoSettings.CompanyDomain);
                    // SSO types that are not redirect-based end the request here, with no page
                    // change.
                    if (ViewModel.IsNotRedirectBasedSsoType(ssoSettings.SSOType))
                        return;
                    if (ssoViewModel.SSOTypeRequiresExternalRedirectionLink(ssoSettings.SSOType))
                    {
                        // No further action unless the check succeeds and returns a non-blank
                        // redirection link. The link then goes to the web authenticator or to an
                        // in-app browser page, depending on the SSO type.
                        var result = await ViewModel.Current.VerifySSo(loginMail);
                        if (result != null && result.IsSuccess && !string.IsNullOrWhiteSpace(result.RedirectionLink))
                        {
                            if (ssoViewModel.SSOTypeRequiresWebAuthenticator(ssoSettings.SSOType))
                            {
                                await ssoViewModel.AquireTokenViaWebAuthentificator(result.RedirectionLink);
                            }
                            else
                            {
                                LoadPage(XamlForms.App.GetBrowserAppPage(result.RedirectionLink));
                            }
                        }
                    }
                    else
                    {
                        // Only the directory sign-in takes it: ADAL's constructor throws on Android (not implemented).
                        var platformParameters = new PlatformParameters(PromptBehavior.Auto, null);
                        // In ADAL, OptionalDisplayableId only hints the account, while
                        // RequiredDisplayableId requires the signed-in user to match the email.
                        UserIdentifier userIdentifier = isAreasClient
                                                        ? new UserIdentifier(loginMail, UserIdentifierType.OptionalDisplayableId)
                                                        : new UserIdentifier(loginMail, UserIdentifierType.RequiredDisplayableId);
                        authContext = new AuthenticationContext(ssoSettings.AuthorityUri);
                        if (authContext != null)
                        {
                            // Interactive request. It can only complete when OnActivityResult
                            // hands the returned result to ADAL.
                            FullAuthResult = await authContext.AcquireTokenAsync(ssoSettings.GraphResourceUri,
                                                                      ssoSettings.MobileClientId,
                                                                      ViewModel.GetSSOUriForMobile(customServiceUrl),
                                                                      platformParameters,
                                                                      userIdentifier);
                        }

                        // Only an explicit failure reloads the login page with the API's message.
                        // A null or successful result leaves the current page as it is.
                        var apiResult = await ssoViewModel.TryProcessAuthResult(FullAuthResult, isAreasClient, loginMail);
                        if (apiResult != null && !apiResult.IsSuccess)
                            DoDisplayLoginPage(apiResult.UserMessage);
                    }
                }
                else
                {
                    DoDisplayLoginPage();
                }
            }
            catch (Exception ex)
            {
                // ADAL and IO exceptions are logged as events, and other exceptions go through the
                // error reporter. Both are tagged with the login email, and both end with the
                // localized credentials error on the login page.
                if (ex is AdalException || ex is IOException)
                {
                    ViewModel.AppCenterReportExceptionAsEvent(ex, new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "Login Mail", loginMail }
                    });
                }
                else
                {
                    ViewModel.ReportBrateraExceptionAsErrorIfNeeded(ex, new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "Login Mail", loginMail }
                    });
                }
                DoDisplayLoginPage(ViewModel.Current.Localization.GetLocalizedString("login.error.credentials"));
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Forwards the result so that the pending AcquireTokenAsync call can resume.
            AuthenticationAgentContinuationHelper.SetAuthenticationAgentContinuationEventArgs(requestCode, resultCode, data);
        }
    }
}
