using System.Collections.Generic;
using SQLite.Net.Interop;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Reads a TagAssignment row column by column, for the raw tag assignment query of
    /// CommonLocalDataBase.
    /// </summary>
    public partial class TagAssignment : ILowLevelSqliteQueries
    {
        /// <summary>
        /// A column missing from the row, or NULL in it, leaves a non-nullable member as it is.
        /// </summary>
        public void FillFromSqliteStatement(Dictionary<string, int> columnDic, IDbStatement statement, ILocalDbContext dc)
        {
            var api = dc.SqlitePlatform.SQLiteApi;

            Id = statement.ReadGuid(api, columnDic, nameof(Id)) ?? Id;
            SyncState = (SyncState)(statement.ReadInt(api, columnDic, nameof(SyncState)) ?? (int)SyncState);

            Tags_Id = statement.ReadGuid(api, columnDic, nameof(Tags_Id)) ?? Tags_Id;
            TrackedId = statement.ReadGuid(api, columnDic, "Element_Id");
            IsActive = statement.ReadBool(api, columnDic, nameof(IsActive)) ?? IsActive;
            IsExtraField = statement.ReadBool(api, columnDic, nameof(IsExtraField));
        }
    }
}
