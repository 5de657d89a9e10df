/*
 * Extends the cache-flag attribute with flags that ExportCachesToGetAttribute has no property for.
 * The constructor forwards 48 of its arguments by position to the base constructor and fixes the
 * remaining four base flags to false. It stores seven extra flags in properties declared here,
 * plus a second copy of the linked-advances flag. Defaults match the base: only the categories and
 * vehicles caches are on.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public class ListExportCachesToGet : ExportCachesToGetAttribute
    {
        /// <summary>
        /// The parameter order differs from the base's; for example, needAssignementVehiculeCache
        /// sits after needUsersEventsCache here but is fourth in the base. Positional arguments
        /// therefore mean different flags on the two attributes. In the base call, the three
        /// consecutive false literals fill NeedMissionsRankByArchivingDateAndTypeAndEntity,
        /// NeedAllAdvancesCache and NeedAllMissionsEventsCache, and the final one fills
        /// NeedMissionsRanksInAccountingYearByTypeAndEntityCache. Example:
        /// [ListExportCachesToGet(needProjectsCache: true)] yields categories, vehicles and
        /// projects true and everything else false.
        /// </summary>
        public ListExportCachesToGet(bool needCategoriesCache = true,
            bool needVehiclesCache = true,
            bool needProfesionalVehicleCache = false,
            bool needProjectsCache = false,
            bool needCustomFieldsCache = false,
            bool needPerdiemCache = false,
            bool needCustomFieldsValuesCache = false,
            bool needGuestsCache = false,
            bool needUserBankAccountsCache = false,
            bool needCompanyBankAccountsCache = false,
            bool needGuestsAsUsersCache = false,
            bool needManagersCache = false,
            bool needManagersWithTagsCache = false,
            bool needProjectsValidatorsCache = false,
            bool needMissionsValidationDatesCache = false,
            bool needSubmissionMissionsDatesCache = false,
            bool needCloseMissionsDatesCache = false,
            bool needExportMissionsDatesCache = false,
            bool needExportMissionsRanksInYear = false,
            bool needExportMissionsRanksInMonthByUser = false,
            bool needExportedMissionsCountInMonthByUser = false,
            bool needRulesCaches = false,
            bool needActorCaches = false,
            bool needDuplicatesCache = false,
            bool needBalancesCache = false,
            bool needLogsInvoicesCaches = false,
            bool needReviewersCache = false,
            bool needPreSubmissionMissionsDatesCache = false,
            bool needTransactionsCache = false,
            bool needTagsCaches = false,
            bool needExtendedvehiclesCahes = false,
            bool needInvoicesHistoryCaches = false,
            bool needMissionsLastValidatorDatesCache = false,
            bool needUsersEventsCache = false,
            bool needAssignementVehiculeCache = false,
            bool needOldJournalsCache = false,
            bool needMissionOrdersCache = false,
            bool needMissionOrdersWithProjectsCache = false,
            bool needParentAdvancesCache = false,
            bool needLegalStorageCache = false,
            bool needMissionsTagsCache = false,
            bool needInvoicesTagsCache = false,
            bool needMissionsRanksByTypeAndEntity = false,
            bool needAutoExportMissionsDatesCache = false,
            bool needJournalHistoryCaches = false,
            bool needUserProjectsCache = false,
            bool needVirtualCardsCache = false,
            bool needMissionsFirstValidatorCache = false,
            bool needAllReimbursementEventsCache = false,
            bool needLinkedAdvancesToInvoicesCache = false,
            bool needExtendedVehiclesOfUsersCache = false,
            bool needInvoicesLinkedToMissionOrdersCache = false,
            bool needBookingsLinkedToMissionOrdersCache = false,
            bool needIkRatesAndIkRatesAssignmentsCache = false,
            bool needTransactionFeesByOriginTransactionIdsCache = false) : base(needCategoriesCache, needVehiclesCache, needProfesionalVehicleCache, needAssignementVehiculeCache, needProjectsCache, needCustomFieldsCache, needPerdiemCache, needCustomFieldsValuesCache, needGuestsCache, needUserBankAccountsCache, needCompanyBankAccountsCache, needGuestsAsUsersCache, needManagersCache, needManagersWithTagsCache, needProjectsValidatorsCache, needMissionsValidationDatesCache, needSubmissionMissionsDatesCache, needCloseMissionsDatesCache, needExportMissionsDatesCache, needExportMissionsRanksInYear, needExportedMissionsCountInMonthByUser, needRulesCaches, needActorCaches, needDuplicatesCache, needBalancesCache, needLogsInvoicesCaches, needReviewersCache, needPreSubmissionMissionsDatesCache, needTransactionsCache, needTagsCaches, needExtendedvehiclesCahes, needInvoicesHistoryCaches, needMissionOrdersCache, needMissionOrdersWithProjectsCache, needParentAdvancesCache, needLegalStorageCache, needMissionsTagsCache, needInvoicesTagsCache, needMissionsRanksByTypeAndEntity, false, false, false, needUserProjectsCache, needVirtualCardsCache, needAllReimbursementEventsCache, needLinkedAdvancesToInvoicesCache, needExtendedVehiclesOfUsersCache, needInvoicesLinkedToMissionOrdersCache, needBookingsLinkedToMissionOrdersCache, needIkRatesAndIkRatesAssignmentsCache, needTransactionFeesByOriginTransactionIdsCache,false)
        {
            // Runs after the base constructor; these seven flags have no base counterpart and live
            // only in this class's properties.
            NeedExportMissionsRanksInMonthByUser = needExportMissionsRanksInMonthByUser;
            NeedMissionsLastValidatorDatesCache = needMissionsLastValidatorDatesCache;
            NeedMissionsFirstValidatorCache = needMissionsFirstValidatorCache;
            NeedUsersEventsCache = needUsersEventsCache;
            NeedOldJournalsCache = needOldJournalsCache;
            NeedAutoExportMissionsDatesCache = needAutoExportMissionsDatesCache;
            NeedJournalHistoryCaches = needJournalHistoryCaches;
            NeedLinkedAdvancesToInvoicesCache = needLinkedAdvancesToInvoicesCache;
        }


        /// <summary>
        /// Like the base flags, these are public and settable, so they can also be given as named
        /// attribute arguments.
        /// </summary>
        public Boolean NeedExportMissionsRanksInMonthByUser { get; set; }
        public Boolean NeedMissionsLastValidatorDatesCache { get; set; }
        public Boolean NeedMissionsFirstValidatorCache { get; set; }
        public Boolean NeedUsersEventsCache { get; set; }
        public Boolean NeedOldJournalsCache { get; set; }
        public Boolean NeedAutoExportMissionsDatesCache { get; set; }
        public Boolean NeedJournalHistoryCaches { get; set; }
        /// <summary>
        /// This property hides the base property of the same name. Both start with the same
        /// argument, but setting one afterwards, including as a named attribute argument, leaves
        /// the other unchanged. Code holding an ExportCachesToGetAttribute reference reads the base
        /// copy.
        /// </summary>
        public Boolean NeedLinkedAdvancesToInvoicesCache { get; set; }
    }
}
