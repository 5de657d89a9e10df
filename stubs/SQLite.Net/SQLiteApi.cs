// Stand-in for SQLite.Net (PCL) (not served here): the low-level API, handed on to SQLitePCLRaw.
using SQLitePCL;

namespace SQLite.Net.Interop
{
    internal sealed class DbHandle : IDbHandle
    {
        public DbHandle(sqlite3 db)
        {
            Db = db;
        }

        public sqlite3 Db { get; }
    }

    internal sealed class DbStatement : IDbStatement
    {
        public DbStatement(sqlite3_stmt stmt)
        {
            Stmt = stmt;
        }

        public sqlite3_stmt Stmt { get; }
    }

    internal sealed class SQLiteApi : ISQLiteApi
    {
        static SQLiteApi()
        {
            Batteries_V2.Init();
        }

        /// <summary>
        /// Runs the static constructor, which loads the native library once.
        /// </summary>
        internal static void EnsureInitialized()
        {
        }

        public IDbStatement Prepare2(IDbHandle db, string query)
        {
            var handle = ((DbHandle)db).Db;
            if (raw.sqlite3_prepare_v2(handle, query, out sqlite3_stmt stmt) != raw.SQLITE_OK)
                throw new SQLiteException(raw.sqlite3_errmsg(handle).utf8_to_string());
            return new DbStatement(stmt);
        }

        /// <summary>
        /// A failing step gives its SQLite code as an unnamed Result number here, because the
        /// Result enum in this stub names only OK, Row and Done, unlike SQLite.Net's, which names
        /// each SQLite result code.
        /// </summary>
        public Result Step(IDbStatement stmt) => (Result)raw.sqlite3_step(Raw(stmt));

        public Result Finalize(IDbStatement stmt) => (Result)raw.sqlite3_finalize(Raw(stmt));

        public int ColumnCount(IDbStatement stmt) => raw.sqlite3_column_count(Raw(stmt));

        public string ColumnName16(IDbStatement stmt, int index) => raw.sqlite3_column_name(Raw(stmt), index).utf8_to_string();

        public ColType ColumnType(IDbStatement stmt, int index) => (ColType)raw.sqlite3_column_type(Raw(stmt), index);

        public string ColumnText16(IDbStatement stmt, int index) => raw.sqlite3_column_text(Raw(stmt), index).utf8_to_string();

        public int ColumnInt(IDbStatement stmt, int index) => raw.sqlite3_column_int(Raw(stmt), index);

        public long ColumnInt64(IDbStatement stmt, int index) => raw.sqlite3_column_int64(Raw(stmt), index);

        private static sqlite3_stmt Raw(IDbStatement stmt) => ((DbStatement)stmt).Stmt;
    }
}
