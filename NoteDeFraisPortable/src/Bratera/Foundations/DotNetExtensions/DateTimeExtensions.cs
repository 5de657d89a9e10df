using System;
using System.Globalization;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The date in the given format ("d", the short date, by default) of the given culture
        /// (the current one by default).
        /// </summary>
        public static string ToLocalizedShortDateString(this DateTime date, IFormatProvider provider = null, string format = null)
        {
            return date.ToString(format ?? "d", provider ?? CultureInfo.CurrentCulture);
        }

        public static string ToLocalizedShortDateString(this DateTime date, string format)
        {
            return date.ToLocalizedShortDateString(null, format);
        }

        /// <summary>
        /// The date read from a short date of the given culture (the current one by default); null
        /// when the text is empty or is no date.
        /// </summary>
        public static DateTime? TryFromLocalizedShortDateString(this string value, IFormatProvider provider = null)
        {
            return !string.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, provider ?? CultureInfo.CurrentCulture, DateTimeStyles.None, out var date)
                ? date
                : (DateTime?)null;
        }
    }
}
