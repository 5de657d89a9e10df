// Stand-in for Mono.Data.Sqlite (not served): a query's reader, handing on to the served
// Microsoft.Data.Sqlite reader it wraps.
namespace Mono.Data.Sqlite
{
    public sealed partial class SqliteDataReader
    {
        readonly Microsoft.Data.Sqlite.SqliteDataReader reader;

        public SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public bool IsDBNull(int i)
        {
            return reader.IsDBNull(i);
        }

        public string GetString(int i)
        {
            return reader.GetString(i);
        }
    }
}
