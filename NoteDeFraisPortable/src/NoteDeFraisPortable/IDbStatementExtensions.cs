/*
 * Reads typed values from the current row of a SQLite statement by column name, using a
 * caller-supplied map from column names to indexes. A name that is absent from the map yields null
 * instead of an error. Each reader looks up the index and then calls the matching column accessor
 * on the supplied API. The int, long and bool readers first check for SQL NULL, so a NULL column
 * gives null rather than zero. The same map is passed to every call, so it must match the result
 * columns of the statement being read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using SQLite.Net;
using SQLite.Net.Interop;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable
{
    public static class IDbStatementExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string ReadString(this IDbStatement statement, ISQLiteApi sqliteApi, Dictionary<string, int> cols, string columnName) => cols.TryGetValue(columnName, out int index)
                ? sqliteApi.ColumnText16(statement, index)
                : null;

        /// <summary>
        /// Text that Guid.TryParse rejects, including null or empty text, gives null rather than
        /// throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Guid? ReadGuid(this IDbStatement statement, ISQLiteApi sqliteApi, Dictionary<string, int> cols, string columnName) => cols.TryGetValue(columnName, out int index)
                ? TryParseGuid(sqliteApi.ColumnText16(statement, index))
                : null;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DateTime? ReadDateTime(this IDbStatement statement,SQLiteConnection sqlConnection, ISQLiteApi sqliteApi, Dictionary<string, int> cols, string columnName)
        {
            if (!cols.TryGetValue(columnName, out int index)) return null;

            // StoreDateTimeAsTicks chooses the storage format. It is either an integer tick count
            // or text. A tick value of 0 is treated as no date, and ticks are always read back as
            // a UTC DateTime.
            if (sqlConnection.StoreDateTimeAsTicks)
            {
                var ticks = sqliteApi.ColumnInt64(statement, index);
                return ticks == 0 ? (DateTime?)null : new DateTime(ticks, DateTimeKind.Utc);
            }
            else
            {
                var text = sqliteApi.ColumnText16(statement, index);
                // Non-empty text is parsed with the invariant culture, so text that cannot be
                // parsed throws instead of returning null.
                return string.IsNullOrEmpty(text) ? (DateTime?)null :  DateTime.Parse(sqliteApi.ColumnText16(statement, index), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Only the stored value 1 counts as true. For example, 2 or -1 reads as false, and NULL
        /// reads as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool? ReadBool(this IDbStatement statement, ISQLiteApi sqliteApi, Dictionary<string, int> cols, string columnName) => cols.TryGetValue(columnName, out int index) && sqliteApi.ColumnType(statement, index) != ColType.Null
                                        ? sqliteApi.ColumnInt(statement, index) == 1
                                        : (bool?)null;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long? ReadLong(this IDbStatement statement, ISQLiteApi sqliteApi, Dictionary<string, int> cols, string columnName) => cols.TryGetValue(columnName, out int index) && sqliteApi.ColumnType(statement, index) != ColType.Null
                                        ? sqliteApi.ColumnInt64(statement, index)
                                        : (long?)null;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int? ReadInt(this IDbStatement statement, ISQLiteApi sqliteApi, Dictionary<string, int> cols, string columnName) => cols.TryGetValue(columnName, out int index) && sqliteApi.ColumnType(statement, index) != ColType.Null
                                        ? sqliteApi.ColumnInt(statement, index)
                                        : (int?)null;

        /// <summary>
        /// Any input that cannot be parsed, null included, becomes null, so callers never see a
        /// parse exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Guid? TryParseGuid(string gStr)
            => Guid.TryParse(gStr, out Guid g)
                ? g
                : (Guid?)null;
    }
}
