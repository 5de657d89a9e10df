/*
 * Holds the serializable filter set for an export. The constructor passes the invoice criteria to
 * the base filters and keeps the mission, user, pay and query criteria in its own data members.
 * NeedsUsersJoin reads the caller's user function and these criteria to decide whether the users
 * join is needed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using System;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Export variant of the invoice filters that adds mission-level criteria on top of the invoice
    /// ones.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class InvoiceFiltersForExport : InvoiceFilters
    {
        /// <summary>
        /// Leaves every export-specific criterion null, so none of them restricts the export.
        /// </summary>
        public InvoiceFiltersForExport()
            : base()
        { }

        /// <summary>
        /// The invoice criteria go to the base filters; the mission-level ones are kept here.
        /// </summary>
        public InvoiceFiltersForExport(Guid? missionId = null, Guid? categoryId = null, string invoiceNameSubString = null, DateTime? startDate = null, DateTime? endDate = null, MissionState? missionState = null, List<InvoiceState> invoiceStates = null, SyncState? syncState = null, bool? toReimburse = null, List<Guid> userIds = null, List<Guid> missionIds = null, List<Guid> invoiceIds = null, string missionNameSubString = null, string missionIdShortSubstring = null, List<MissionState> missionStates = null, DateFilterType? dateFilterType = null, string payId2 = null, string accountingPeriod = null, string luceneQuery = null)
            : base(missionId, categoryId, invoiceNameSubString, startDate, endDate, missionState, invoiceStates, syncState, toReimburse, dateFilterType: dateFilterType, invoiceIds: invoiceIds)
        {
            // Both missionId and missionIds exist: the single id goes to the base filters, while
            // the list is kept here.
            UserIds = userIds;
            MissionIds = missionIds;
            MissionNameSubString = missionNameSubString;
            MissionIdShortSubstring = missionIdShortSubstring;
            MissionStates = missionStates;
            PayId2 = payId2;
            AccountingPeriod = accountingPeriod;
            LuceneQuery = luceneQuery;
        }

        /// <summary>
        /// Each member is optional, so a serialized filter may omit it and it then keeps its
        /// default of null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<Guid> UserIds { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> MissionIds { get; set; }

        [DataMember(IsRequired = false)]
        public string MissionNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string MissionIdShortSubstring { get; set; }

        [DataMember(IsRequired = false)]
        public List<MissionState> MissionStates { get; set; }
        /// <summary>
        /// PayId2 is its own criterion, separate from OwnerPayId2, and NeedsUsersJoin checks both.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string PayId2 { get; set; }
        [DataMember(IsRequired = false)]
        public string AccountingPeriod { get; set; }

        /// <summary>
        /// Same rules as the base method, with PayId2 added as another owner criterion that forces
        /// the users join.
        /// </summary>
        public override bool NeedsUsersJoin(UserFunction? userFunction)
        {
            // A manager always gets the join, whatever criteria are set or empty.
            if (userFunction == UserFunction.Manager)
            {
                return true;
            }
            else if (!string.IsNullOrEmpty(LuceneQuery) && (LuceneQuery.Contains("UsersTable") || LuceneQuery.Contains("LoginsTable")))
            {
                // Contains here is an ordinal, case-sensitive match, so a query naming
                // "usersTable" does not match and does not force the join.
                return true;
            }
            else if (!string.IsNullOrWhiteSpace(OwnerMail)
                || !string.IsNullOrWhiteSpace(OwnerPayId)
                || !string.IsNullOrWhiteSpace(OwnerPayId2)
                || !string.IsNullOrWhiteSpace(OwnerPayId3)
                || !string.IsNullOrWhiteSpace(OwnerPayId4)
                || !string.IsNullOrWhiteSpace(OwnerPayId5)
                || !string.IsNullOrWhiteSpace(OwnerPayId6)
                || !string.IsNullOrWhiteSpace(PayId2))
            {
                // Whitespace-only values count as unset. If PayId2 is "  " and every owner field
                // is empty, the method falls through to false. If PayId2 is "A1", it returns true.
                return true;
            }
            return false;
        }
    }
}
