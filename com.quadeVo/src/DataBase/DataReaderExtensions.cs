/*
 * Adds a reader helper that gives null for a database NULL column instead of reading it as a
 * string.
 */
using System.Text;
using Mono.Data.Sqlite;

namespace com.quadeVo.DataBase
{
    public static class DataReaderExtensions
    {
        public static string GetNullableString(this SqliteDataReader reader, int columnId) =>
            reader.IsDBNull(columnId) ? null : reader.GetString(columnId);
    }
}
