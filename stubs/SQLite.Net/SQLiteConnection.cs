// Stand-in for SQLite.Net (PCL) (not served here): the connection and its object-to-table calls,
// run for real on SQLitePCLRaw (e_sqlite3), with values passed as SQL parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite.Net.Interop;
using SQLitePCL;

namespace SQLite.Net
{
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadWrite = 0x2,
        Create = 0x4,
        FullMutex = 0x10000
    }

    public class SQLiteException : Exception
    {
        internal SQLiteException(string message) : base(message)
        {
        }
    }

    public interface ITraceListener
    {
        void WriteLine(string message, params object[] args);
    }

    /// <summary>
    /// One connection to a database file. Tables are named after their class (see TableMapping);
    /// Insert, Update and Delete take the table of the static type they are called with.
    /// DateTime values are stored as ticks, as they are, without kind.
    /// </summary>
    public class SQLiteConnection : IDisposable
    {
        /// <summary>
        /// Keeps each statement's prepare, steps and error message together when threads share
        /// the connection.
        /// </summary>
        private readonly object syncLock = new object();
        private sqlite3 db;

        /// <summary>
        /// The platform only hands out the low-level API to callers; the connection opens the file
        /// through SQLitePCLRaw itself.
        /// </summary>
        public SQLiteConnection(ISQLitePlatform sqlitePlatform, string databasePath, SQLiteOpenFlags openFlags)
        {
            SQLiteApi.EnsureInitialized();
            if (raw.sqlite3_open_v2(databasePath, out db, (int)openFlags, null) != raw.SQLITE_OK)
            {
                var message = raw.sqlite3_errmsg(db).utf8_to_string();
                db.Dispose();
                throw new SQLiteException("Could not open database file " + databasePath + ": " + message);
            }
            Handle = new DbHandle(db);
        }

        public IDbHandle Handle { get; private set; }

        public bool StoreDateTimeAsTicks => true;

        public ITraceListener TraceListener { get; } = new SilentTraceListener();

        /// <summary>
        /// Creates the table of T when missing; on an existing table adds the columns it lacks.
        /// Indexed columns get an index named Table_Column.
        /// </summary>
        public void CreateTable<T>()
        {
            var map = TableMapping.Get(typeof(T));
            var table = TableMapping.Quote(map.TableName);
            lock (syncLock)
            {
                var existing = ColumnNames(table);
                if (existing.Count == 0)
                    Execute("create table if not exists " + table + " (" + string.Join(", ", map.Columns.Select(c => c.Declaration)) + ")");
                else
                    foreach (var column in map.Columns.Where(c => !existing.Contains(c.Name)))
                        Execute("alter table " + table + " add column " + column.Declaration);

                foreach (var column in map.Columns.Where(c => c.IsIndexed))
                    Execute("create index if not exists " + TableMapping.Quote(map.TableName + "_" + column.Name) + " on " + table + " (" + TableMapping.Quote(column.Name) + ")");
            }
        }

        public int Insert<T>(T obj)
        {
            var map = TableMapping.Get(typeof(T));
            return Execute("insert into " + TableMapping.Quote(map.TableName)
                           + " (" + string.Join(", ", map.Columns.Select(c => TableMapping.Quote(c.Name))) + ")"
                           + " values (" + string.Join(", ", map.Columns.Select(c => "?")) + ")",
                map.Columns.Select(c => c.GetValue(obj)).ToArray());
        }

        /// <summary>
        /// Writes every column of the row whose primary key matches obj.
        /// </summary>
        public int Update<T>(T obj)
        {
            var map = TableMapping.Get(typeof(T));
            var pk = PrimaryKeyOf(map);
            var columns = map.Columns.Where(c => c != pk).ToArray();
            return Execute("update " + TableMapping.Quote(map.TableName)
                           + " set " + string.Join(", ", columns.Select(c => TableMapping.Quote(c.Name) + " = ?"))
                           + " where " + TableMapping.Quote(pk.Name) + " = ?",
                columns.Select(c => c.GetValue(obj)).Append(pk.GetValue(obj)).ToArray());
        }

        public int Delete<T>(T obj)
        {
            var map = TableMapping.Get(typeof(T));
            var pk = PrimaryKeyOf(map);
            return Execute("delete from " + TableMapping.Quote(map.TableName) + " where " + TableMapping.Quote(pk.Name) + " = ?", pk.GetValue(obj));
        }

        public int DeleteAll(Type type)
        {
            return Execute("delete from " + TableMapping.Quote(TableMapping.Get(type).TableName));
        }

        /// <summary>
        /// Runs query with args bound to its ? in order, and builds one T per row, filling the
        /// properties whose column the row has.
        /// </summary>
        public List<T> Query<T>(string query, params object[] args) where T : new()
        {
            var map = TableMapping.Get(typeof(T));
            var result = new List<T>();
            lock (syncLock)
            {
                var stmt = Prepare(query, args);
                try
                {
                    var columns = new TableMapping.Column[raw.sqlite3_column_count(stmt)];
                    for (int i = 0; i < columns.Length; i++)
                        columns[i] = map.FindColumn(raw.sqlite3_column_name(stmt, i).utf8_to_string());

                    int rc;
                    while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                    {
                        var obj = new T();
                        for (int i = 0; i < columns.Length; i++)
                        {
                            if (columns[i] != null)
                                columns[i].SetValue(obj, TableMapping.Read(stmt, i, columns[i].StoreType));
                        }
                        result.Add(obj);
                    }
                    if (rc != raw.SQLITE_DONE)
                        throw Error();
                }
                finally
                {
                    raw.sqlite3_finalize(stmt);
                }
            }
            return result;
        }

        /// <summary>
        /// Commits when action returns; rolls back and rethrows when it throws.
        /// </summary>
        public void RunInTransaction(Action action)
        {
            Execute("begin transaction");
            try
            {
                action();
                Execute("commit");
            }
            catch (Exception)
            {
                // A failed statement may already have ended the transaction.
                if (raw.sqlite3_get_autocommit(db) == 0)
                    Execute("rollback");
                throw;
            }
        }

        public void Dispose()
        {
            lock (syncLock)
            {
                db?.Dispose();
                db = null;
                Handle = null;
            }
        }

        private static TableMapping.Column PrimaryKeyOf(TableMapping map) =>
            map.PK ?? throw new NotSupportedException("Table " + map.TableName + " has no [PrimaryKey]");

        private HashSet<string> ColumnNames(string quotedTable)
        {
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var stmt = Prepare("pragma table_info(" + quotedTable + ")", new object[0]);
            try
            {
                while (raw.sqlite3_step(stmt) == raw.SQLITE_ROW)
                    names.Add(raw.sqlite3_column_text(stmt, 1).utf8_to_string());
            }
            finally
            {
                raw.sqlite3_finalize(stmt);
            }
            return names;
        }

        private int Execute(string sql, params object[] args)
        {
            lock (syncLock)
            {
                var stmt = Prepare(sql, args);
                try
                {
                    var rc = raw.sqlite3_step(stmt);
                    if (rc != raw.SQLITE_DONE && rc != raw.SQLITE_ROW)
                        throw Error();
                    return raw.sqlite3_changes(db);
                }
                finally
                {
                    raw.sqlite3_finalize(stmt);
                }
            }
        }

        private sqlite3_stmt Prepare(string sql, object[] args)
        {
            if (db == null)
                throw new ObjectDisposedException(nameof(SQLiteConnection));
            if (raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt stmt) != raw.SQLITE_OK)
                throw Error();
            try
            {
                for (int i = 0; i < args.Length; i++)
                    TableMapping.Bind(stmt, i + 1, args[i]);
            }
            catch
            {
                raw.sqlite3_finalize(stmt);
                throw;
            }
            return stmt;
        }

        private SQLiteException Error() => new SQLiteException(raw.sqlite3_errmsg(db).utf8_to_string());

        private sealed class SilentTraceListener : ITraceListener
        {
            public void WriteLine(string message, params object[] args)
            {
            }
        }
    }
}
