using System;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Service.Client;
using NoteDeFraisPortable.Model.SocialSSO;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The one-click sign-up steps the sign-up pages call before any user is signed in: the hint on a mistyped
    /// mail domain, the error messages, the end of a social sign-up and the confirmation e-mail.
    /// </summary>
    public partial class ViewModel
    {
        /// <summary>
        /// Well-known mail domains a mistyped domain is compared with.
        /// </summary>
        private static readonly string[] CommonMailDomains =
        {
            "gmail.com", "yahoo.com", "yahoo.fr", "hotmail.com", "hotmail.fr", "outlook.com", "outlook.fr", "live.com", "live.fr",
            "icloud.com", "orange.fr", "wanadoo.fr", "free.fr", "sfr.fr", "laposte.net", "gmx.de", "web.de"
        };

        public static MessageService MessageService { get; } = new MessageService();

        /// <summary>
        /// The address with its domain corrected when the domain is one or two letters away from a well-known mail
        /// domain ("jane@gmial.com" gives "jane@gmail.com"); null when the domain is one of them or near none.
        /// </summary>
        public static string CheckForTypo(string email)
        {
            var at = email?.LastIndexOf('@') ?? -1;
            if (at <= 0 || at == email.Length - 1)
                return null;

            var domain = email.Substring(at + 1).ToLowerInvariant();
            if (CommonMailDomains.Contains(domain))
                return null;

            var suggestedDomain = CommonMailDomains
                .Select(commonDomain => new { commonDomain, distance = GetEditDistance(domain, commonDomain) })
                .Where(candidate => candidate.distance <= 2)
                .OrderBy(candidate => candidate.distance)
                .Select(candidate => candidate.commonDomain)
                .FirstOrDefault();

            return suggestedDomain == null ? null : email.Substring(0, at + 1) + suggestedDomain;
        }

        /// <summary>
        /// Letters to insert, delete or replace to turn one text into the other.
        /// </summary>
        private static int GetEditDistance(string source, string target)
        {
            var distances = new int[source.Length + 1, target.Length + 1];
            for (var i = 0; i <= source.Length; i++)
                distances[i, 0] = i;
            for (var j = 0; j <= target.Length; j++)
                distances[0, j] = j;

            for (var i = 1; i <= source.Length; i++)
            {
                for (var j = 1; j <= target.Length; j++)
                {
                    var cost = source[i - 1] == target[j - 1] ? 0 : 1;
                    distances[i, j] = Math.Min(Math.Min(distances[i - 1, j] + 1, distances[i, j - 1] + 1), distances[i - 1, j - 1] + cost);
                }
            }

            return distances[source.Length, target.Length];
        }

        /// <summary>
        /// Ends a sign-up begun with a social login; the answer tells which path the new user takes.
        /// </summary>
        public static Task<OneClickSignUpFormResult> CompleteSignUpWithSocialLogin(SocialSSoProviderType provider, string socialToken, OneClickSignUpForm form)
        {
            return Current.Service.CompleteOneClickSignUpWithSocialLogin(new SocialAuth { Provider = provider, TokenId = socialToken }, form);
        }

        /// <summary>
        /// Asks the server to send the mail that confirms the address; a refusal is shown to the user.
        /// </summary>
        public static async Task<bool> SendConfirmationEmail(string mail, string subject, string content, string userOriginId)
        {
            var response = await Current.Service.SendConfirmationEmail(new ConfirmationEmailInput { Mail = mail, Subject = subject, Content = content, UserOriginId = userOriginId });
            if (response?.IsSuccess == true)
                return true;

            await MessageService.ShowError(string.IsNullOrWhiteSpace(response?.UserMessage)
                ? Current.Localization.GetLocalizedString("exception.client.serviceError")
                : response.UserMessage);
            return false;
        }
    }
}
