using System;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;

namespace Bratera.GoogleCaptcha.Models
{
    /// <summary>
    /// Defines a data contract that will be used by the service
    /// transferts to exchange GoogleReCaptchaV3 version.
    /// </summary>
    [DataContract]
    public class GoogleCaptchaInput
    {
        /// <summary>
        /// This is your general grouping to track activity by page or by user action.
        /// </summary>
        [DataMember]
        public string Action{get; set;}

        /// <summary>
        ///  The response token provided by the client.
        /// </summary>
        [DataMember]
        public string CaptchaToken { get; set; }

        /// <summary>
        /// Create GoogleCaptchaInput
        /// </summary>
        /// <param name="action">Action as retrieve in the client</param>
        /// <param name="token">The client-generated token, for example, ga.token</param>
        public GoogleCaptchaInput(string action, string token)
        {
            // No validation happens here; callers check instances with IsValidCaptchaInput.
            this.Action = action;
            this.CaptchaToken = token;
        }

        /// <summary>
        /// Static method to check if an instance GoogleCaptchaInput is valid.
        /// </summary>
        /// <param name="googleCaptchaInput">Instance to check</param>
        /// <returns>true if valid, false otherwise</returns>
        public static bool IsValidCaptchaInput(GoogleCaptchaInput googleCaptchaInput)
        {
            // A null instance counts as invalid and is never dereferenced; otherwise the
            // two-string overload decides.
            return googleCaptchaInput != null && IsValidCaptchaInput(googleCaptchaInput.Action, googleCaptchaInput.CaptchaToken);
        }

        /// <summary>
        /// Check if action and token are no null and no empty
        /// </summary>
        /// <param name="action">Action string value</param>
        /// <param name="captchaToken">token string value</param>
        /// <returns>true if it is a valid captcha inputs</returns>
        public static bool IsValidCaptchaInput(string action, string captchaToken)
        {
            // Both action and token must pass the check; one failing value rejects the whole
            // input.
            return !action.IsNullOrEmpty() && !captchaToken.IsNullOrEmpty();
        }
    }
}
