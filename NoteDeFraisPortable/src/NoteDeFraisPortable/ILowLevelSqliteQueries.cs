using SQLite.Net;
using SQLite.Net.Interop;
using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable
{
    /// <summary>
    /// Object representing an sqlite database
    /// </summary>
    public interface ILowLevelSqliteQueries
    {
        /// <summary>
        /// columnDic maps a column name to its index in the statement; read the current row before
        /// the statement moves to the next.
        /// </summary>
        void FillFromSqliteStatement(Dictionary<string, int> columnDic, IDbStatement statement, ILocalDbContext dc);
    }
}
