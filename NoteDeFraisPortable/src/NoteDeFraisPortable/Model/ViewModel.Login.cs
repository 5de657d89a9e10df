using System;
using System.Threading.Tasks;
using Bratera.Device;
using Bratera.Foundations.Serialization;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Login, offline use of the last login, and logout.
    /// </summary>
    public partial class ViewModel
    {
        private static IDevice GlobalDevice => Current?.Device;

        /// <summary>
        /// The login kept on the device for offline use, or null when there is none or it cannot be read.
        /// </summary>
        public static LoginResult GetUserObjectForOfflineMode(IDevice device)
        {
            var serializedLogin = device?.GetSetting(LoginResultSettingKey);
            if (string.IsNullOrWhiteSpace(serializedLogin))
                return null;
            return SerializationHelpers.FromSerializedString<LoginResult>(serializedLogin, SerializationType.Json);
        }

        public void SetLoginResultForOfflineMode(string loginResult)
        {
            Device.SetSetting(LoginResultSettingKey, loginResult);
        }

        /// <summary>
        /// Uses the login kept on the device: the user is set without asking the server.
        /// </summary>
        public TryLoginResult TryUseOfflineMode()
        {
            var storedUser = GetUserObjectForOfflineMode(Device);
            if (storedUser == null || string.IsNullOrEmpty(storedUser.UserToken))
                return new TryLoginResult(TryLoginResultState.NoCredentialsAvailable);

            User = storedUser;
            InitLocalization();
            return new TryLoginResult(TryLoginResultState.Offline);
        }

        public async Task<TryLoginResult> TryLogin(string login, string password, bool isFromSplash = false)
        {
            if (string.IsNullOrWhiteSpace(login) || string.IsNullOrEmpty(password))
                return new TryLoginResult(TryLoginResultState.Failure, "exception.login.errorTitle", "exception.login.credentials");

            var result = await DoTryLogin(() => Service.Login(login.Trim(), password, GetLocContextToUse().UserLanguage), isFromSplash);
            Device.AppCenterSetUserId(User?.Mail);
            return result;
        }

        /// <summary>
        /// Runs the login call; a call that fails (no network, server error) gives a failure, or offline use of
        /// the kept login when the call came from the splash screen and a login is kept.
        /// </summary>
        public async Task<TryLoginResult> DoTryLogin(Func<Task<LoginResult>> loginMethod, bool isFromSplash)
        {
            LoginResult loginResult;
            try
            {
                loginResult = await loginMethod();
            }
            catch (Exception ex)
            {
                Logger.Trace($"DoTryLogin failed: {ex.Message}");
                if (isFromSplash && User != null)
                    return new TryLoginResult(TryLoginResultState.Offline);
                return new TryLoginResult(TryLoginResultState.Failure, "exception.login.errorTitle", "exception.client.unknownError");
            }

            return await ProcessLoginResult(loginResult);
        }

        /// <summary>
        /// A successful login becomes the current user, is kept for offline use, sets the language and registers the
        /// device for the user's notifications. Unpaid subscriptions, expired or temporary passwords and users not
        /// allowed to use the app cannot use it; an expired or temporary password's login is still the current user
        /// (not kept), whose mail and reset code the reset page takes.
        /// </summary>
        public Task<TryLoginResult> ProcessLoginResult(LoginResult loginResult)
        {
            if (loginResult == null)
                return Task.FromResult(new TryLoginResult(TryLoginResultState.Failure, "exception.login.errorTitle", "exception.client.unknownError"));

            switch (loginResult.ResultCode)
            {
                case ResultCodeEnum.NotPaid:
                    return Task.FromResult(new TryLoginResult(TryLoginResultState.NotPaid, "exception.login.errorTitle", loginResult.UserMessage, false));
                case ResultCodeEnum.IsTemporaryLogin:
                    User = loginResult;
                    return Task.FromResult(new TryLoginResult(TryLoginResultState.IsTemporaryLogin, "exception.login.errorTitle", loginResult.UserMessage, false));
                case ResultCodeEnum.PasswordExpired:
                    User = loginResult;
                    return Task.FromResult(new TryLoginResult(TryLoginResultState.PasswordExpired, "exception.login.errorTitle", loginResult.UserMessage, false));
                case ResultCodeEnum.NotAllowedToUseApp:
                    return Task.FromResult(new TryLoginResult(TryLoginResultState.NotAllowedToUseApp, "exception.login.errorTitle", loginResult.UserMessage, false));
            }

            if (!loginResult.IsSuccess || string.IsNullOrEmpty(loginResult.UserToken))
                return Task.FromResult(new TryLoginResult(TryLoginResultState.Failure, "exception.login.errorTitle", loginResult.UserMessage, false));

            if (loginResult.IsAllowedToUse == false)
                return Task.FromResult(new TryLoginResult(TryLoginResultState.NotAllowedToUseApp, "exception.login.errorTitle", loginResult.UserMessage, false));

            User = loginResult;
            LastSuccessfulLogin = DateTime.UtcNow;
            SetLoginResultForOfflineMode(loginResult.ToSerializedString(SerializationType.Json));
            Device.SetSetting(UserNameSettingKey, loginResult.Mail);
            Device.SetSetting("ReturningUser", bool.TrueString);
            InitLocalization();
            Device.RegisterForNotifications();

            return Task.FromResult(TryLoginResult.Success());
        }

        /// <summary>
        /// Ends the session: the server is told, the user's data leaves memory and, unless another user of the
        /// same device takes over (forUserSwitch), the device stops receiving the user's notifications and the kept
        /// login and the local database are cleared.
        /// </summary>
        public async Task Logout(bool navigateToLoginPage, bool forUserSwitch = false, object context = null, bool cannotUseApp = false)
        {
            var userToken = User?.UserToken;
            if (!forUserSwitch && !string.IsNullOrEmpty(userToken) && Service != null)
            {
                try
                {
                    await Service.Logout(userToken);
                }
                catch (Exception ex)
                {
                    Logger.Trace($"Logout on the server failed: {ex.Message}");
                }
            }

            ResetCollections(forUserSwitch);

            if (!forUserSwitch)
            {
                Device?.UnRegisterForNotifications();
                User = null;
                Device?.SetSetting(LoginResultSettingKey, null);
                Device?.SetSetting(SyncDateSettingKey, null);
                Device?.SetSetting(LastKnownCompanyIdkey, null);
                Device?.SetSetting("CompanySettings", null);
                localDb?.DeleteDataBaseAndRecreate();
            }

            if (navigateToLoginPage)
                NavigationService?.NavigateTo(ScreenId.Login, cannotUseApp);
        }

        private void SetEmptyCompanyTheme()
        {
            Device.SetSetting("CompanyTheme", null);
            CompanyThemeHandler.CompanyTheme = null;
        }
    }
}
