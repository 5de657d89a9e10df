/*
 * Localization lookup keys kept as string constants, nested by screen, so pages share one spelling
 * of each key.
 */
namespace XamlForms
{
    /// <summary>
    /// Localization keys used by the pages.
    /// </summary>
    public static class LocalizationKeys
    {
        /// <summary>
        /// Each nested class follows the leading segments of its keys: Signup.Form.Cgu is
        /// signup.form.cgu.
        /// </summary>
        public static class Exception
        {
            public const string ClientUnknownError = "exception.client.unknownError";
            public const string SettingErrorServer = "exception.setting.errorServer";
        }

        public static class Splash
        {
            public const string LoginErrorOk = "splash.login.errorOk";
        }

        public static class Signup
        {
            public static class Form
            {
                public const string Cgu = "signup.form.cgu";
                public const string CguHelpText = "signup.form.cguHelpText";
            }
        }

        public static class Choice
        {
            public const string Accept = "choice.accept";
        }
    }
}
