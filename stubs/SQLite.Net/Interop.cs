// Stand-in for SQLite.Net (PCL) (not served here): the low-level types of SQLite.Net.Interop.
namespace SQLite.Net.Interop
{
    /// <summary>
    /// Platform object that hands out the low-level API.
    /// </summary>
    public interface ISQLitePlatform
    {
        ISQLiteApi SQLiteApi { get; }
    }

    /// <summary>
    /// Low-level statement calls, for queries read column by column.
    /// </summary>
    public interface ISQLiteApi
    {
        IDbStatement Prepare2(IDbHandle db, string query);
        Result Step(IDbStatement stmt);
        Result Finalize(IDbStatement stmt);
        int ColumnCount(IDbStatement stmt);
        string ColumnName16(IDbStatement stmt, int index);
        ColType ColumnType(IDbStatement stmt, int index);
        string ColumnText16(IDbStatement stmt, int index);
        int ColumnInt(IDbStatement stmt, int index);
        long ColumnInt64(IDbStatement stmt, int index);
    }

    /// <summary>
    /// An open database connection.
    /// </summary>
    public interface IDbHandle
    {
    }

    /// <summary>
    /// A prepared statement.
    /// </summary>
    public interface IDbStatement
    {
    }

    /// <summary>
    /// SQLite result codes; other codes come through as their number.
    /// </summary>
    public enum Result
    {
        OK = 0,
        Row = 100,
        Done = 101
    }

    /// <summary>
    /// SQLite storage class of a column value.
    /// </summary>
    public enum ColType
    {
        Integer = 1,
        Float = 2,
        Text = 3,
        Blob = 4,
        Null = 5
    }
}
