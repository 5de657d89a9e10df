using System;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class DateTimeExtension
    {
        /// <summary>
        /// Shifts a stored UTC date by the element's UTC offset in hours (as Helpers.GetDateUtcOffset
        /// gives it). A null date stays null; a null offset leaves the date as it is.
        /// </summary>
        public static DateTime? GetDateWithOffset(this DateTime? date, double? utcOffset)
        {
            return date?.AddHours(utcOffset ?? 0d);
        }
    }
}
