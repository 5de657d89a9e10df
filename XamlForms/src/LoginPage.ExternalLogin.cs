/*
 * Decides, for the login typed on the page, whether to leave for a company's redirect-based single
 * sign-on, and maps a login result to the name of the next page. TryGoToExternalLogin fetches the
 * SSO settings while online, posts the redirect to the main thread, and releases the shared
 * semaphore on every path, so callers must acquire it first. ValidateLoginResultOnLogin records
 * tracking events and returns "TosPage", "Main", "ResetPassword", "InAppPurchase" or an empty
 * string, clearing the static credentials on success.
 */
namespace XamlForms
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Acr.UserDialogs;

    using Bratera.Foundations;
    using Bratera.Service.Common.Model;

    using NoteDeFraisPortable;
    using NoteDeFraisPortable.Model;
    using NoteDeFraisPortable.Mobile.Utils;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// The login page.
    /// </summary>
    public partial class LoginPage : ContentPage, IThemableView
    {
        /// <summary>
        /// The login.
        /// </summary>
        private static string login = null;

        /// <summary>
        /// The password.
        /// </summary>
        private static string password = null;

        /// <summary>
        /// Single-slot gate shared by all page instances; releasing it without a matching wait
        /// exceeds the maximum of one and throws SemaphoreFullException.
        /// </summary>
        private static SemaphoreSlim externalLoginSemaphoreSlim = new(1, 1);

        /// <summary>
        /// Returns true only once a redirect-based SSO navigation has been scheduled; being
        /// offline, having no settings, a non-redirect SSO type or any exception all yield false.
        /// </summary>
        private async Task<bool> TryGoToExternalLogin(CancellationToken cancellationToken)
        {
            try
            {
                if (ViewModel.Current != null && ViewModel.Current.IsOnline())
                {
                    var ssoSettingsResult = await ViewModel.Current.GetCompanySsoConfigAndApplyCompanyThemeIfExisting(UserLogin.Text, cancellationToken);
                    if (ssoSettingsResult?.ResultItem != null && ssoSettingsResult.IsSuccess)
                    {
                        var ssoSettings = ssoSettingsResult.ResultItem.SsoSettings;
                        if (ssoSettings != null && !ViewModel.IsNotRedirectBasedSsoType(ssoSettings.SSOType))
                        {
                            using var dialog = UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.login"));

                            var productEvironment = ssoSettingsResult?.ResultItem.CompanyOrPartnerEnvironment;
                            
                            // A missing environment or the default Bratera environment gives a
                            // null URL; any other custom environment passes its own service base
                            // URL.
                            var serviceUrl = productEvironment is null || productEvironment.CustomEnvironment == Bratera.Service.Common.Model.Companies.Metadata.CustomEnvironment.Bratera
                                ? null 
                                : productEvironment?.ServiceBaseUrl;  

                            // Posted to the UI thread and not awaited, so true is returned before
                            // the redirect has run.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await goToExternalLogin(UserLogin.Text, ssoSettings, serviceUrl);
                            });

                            return true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Every exception is swallowed; it is reported only when it wraps an inner
                // exception other than a task cancellation, so an exception with no inner one goes
                // unreported.
                if (exception.InnerException != null && exception.InnerException.GetType() != typeof(TaskCanceledException))
                {
                    ViewModel.ReportBrateraExceptionAsErrorIfNeeded(exception);
                }
            }
            finally
            {
                externalLoginSemaphoreSlim.Release();
            }
            return false;
        }

        /// <summary>
        /// Gives the route to open after a login attempt; a null result falls through to the empty
        /// string.
        /// </summary>
        private async Task<string> ValidateLoginResultOnLogin(TryLoginResult loginResult)
        {
            ViewModel.Current.Device.AppCenterTrackEvent("LoginPage.TryLogin", new Dictionary<string, string> { { "Email", UserLogin.Text }, { "State", loginResult?.State.ToString() }, { "CanUseApp", loginResult?.CanUseApp.ToString() }});
            if (loginResult?.CanUseApp == true)
            {
                // Clears the credentials held across page instances and the entry fields once the
                // user may use the app.
                login = null;
                password = null;
                UserPassword.Text = string.Empty;
                UserLogin.Text = string.Empty;
                // UserLogin.Text was emptied above, so this event's Email value is empty.
                ViewModel.Current.Device.AppCenterTrackEvent("LoginPage.Success", new Dictionary<string, string> { { "Email", UserLogin.Text }, { "State", loginResult?.State.ToString() } });
                return ViewModel.Current.CanDisplayTosPage(ViewModel.Current.User) ? "TosPage" : "Main";
            }

            if (loginResult?.State == TryLoginResultState.CanNotUseAppBecauseThisUserPasswordIsTemporaryShouldBeChanged ||
                loginResult?.State == TryLoginResultState.CanNotUseAppBecauseThisUserPasswordIsExpiredShouldBeChanged)
            {
                ViewModel.Current.Device.AppCenterTrackEvent("LoginResult.TemporaryPassword", new Dictionary<string, string> { { "Email", UserLogin.Text }, { "Result", loginResult?.State.ToString() } });
                return "ResetPassword";
            }

            ViewModel.Current.Device.AppCenterTrackEvent("LoginResult.CanNotUseApp", new Dictionary<string, string> { { "Email", UserLogin.Text }, { "Result", loginResult?.State.ToString() } });

            // Only an iOS admin whose licence pricing is pending while company fees stay valid can
            // be offered an in-app purchase.
            var inAppPurchasePossibility =
                Device.RuntimePlatform == Device.iOS && loginResult != null
                                                     && loginResult.State == TryLoginResultState
                                                                                 .CanNotUseAppBecauseThisUserIsNotOnTrialPeriodAndTheLicencePricingIsStillPairingOrNotYetAvailableButCompanyOwnFeesStayValid
                                                     && ViewModel.Current.User.IsAdmin();

            // The && short-circuits, so the server check on active users runs only when the local
            // conditions hold.
            if (inAppPurchasePossibility && await ViewModel.Current.HasOneActiveUser(ViewModel.Current.User.UserToken))
            {
                ViewModel.Current.Device.AppCenterTrackEvent("InAppPurchaseFromLogin", new Dictionary<string, string> { { "Email", UserLogin.Text }});
                btnLogin.IsEnabled = true;

                return "InAppPurchase";
            }

            // All other states, including the generic cannot-use-app case, end here.
            return string.Empty;
        }
    }
}
