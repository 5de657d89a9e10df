/*
 * Fills a Project from one row of a raw SQLite query, reading each column by name through the
 * statement's read helpers. The caller provides the map from column name to index and the local
 * database context, whose platform API and Sql object the helpers need. Values are written into
 * the existing instance, so any value kept for an absent column is whatever the instance already
 * held.
 */
using System.Collections.Generic;
using SQLite.Net.Interop;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Reads a Project row column by column, for the raw project queries of CommonLocalDataBase.
    /// </summary>
    public partial class Project : ILowLevelSqliteQueries
    {
        /// <summary>
        /// A column missing from the row, or NULL in it, leaves a non-nullable member as it is.
        /// </summary>
        public void FillFromSqliteStatement(Dictionary<string, int> columnDic, IDbStatement statement, ILocalDbContext dc)
        {
            var api = dc.SqlitePlatform.SQLiteApi;

            Id = statement.ReadGuid(api, columnDic, nameof(Id)) ?? Id;
            // The current SyncState goes through int and back so the same keep-on-null fallback
            // works for the enum.
            SyncState = (SyncState)(statement.ReadInt(api, columnDic, nameof(SyncState)) ?? (int)SyncState);

            HasBillable = statement.ReadBool(api, columnDic, nameof(HasBillable)) ?? HasBillable;
            // Nullable members take the helper's result directly, with no fallback, so a missing
            // or NULL column clears any value they held.
            StartDate = statement.ReadDateTime(dc.Sql, api, columnDic, nameof(StartDate));
            EndDate = statement.ReadDateTime(dc.Sql, api, columnDic, nameof(EndDate));
            IsActive = statement.ReadBool(api, columnDic, nameof(IsActive)) ?? IsActive;
            MileageConfigurationsStr = statement.ReadString(api, columnDic, nameof(MileageConfigurationsStr));
            Address = statement.ReadString(api, columnDic, nameof(Address));
            ZipCode = statement.ReadString(api, columnDic, nameof(ZipCode));
            City = statement.ReadString(api, columnDic, nameof(City));
            IKRates_Id = statement.ReadGuid(api, columnDic, nameof(IKRates_Id));

            Name = statement.ReadString(api, columnDic, nameof(Name));
            ProjectRef = statement.ReadString(api, columnDic, nameof(ProjectRef));
            ExternalId = statement.ReadString(api, columnDic, nameof(ExternalId));
            Validator_Id = statement.ReadGuid(api, columnDic, nameof(Validator_Id));
            Reviewer_Id = statement.ReadGuid(api, columnDic, nameof(Reviewer_Id));
            ClientName = statement.ReadString(api, columnDic, nameof(ClientName));
            ForAllCompany = statement.ReadBool(api, columnDic, nameof(ForAllCompany)) ?? ForAllCompany;
            IsBillableDefaultValue = statement.ReadBool(api, columnDic, nameof(IsBillableDefaultValue));
            PayId2 = statement.ReadString(api, columnDic, nameof(PayId2));
            Currency = statement.ReadString(api, columnDic, nameof(Currency));
            ExtraData = statement.ReadString(api, columnDic, nameof(ExtraData));
            // The column is read as a long and cast to the nullable enum, so a NULL column gives a
            // null ProjectUseType.
            ProjectUseType = (DropDownUseType?)statement.ReadLong(api, columnDic, nameof(ProjectUseType));
            CategoriesIdsStr = statement.ReadString(api, columnDic, nameof(CategoriesIdsStr));
            DescriptionStr = statement.ReadString(api, columnDic, nameof(DescriptionStr));
        }
    }
}
