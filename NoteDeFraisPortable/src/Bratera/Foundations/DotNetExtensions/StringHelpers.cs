/*
 * Static string helpers: turning a list of yes/true words into a nullable bool, accent- and
 * symbol-insensitive search, JSON shape checks, a scan for markup-like sequences, diacritic
 * removal by Unicode decomposition, random digit strings, truncation, replacement, line trimming
 * and formatting of lists of doubles. The methods are independent, apart from ContainsAll calling
 * Contains and DifferentAndNotNullString calling CompareAndIgnoreCases. Shared data are the
 * true-word list, the fixed-point format and the start characters for IsDangerousString. Null
 * handling varies between methods, which return null, empty or the input, so check each one before
 * changing callers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class StringHelpers
    {
        /// <summary>
        /// Matched after trimming, using an ordinal case-insensitive comparison, so " Oui " counts
        /// as true.
        /// </summary>
        public static readonly string[] IsTrueValuesStr =
        {
            "VRAI", "TRUE", "O", "A", "YES", "OUI", "JA", "1", "ACTIF", "VAL", "ACTIVE", "Activé", "Activo", "AKTIV", "Enabled", "sí", "ja", "Aktiviert", "Activado", "Aktiverad", "Sim", "tak"
        };

        /// <summary>
        /// Fixed-point pattern: "0." followed by optional digits, so numbers print without an
        /// exponent or trailing zeros, e.g. 1E-05 gives "0.00001" and 2.50 gives "2.5".
        /// </summary>
        private const string DoubleFixedPoint = "0.###################################################################################################################################################################################################################################################################################################################################################";

        /// <summary>
        /// Start characters of candidate patterns for IsDangerousString; only '&lt;' and '&amp;'
        /// get follow-up checks there, and the rest just move the scan on.
        /// </summary>
        private static readonly char[] StartingChars = new[] { '<', '&', '/', '*', 'o', 'O', 's', 'S', 'e', 'E' };

        /// <summary>
        /// Blank input returns defaultValue; any other text is true if it is in IsTrueValuesStr and
        /// false otherwise, e.g. "non" gives false.
        /// </summary>
        public static bool? GetNullableBoolValue(string value, bool? defaultValue = default(bool?))
        {
            return !string.IsNullOrWhiteSpace(value)
                ? (bool?)IsTrueValuesStr.Contains(value.Trim(), StringComparer.OrdinalIgnoreCase)
                : defaultValue;
        }

        /// <summary>
        /// Looks for text inside value, ignoring case, non-spacing marks and symbols, so
        /// Contains("Café-Bar", "cafebar") is true.
        /// </summary>
        public static bool Contains(string value, string text)
        {
            return CultureInfo.InvariantCulture.CompareInfo.IndexOf(value, text, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace | CompareOptions.IgnoreSymbols) >= 0;
        }

        /// <summary>
        /// We let a string null or empty version because we can have something like this : MyString.ContainsAll(string.Empty, ".", "+")
        /// </summary>
        public static bool ContainsAll(this string text, params string[] values)
        {
            // Null or empty text, or no values, gives false.
            if (!string.IsNullOrEmpty(text) && !values.IsNullOrEmpty())
            {
                // The argument order is Contains(value, text): text is searched for inside each
                // value, and the first value that contains it returns true.
                foreach (string value in values)
                {
                    if (Contains(value, text))
                    {
                        return true;
                    }
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// Only text wrapped in {} or [] after trimming is parsed, so valid JSON scalars such as 5
        /// give false; any JToken.Parse exception also gives false.
        /// </summary>
        public static bool IsValidJson(this string strInput)
        {
            strInput = strInput.Trim();
            if ((strInput.StartsWith("{", StringComparison.OrdinalIgnoreCase) && strInput.EndsWith("}", StringComparison.OrdinalIgnoreCase)) //For object
                || (strInput.StartsWith("[", StringComparison.OrdinalIgnoreCase) && strInput.EndsWith("]", StringComparison.OrdinalIgnoreCase))) //For array
            {
                try
                {
                    JToken.Parse(strInput);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return false;
        }

        /*
         * previous workings from https://github.com/aspnet/AspNetWebStack/blob/master/src/System.Web.Helpers/Security/AntiXssEncoder.cs
         */
        public static bool IsDangerousString(string s, out int matchIndex)
        {
            // matchIndex stays 0 if no start character is found; after a false return it may hold
            // the last candidate examined.
            matchIndex = 0;

            for (int i = 0; ;)
            {
                // Look for the start of one of our patterns
                int n = s.IndexOfAny(StartingChars, i);

                // If not found, the string is safe
                if (n < 0)
                    return false;

                // If it's the last char, it's safe
                if (n == s.Length - 1)
                    return false;

                matchIndex = n;
                switch (s[n])
                {
                    // A '<' followed by a char accepted by CharHelpers.IsAtoZ, or by '!', '/' or
                    // '?', counts as a match.
                    case '<':
                        // Look for <! comments
                        if (CharHelpers.IsAtoZ(s[n + 1]) || s[n + 1] == '!' || s[n + 1] == '/' || s[n + 1] == '?')
                            return true;
                        break;
                    case '&':
                        // Look for &#
                        if (s[n + 1] == '#')
                            return true;
                        break;
                }

                // Resuming after the candidate examines each character once; in "5 < 6 &#" the '<'
                // is passed over, and '&' followed by '#' returns true with matchIndex 6.
                i = n + 1;
            }
        }

        /// <summary>
        /// FormKD splits characters into a base plus combining marks and applies compatibility
        /// mappings; dropping NonSpacingMark chars turns "é" into "e" and "ﬁ" into "fi".
        /// </summary>
        public static string RemoveDiacritics(string accentedString)
        {
            if (string.IsNullOrWhiteSpace(accentedString))
                return accentedString;

            var normalizedString = accentedString.Normalize(NormalizationForm.FormKD);
            var stringBuilder = new StringBuilder();

            foreach (char c in normalizedString)
            {
                var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(c);
                if (unicodeCategory != UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(c);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// string token generator
        /// </summary>
        /// <param name="length">length of the string to generate</param>
        /// <returns></returns>
        public static string GetRandomNumericString(int length)
        {
            // Each random byte picks a char by byte % 9; since 256 = 28 * 9 + 4, the first four
            // chars are each reached by 29 byte values and the other five by 28. A length of 0
            // gives an empty string.
            const string chars = "123456790";
            byte[] data = new byte[length];

            using (var crypto = new RNGCryptoServiceProvider())
            {
                crypto.GetBytes(data);

                var result = new char[length];
                var sizeOfValidCharacters = chars.Length;
                for (var i = 0; i < length; i++)
                {
                    result[i] = chars[data[i] % sizeOfValidCharacters];
                }
                return new string(result);
            }
        }

        /// <summary>
        /// allows to replace all spaces in a string
        /// </summary>
        /// <param name="stringTomodify">string object to modify</param>
        /// <param name="space">string to search in the given string</param>
        /// <param name="stringToReplaceWith">string value to put instead of the space string</param>
        /// <returns></returns>
        public static string ReplaceAllSpacesInString(string stringTomodify, string space = " ", string stringToReplaceWith = "")
        {
            // Blank input returns null, not empty; space must be non-empty, since string.Replace
            // rejects an empty search value.
            return !string.IsNullOrWhiteSpace(stringTomodify) ? stringTomodify.Replace(space, stringToReplaceWith) : null;
        }

        /// <summary>
        /// Null or empty gives empty. Longer text is cut to leave room for the dots, so "abcdefgh"
        /// at 5 gives "ab..."; below 3, Math.Max keeps the length non-negative, and the result is
        /// just "...".
        /// </summary>
        public static string TruncateString(this string stringToTruncate, int maxDisplayedString, bool withThreePoints = true)
        {
            if (string.IsNullOrEmpty(stringToTruncate))
            {
                return string.Empty;
            }

            var threePoint = withThreePoints ? "..." : string.Empty;

            return stringToTruncate.Length > maxDisplayedString ? stringToTruncate.Substring(0, Math.Max(0, maxDisplayedString - threePoint.Length)) + threePoint : stringToTruncate;
        }

        /// <summary>
        /// True when objectString is blank and foreignString is not, or when objectString is
        /// non-blank and differs from foreignString; two blanks give false, e.g. (" ", null) gives
        /// false and ("a", null) gives true.
        /// </summary>
        public static bool DifferentAndNotNullString(string objectString, string foreignString, bool ignoreCase = false)
        {
            return string.IsNullOrWhiteSpace(objectString) && !string.IsNullOrWhiteSpace(foreignString) || !string.IsNullOrWhiteSpace(objectString) && CompareAndIgnoreCases(objectString, foreignString, ignoreCase);
        }

        /// <summary>
        /// Returns true when the strings are not equal, compared ordinally or ordinally ignoring
        /// case.
        /// </summary>
        private static bool CompareAndIgnoreCases(string objectString, string foreignString, bool ignoreCase = false)
        {
            return ignoreCase
                ? !objectString.Equals(foreignString, StringComparison.OrdinalIgnoreCase)
                : !objectString.Equals(foreignString);
        }

        /// <summary>
        /// Null or empty content gives empty; only the last ordinal match is replaced, e.g.
        /// ("a.b.c", ".", "-") gives "a.b-c", and content without a match is returned unchanged.
        /// </summary>
        public static string ReplaceLast(string content, string substring, string replacement)
        {
            if (string.IsNullOrEmpty(content))
                return string.Empty;

            int lastIndex = content.LastIndexOf(substring, StringComparison.Ordinal);
            if (lastIndex == -1)
                return content;

            return content.Substring(0, lastIndex) + replacement + content.Substring(lastIndex + substring.Length);
        }

        /// <summary>
        /// Only U+2010 is replaced; other dash characters are left as they are. Null gives empty.
        /// </summary>
        public static string NormalizeHyphens(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            var hyphenChar = char.ConvertFromUtf32(0x2010); // unicode hyphen
            return str.Replace(hyphenChar, "-");
        }

        /// <summary>
        /// Splits on CRLF or LF and rejoins with Environment.NewLine, so line endings are
        /// normalized. A trailing newline makes an empty last line, so removing 1 line from
        /// "a\nb\n" gives "a", NewLine, "b"; removing as many lines as exist, or more, gives empty.
        /// </summary>
        public static string RemoveLastLines(string multilineString, int numLinesToRemove)
        {
            if (string.IsNullOrEmpty(multilineString))
                return multilineString;

            string[] arrLines = multilineString.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

            if (numLinesToRemove >= arrLines.Length)
            {
                return string.Empty;
            }

            return string.Join(Environment.NewLine, arrLines, 0, arrLines.Length - numLinesToRemove);
        }

        /// <summary>
        /// A null list gives empty; values are formatted with the invariant culture and joined with
        /// ';', e.g. [1.5, 2] gives "1.5;2".
        /// </summary>
        public static string ListOfDoublesToStrConverter(List<double> doubles)
        {
            if (doubles == null)
            {
                return string.Empty;
            }

            string[] doublesStr = doubles.Select(e => e.ToString(DoubleFixedPoint, CultureInfo.InvariantCulture)).ToArray();
            return string.Join(";", doublesStr);
        }
    }
}
