using System;
using System.IO;
using System.Linq;

namespace Bratera.Foundations.Globalization
{
    /// <summary>
    /// Time zone of a country, read from the system time zone database (zone.tab lists each country's zones,
    /// its main zone first).
    /// </summary>
    public static class TimeZoneHelpers
    {
        private const string ZoneTabPath = "/usr/share/zoneinfo/zone.tab";

        /// <summary>
        /// Current UTC offset in hours of the country's main time zone; 0 when the country or its zone is unknown.
        /// </summary>
        public static double GetTimeZoneOffsetFromCountryCode(string countryCode)
        {
            if (string.IsNullOrWhiteSpace(countryCode) || !File.Exists(ZoneTabPath))
                return 0;

            var zoneId = File.ReadLines(ZoneTabPath)
                .Where(line => !line.StartsWith("#"))
                .Select(line => line.Split('\t'))
                .Where(columns => columns.Length > 2 && columns[0].Equals(countryCode.Trim(), StringComparison.OrdinalIgnoreCase))
                .Select(columns => columns[2])
                .FirstOrDefault();

            if (zoneId == null || !TimeZoneInfo.TryFindSystemTimeZoneById(zoneId, out var timeZone))
                return 0;

            return timeZone.GetUtcOffset(DateTime.UtcNow).TotalHours;
        }
    }
}
