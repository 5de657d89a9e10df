using System.Collections.Generic;

namespace XamlForms
{
    /// <summary>
    /// Reads the parameters LoginPage passes with the "ResetPassword" page: the serialized
    /// UpdateUserPasswordInput, the expiration date in ticks, the validation code and the three flags
    /// ("True"/"False"). A missing key gives null or false.
    /// </summary>
    public static class ResetPasswordHelpers
    {
        public static void GetDataForResetPassword(Dictionary<string, string> parameters,
            out string updateInputStr,
            out string expirationDateInTicksStr,
            out string invitationKey,
            out bool isPasswordExpiredContext,
            out bool isTemporaryLoginContext,
            out bool setLightSession)
        {
            parameters.TryGetValue("updateInputStr", out updateInputStr);
            parameters.TryGetValue("expirationDateInTicksStr", out expirationDateInTicksStr);
            parameters.TryGetValue("validationCode", out invitationKey);
            isPasswordExpiredContext = IsTrue(parameters, "isPasswordExpiredContext");
            isTemporaryLoginContext = IsTrue(parameters, "isTemporaryLoginContext");
            setLightSession = IsTrue(parameters, "setLightSession");
        }

        private static bool IsTrue(Dictionary<string, string> parameters, string key)
        {
            return parameters.TryGetValue(key, out string value) && bool.TryParse(value, out bool result) && result;
        }
    }
}
