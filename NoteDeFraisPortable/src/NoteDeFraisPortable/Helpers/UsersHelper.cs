using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Helpers
{
    public static class UsersHelper
    {
        /// <summary>
        /// Returns null when the input is null, so callers must check for null before use.
        /// </summary>
        public static Dictionary<int, DateTime?> GetSessionIds(string sessionIdsStr)
        {
            if (sessionIdsStr == null)
                return null;

            // The session string holds a JSON map from an int key to a nullable login date.
            return SerializationHelpers.FromSerializedString<Dictionary<int, DateTime?>>(sessionIdsStr, SerializationType.Json);
        }

        /// <summary>
        /// Returns null for a null string or an empty map; otherwise returns the greatest login
        /// date found.
        /// </summary>
        public static DateTime? GetLatestLoginDate(string sessionIdsStr)
        {
            var sessionIds = GetSessionIds(sessionIdsStr);

            if (sessionIds==null || !sessionIds.Any())
                return null;

            // Max ignores null values, so entries without a date never win unless all values are
            // null, in which case the result is null.
            return sessionIds.FirstOrDefault(s => s.Value == sessionIds.Values.Max()).Value;
        }

        /// <summary>
        /// Convertie une différence de durée en <see cref="UsageTimingFirstMonth"/>
        /// Dans les moments charnières (pile dans la jounée), convertie vers le plus tôt (époque)
        /// </summary>
        public static UsageTimingFirstMonth ToUsageTiming(this TimeSpan value)
        {
            // Only the whole days part of the span is compared; hours and minutes never move a
            // value into the next bracket.
            var totalDays = value.Days;

            // Don't handle out of bounds
            if (totalDays < 0 || value.Hours < 0)
            {
                // A negative span cannot be placed in any bracket.
                return UsageTimingFirstMonth.Unknown;
            }

            // Brackets: 0 to 6 days is the first week, 7 to 14 is the second week, 15 to 29 is the
            // rest of the first month, and 30 or more is past it.
            if (totalDays < 7)
            {
                return UsageTimingFirstMonth.FirstWeek;
            }

            if (totalDays < 15)
            {
                return UsageTimingFirstMonth.SecondWeek;
            }

            if (totalDays < 30)
            {
                return UsageTimingFirstMonth.SecondHalfOfFirstMonth;
            }

            return UsageTimingFirstMonth.PastFirstMonth;
        }

        /// <summary>
        /// True only when a non-administrator had the accountant flag and loses it. An accountant
        /// who is also an administrator never counts.
        /// </summary>
        public static bool WasAccountant(UserType oldUserType, UserType newUserType)
        {
            return (oldUserType & UserType.Accountant) == UserType.Accountant // Il était comptable
                   && (oldUserType & UserType.Administrator) != UserType.Administrator // Il n'est pas admin
                   && !((newUserType & UserType.Accountant) == UserType.Accountant); // et il n'est plus comptable
        }
    }
}
