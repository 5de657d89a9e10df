using NoteDeFraisPortable.Model;

namespace XamlForms
{
    /// <summary>
    /// Sign-in settings of the sign-up pages, kept in the device settings.
    /// </summary>
    public static class Settings
    {
        public static string AuthToken
        {
            get => ViewModel.Current.Device.GetSetting(nameof(AuthToken));
            set => ViewModel.Current.Device.SetSetting(nameof(AuthToken), value);
        }

        public static bool ConsentsAccepted
        {
            get => bool.TryParse(ViewModel.Current.Device.GetSetting(nameof(ConsentsAccepted)), out var accepted) && accepted;
            set => ViewModel.Current.Device.SetSetting(nameof(ConsentsAccepted), value.ToString());
        }

        public static bool NotificationTokenRegistered
        {
            get => bool.TryParse(ViewModel.Current.Device.GetSetting(nameof(NotificationTokenRegistered)), out var registered) && registered;
            set => ViewModel.Current.Device.SetSetting(nameof(NotificationTokenRegistered), value.ToString());
        }

        public static string UserLogonDefaultMailAddress
        {
            get => ViewModel.Current.Device.GetSetting(nameof(UserLogonDefaultMailAddress));
            set => ViewModel.Current.Device.SetSetting(nameof(UserLogonDefaultMailAddress), value);
        }

        /// <summary>
        /// True once a user has signed in on this device (the "ReturningUser" setting the splash
        /// page reads).
        /// </summary>
        public static bool IsReturningUser => bool.TryParse(ViewModel.Current.Device.GetSetting("ReturningUser"), out var returning) && returning;
    }
}
