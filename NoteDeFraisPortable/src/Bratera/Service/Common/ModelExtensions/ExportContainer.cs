/*
 * Selects which set of invoices, missions, purchases, bookings or transactions an export draws
 * from. Each member names a filter by state, such as archived, exported, tagged or validated, or a
 * combination of these.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common.ModelExtensions
{
    public enum ExportContainer
    {
        /// <summary>
        /// Implicit values follow declaration order, from VerifiedInvoices 0 to
        /// ArchivedAndTaggedMissionsAndNotTaggedInvoices 21, so inserting a member mid-list
        /// renumbers all that follow.
        /// </summary>
        [EnumMember]
        VerifiedInvoices,
        [EnumMember]
        ApprovedMissions,
        [EnumMember]
        ExportedMissions,
        [EnumMember]
        ArchivedMissions,
        [EnumMember]
        ValidatedAndExportedMissions,
        [EnumMember]
        ExportedAndArchivedMissions,
        [EnumMember]
        NotExportedToIbizaAndArchivedMissions,
        /// <summary>
        /// Member names, including the Integarted spelling used in three of them, are what
        /// name-based serialization writes, so renaming one changes the serialized value.
        /// </summary>
        [EnumMember]
        ArchivedMissionsAndIntegartedPurchases,
        [EnumMember]
        AllMissions,
        [EnumMember]
        NotExportedToVSAAndArchivedMissions,
        [EnumMember]
        ArchivedAndNotTaggedMission,
        [EnumMember]
        NotExportedToSiebel,
        [EnumMember]
        ArchivedAndTaggedMission,
        [EnumMember]
        NotArchivedMissions,
        [EnumMember]
        ValidatedAndExportedAndNotTaggedMissions,
        [EnumMember]
        IntegartedAndTaggedPurchases,
        [EnumMember]
        IntegartedAndNotTaggedPurchases,
        [EnumMember]
        NotArchivedDraftOrRejectedMissions,
        [EnumMember]
        BookedAndNotTaggedBookings,
        [EnumMember]
        ToIntegratePurchases,
        [EnumMember]
        ValidatedAndNotTaggedTransactions,
        [EnumMember]
        ArchivedAndTaggedMissionsAndNotTaggedInvoices,
    }
}
