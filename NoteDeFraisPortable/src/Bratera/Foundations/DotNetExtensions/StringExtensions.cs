/*
 * Extension methods for strings: validation of emails, GUIDs, empty JSON objects and date formats,
 * comparisons, casing, truncation, file-name cleanup, regex-based removals and a hash that depends
 * only on the characters. Many methods handle null or blank input first and return the input, an
 * empty string, false or a fixed value before doing the main work. The email check matches
 * MatchEmailPattern, built from the name and domain character classes, then checks hyphen
 * placement in each domain label. The two diacritic comparisons share RemoveDiacritics, and one of
 * them first strips the characters matched by symbolsRegex.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class StringExtensions
    {
        public static readonly Regex MatchEmailPattern = new Regex(@"^(?=.{1,64}@)" + ValidCharForName + @"+(\." + ValidCharForName + @"+)*\.?@" + ValidCharForDomain + @"+(\." + ValidCharForDomain + @"+)+$",
            RegexOptions.Compiled);

        /// <summary>
        /// Matches any Unicode symbol or punctuation character, so these can be stripped before
        /// comparing.
        /// </summary>
        private const string symbolsRegex = @"[\p{S}\p{P}]";
        /// <summary>
        /// Character class for the email local part; '-' is escaped so it is literal inside the
        /// class.
        /// </summary>
        private const string ValidCharForName = "[a-zA-Z0-9" + "!#$%&'*+/=?^_`{|}~\\-" + "ï" + "]";
        private const string ValidCharForDomain = "[a-zA-Z0-9-]";
        
        /// <summary>
        /// True for null, empty, whitespace-only or exactly "{}"; "{ }" with an inner space is not
        /// matched.
        /// </summary>
        public static bool IsNullOrEmptyJsonObject(this string jsonObject)
        {
            return string.IsNullOrWhiteSpace(jsonObject) || string.Equals("{}", jsonObject);
        }

        /// <summary>
        /// When Guid.Empty is parsed, the out guid still holds it while false is returned; on a
        /// parse failure guid is Guid.Empty.
        /// </summary>
        public static bool IsValidGuid(this string guidAsString, out Guid guid)
        {
            return !Guid.TryParse(guidAsString, out guid) || guid.Equals(Guid.Empty) ? false : true;
        }
        
        /// <summary>
        /// If item1 is null or whitespace, the result is whether item2 is too, so null and " "
        /// count as equal; otherwise a null comparer means an ordinal string.Equals.
        /// </summary>
        public static bool EqualsOrBothEmpty(this string item1, string item2, StringComparison? comparer = null)
        {
            return string.IsNullOrWhiteSpace(item1)
                ? string.IsNullOrWhiteSpace(item2)
                : comparer.HasValue ? string.Equals(item1, item2, comparer.Value) : string.Equals(item1, item2);
        }

        /// <summary>
        /// Null becomes an empty stream; the bytes are UTF-8 with no byte order mark, and the
        /// stream starts at position 0, ready to read.
        /// </summary>
        public static Stream ToStream(this string value)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        /// <summary>
        /// For markup "b", the lazy pattern &lt;b.*?&gt;.*?&lt;/b&gt; removes each element with its
        /// content, e.g. "x&lt;b&gt;y&lt;/b&gt;z" becomes "xz"; '.' does not match line breaks, so
        /// an element spanning lines stays. markup goes into the pattern unescaped, so it is read
        /// as regex syntax.
        /// </summary>
        public static string DeleteMarkup(this string text, string markup)
        {
            return string.IsNullOrEmpty(text) || string.IsNullOrEmpty(markup)
                ? text
                : Regex.Replace(
                    text,
                    string.Format(CultureInfo.InvariantCulture, "<{0}.*?>.*?</{0}>", markup),
                    string.Empty,
                    RegexOptions.Compiled | RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Removes only "key": "string" pairs plus a following comma, e.g. key a turns
        /// {"a":"1","b":2} into {"b":2}; number, object or null values are left alone, and when the
        /// removed pair is last, the comma before it stays.
        /// </summary>
        public static string DeleteJsonKey(this string text, string key)
        {
            return string.IsNullOrEmpty(text) || string.IsNullOrEmpty(key)
                ? text
                : Regex.Replace(
                    text,
                    string.Format(CultureInfo.InvariantCulture, "\"{0}\"\\s*:\\s*\"([^\"]*?)\"(\\s*,)?", key),
                    string.Empty,
                    RegexOptions.Compiled | RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// WebUtility.UrlDecode also turns '+' into a space.
        /// </summary>
        public static string ToDecodedUri(this string text)
        {
            return WebUtility.UrlDecode(text);
        }

        /// <summary>
        /// A null source gives a null int?, and null &gt;= 0 is false; an empty stringToCheck is
        /// found at index 0, so the result is true.
        /// </summary>
        public static bool Contains(this string source, string stringToCheck, StringComparison comparaison)
        {
            return source?.IndexOf(stringToCheck, comparaison) >= 0;
        }

        public static bool ContainsSafe(this string source, string stringToCheck, StringComparison comparaison)
        {
            return source != null && Contains(source, stringToCheck, comparaison);
        }

        /// <summary>
        /// Only the first char changes, using invariant casing, e.g. "élan" becomes "Élan"; null or
        /// empty gives an empty string, not null.
        /// </summary>
        public static string UppercaseFirstChar(this string s)
        {
            return string.IsNullOrEmpty(s) ? 
                string.Empty : 
                char.ToUpperInvariant(s[0]) + (s.Length != 1 ? s.Substring(1) : string.Empty);
        }

        /// <summary>
        /// Mirror of UppercaseFirstChar, with the same null and empty handling.
        /// </summary>
        public static string LowercaseFirstChar(this string s)
        {
            return string.IsNullOrEmpty(s) ? 
                string.Empty : 
                char.ToLowerInvariant(s[0]) + (s.Length != 1 ? s.Substring(1) : string.Empty);
        }

        /// <summary>
        /// True only for non-empty text made entirely of whitespace; null and "" give false.
        /// </summary>
        public static bool IsWhiteSpace(this string value)
        {
            return !string.IsNullOrEmpty(value) && string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Iterator: nothing runs until enumeration. "abcde" with size 2 yields "ab", "cd" and "e";
        /// an empty string yields nothing, while null yields a single null element.
        /// </summary>
        public static IEnumerable<string> SplitToChunks(this string source, int maxChunkSize)
        {
            if (source == null)
            {
                yield return null;
                yield break;
            }

            for (int i = 0; i < source.Length; i += maxChunkSize)
                yield return source.Substring(i, Math.Min(maxChunkSize, source.Length - i));
        }

        public static bool IsValidEmail(this string email)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(email))
                {
                    return false;
                }

                // Matches with a fresh regex built from the pattern text, adding IgnoreCase and a
                // one-second timeout; a timeout is caught below and reported as false.
                Match regex = Regex.Match(email, MatchEmailPattern.ToString(),
                    RegexOptions.IgnoreCase, TimeSpan.FromSeconds(1));

                if (!regex.Success)
                {
                    return false;
                }

                var indexAtSymbol = email.IndexOf('@');
                // This takes the domain after the '@'. Each dot-separated piece is
                // checked for hyphen placement.
                var emailDomain = email.Substring(indexAtSymbol + 1);

                // Empty pieces are dropped, so only the hyphen rule is tested here. For example,
                // a@-x.com passes the pattern, but its label "-x" is rejected.
                var dotDash = emailDomain.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                for (var index = 0; index < dotDash.Length; index++)
                {
                    var item = dotDash[index];
                    if (item.StartsWith("-"))
                        return false;

                    if (item.EndsWith("-"))
                        return false;
                }

                return true;
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// Both arguments must be non-blank; the comparison is ordinal and case-insensitive, so
        /// "Report".BeginsWith("re") is true.
        /// </summary>
        public static bool BeginsWith(this string name, string inputString)
        {
            return !string.IsNullOrWhiteSpace(name)
                   && !string.IsNullOrWhiteSpace(inputString)
                   && name.StartsWith(inputString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Null and strings shorter than maxLength come back unchanged; a string of exactly
        /// maxLength is cut to the same length.
        /// </summary>
        public static string Truncate(this string inputString, int maxLength)
        {
            return inputString == null || inputString.Length < maxLength ? inputString : inputString.Substring(0, maxLength);
        }

        /// <summary>
        /// Formats the current time with the format and parses it back with ParseExact; any
        /// exception in either step yields false, so a format that prints but cannot be parsed back
        /// is rejected.
        /// </summary>
        public static bool IsValidDateFormat(this string dateFormat)
        {
            try
            {
                var refString = DateTime.Now.ToString(dateFormat, CultureInfo.InvariantCulture);
                DateTime.ParseExact(refString, dateFormat, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A null prefix or a null string concatenates as empty text, so the result is never null.
        /// </summary>
        public static string AddPrefix(this string stringToUpdate, string prefix)
        {
            return prefix + stringToUpdate;
        }

        /// <summary>
        /// Also true for the literal text "null" in any case; " null " with spaces is not matched.
        /// </summary>
        public static bool IsNullOrEmptyOrStringEqualToNull(this string value)
        {
            return string.IsNullOrEmpty(value) || value.Equals("null", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Like the method above, but whitespace-only text also counts.
        /// </summary>
        public static bool IsNullOrWhiteSpaceOrStringEqualToNull(this string value)
        {
            return string.IsNullOrWhiteSpace(value) || value.Equals("null", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Null or empty gives "_". Each char in Path.GetInvalidFileNameChars (platform dependent)
        /// becomes '_'; then apostrophe becomes '-', '[' becomes '(', ']' becomes ')', and spaces
        /// become '_' unless doRemoveSpaces is false, e.g. "a [1]'s" gives "a_(1)-s".
        /// </summary>
        public static string ToValidFileName(this string fileName, bool doRemoveSpaces = true)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return "_";
            }

            HashSet<char> invalidFileChars = new HashSet<char>(Path.GetInvalidFileNameChars());
            char[] chars = fileName.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (invalidFileChars.Contains(chars[i]))
                    chars[i] = '_';
            }

            string result = new string(chars);
            result = result
                .Replace("'", "-")
                .Replace("[", "(")
                .Replace("]", ")");

            return doRemoveSpaces ? result.Replace(" ", "_") : result;
        }

        /// <summary>
        /// Two multiply-by-33-and-XOR streams, hash1 over even indexes and hash2 over odd ones, are
        /// combined at the end. unchecked lets overflow wrap, and the result depends only on the
        /// characters, unlike string.GetHashCode, which can differ between runs. A null string
        /// throws.
        /// </summary>
        public static int GetDeterministicHashCode(this string str)
        {
            unchecked
            {
                int hash1 = 352654597;
                int hash2 = hash1;

                for (int i = 0; i < str.Length; i += 2)
                {
                    hash1 = ((hash1 << 5) + hash1) ^ str[i];
                    // For odd lengths the last char goes into hash1 only; breaking here keeps i +
                    // 1 inside the string.
                    if (i == str.Length - 1)
                        break;
                    hash2 = ((hash2 << 5) + hash2) ^ str[i + 1];
                }

                return hash1 + (hash2 * 1566083941);
            }
        }

        /// <summary>
        /// Both blank means equal and one blank means unequal; otherwise symbols and punctuation
        /// are stripped before the diacritic step. So "!!" equals "?", since both become empty, yet
        /// "!!" against "" is false, because the blank check runs on the raw text.
        /// </summary>
        public static bool EqualsWithoutSymbolsAndDiacritics(this string str1, string str2, StringComparison stringComparison = StringComparison.OrdinalIgnoreCase)
        {
            if (string.IsNullOrWhiteSpace(str1) && string.IsNullOrWhiteSpace(str2))
                return true;

            if (string.IsNullOrWhiteSpace(str1))
                return false;

            if (string.IsNullOrWhiteSpace(str2))
                return false;

            string result1 = RemoveDiacritics(Regex.Replace(str1, symbolsRegex, string.Empty));
            string result2 = RemoveDiacritics(Regex.Replace(str2, symbolsRegex, string.Empty));
            return string.Equals(result1, result2, stringComparison);
        }

        /// <summary>
        /// Same blank rules as above, but without symbol stripping.
        /// </summary>
        public static bool EqualsWithoutDiacritics(this string str1, string str2, StringComparison stringComparison = StringComparison.OrdinalIgnoreCase)
        {
            if (string.IsNullOrWhiteSpace(str1) && string.IsNullOrWhiteSpace(str2))
                return true;

            if (string.IsNullOrWhiteSpace(str1))
                return false;

            if (string.IsNullOrWhiteSpace(str2))
                return false;

            var result1 = RemoveDiacritics(str1);
            var result2 = RemoveDiacritics(str2);
            return result1.Equals(result2, stringComparison);
        }

        /// <summary>
        /// Blank input is returned as is; other text round-trips through the ISO-8859-8 code page,
        /// so characters that page cannot hold come back as that encoding's fallback output. This
        /// differs from StringHelpers.RemoveDiacritics.
        /// </summary>
        public static string RemoveDiacritics(this string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
                return inputString;

            Encoding targetEncoding = Encoding.GetEncoding("ISO-8859-8");
            return targetEncoding.GetString(targetEncoding.GetBytes(inputString));
        }
    }
}
