/*
 * Cleans text input. Company domains lose every space, and free text is HTML-encoded, with opening
 * braces and square brackets then replaced by their decimal character references.
 */
using System.Net;

namespace NoteDeFraisPortable.Helpers
{
    public static class SanitizationHelpers
    {
        private const string PaddingString = " ";

        private const string OpeningBrackets = "{";
        private const string OpeningBracketsHtmlDecimalReference = "&#123;";

        public const string OpeningSquareBrackets = "[";
        public const string OpeningSquareBracketsHtmlDecimalReference = "&#91;";

        public static string SanitizeCompanyDomains(string companyDomain)
        {
            // Only the plain space character is removed, so tabs and other whitespace stay. A null
            // domain throws.
            return companyDomain.Replace(PaddingString, string.Empty);
        }

        /// <summary>
        /// Html.Encode doesn't handle opening { which is problematic with WCF JSON deserialization.
        /// </summary>
        public static string SanitizeHtmlInput(this string str)
        {
            if (string.IsNullOrWhiteSpace(str))
                return string.Empty;
            // Encoding runs first so that the & of the added references is not encoded again.
            // Example: "{a<b" becomes "&#123;a&lt;b".
            return WebUtility.HtmlEncode(str)
                .Replace(OpeningBrackets, OpeningBracketsHtmlDecimalReference)
                .Replace(OpeningSquareBrackets, OpeningSquareBracketsHtmlDecimalReference);
        }
    }
}
