using System;
using System.Threading.Tasks;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Mobile.ViewModels
{
    /// <summary>
    /// The single sign-on steps of the login page that depend on the company's sign-on type.
    /// </summary>
    public class MobileSsoViewModel
    {
        private readonly IViewModel model;

        public MobileSsoViewModel(IViewModel model)
        {
            this.model = model;
        }

        /// <summary>
        /// OpenID, SAML2 and Medius sign-ons start from the link the server gives for the mail (VerifySSo); the
        /// directory ones (AAD, ADFS2) sign in on the device.
        /// </summary>
        public bool SSOTypeRequiresExternalRedirectionLink(SSOType ssoType)
        {
            return ssoType == SSOType.OPENID || ssoType == SSOType.SAML2 || ssoType == SSOType.SAML2_WebAuthenticator || ssoType == SSOType.Medius;
        }

        public bool SSOTypeRequiresWebAuthenticator(SSOType ssoType)
        {
            return ssoType == SSOType.SAML2_WebAuthenticator;
        }

        /// <summary>
        /// Opens the sign-on page in the system authenticator, returning to the app's scheme; the session then
        /// comes back through the app's link, as for the card invitation. A cancelled sign-on is only reported.
        /// </summary>
        public async Task AquireTokenViaWebAuthentificator(string redirectionLink)
        {
            try
            {
                await model.WebAuthenticator.AuthenticateAsync(new Uri(redirectionLink),
                    new Uri(SocialSSOHelpers.GetServiceMobileCustomScheme(model.Device.Platform)));
            }
            catch (Exception ex)
            {
                model.Device?.AppCenterReportException(ex);
            }
        }

        /// <summary>
        /// Logs in with the token of a directory sign-in (null when there was none): the mail sent is the signed-in
        /// account's for Areas clients, whose sign-in isn't bound to the login mail, else the login mail. A login the
        /// app can use opens the main screen; the server's answer is returned for the login page to show a failure.
        /// </summary>
        public async Task<LoginResult> TryProcessAuthResult(AuthenticationResult authResult, bool isAreasClient, string loginMail)
        {
            if (authResult == null)
                return null;

            var mail = isAreasClient ? authResult.UserInfo?.DisplayableId ?? loginMail : loginMail;
            var loginResult = await model.Service.LoginWithAADJwtToken(new JwtLoginRequest(authResult.AccessToken, mail));
            var tryLoginResult = await model.ProcessLoginResult(loginResult);
            if (tryLoginResult.CanUseApp)
                ViewModel.NavigationService?.NavigateTo(ScreenId.Main);

            return loginResult;
        }
    }
}
