/*
 * An attribute holding one on/off flag per data cache, telling which caches an export needs
 * loaded. Every flag is an optional constructor argument, so a usage names only the flags it
 * changes. Categories and vehicles default to on and all others to off. Each argument is copied
 * into exactly one property. ListExportCachesToGet passes its values into this constructor by
 * position, so the parameter order here is part of that contract.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// No AttributeUsage is declared, so the C# defaults apply: any target, one instance per
    /// target, and Inherited true. Because ListExportCachesToGet derives from this class, a
    /// reflection lookup for this attribute type also matches that subclass.
    /// </summary>
    public class ExportCachesToGetAttribute : Attribute
    {
        /// <summary>
        /// Order matters: ListExportCachesToGet calls this constructor positionally, and since
        /// every parameter is bool, inserting, removing or reordering one silently shifts the later
        /// flags in that call without a compile error. Example: [ExportCachesToGet] with no
        /// arguments gives NeedCategoriesCache and NeedVehiclesCache true and the other fifty flags
        /// false. [ExportCachesToGet(needCategoriesCache: false, needProjectsCache: true)] gives
        /// only vehicles and projects true.
        /// </summary>
        public ExportCachesToGetAttribute(bool needCategoriesCache = true,
            bool needVehiclesCache = true,
            bool needProfesionalVehicleCache = false,
            bool needAssignementVehiculeCache = false,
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
            bool needMissionOrdersCache = false,
            bool needMissionOrdersWithProjectsCache = false,
            bool needParentAdvancesCache = false,
            bool needLegalstorageCaches = false,
            bool needMissionsTagsCaches = false,
            bool needInvoicesTagsCache = false,
            bool needMissionsRanksByTypeAndEntity = false,
            bool needMissionsRankByArchivingDateAndTypeAndEntity = false,
            bool needAllAdvancesByUsersCache = false,
            bool needAllMissionsEventsCache = false,
            bool needUserProjectsCache = false,
            bool needVirtualCardsCache = false,
            bool needAllReimbursementEventsCache = false,
            bool needLinkedAdvancesToInvoicesCache = false,
            bool needExtendedVehiclesOfUsersCache = false,
            bool needInvoicesLinkedToMissionOrdersCache = false,
            bool needBookingsLinkedToMissionOrdersCache = false,
            bool needIkRatesAndIkRatesAssignmentsCache = false,
            bool needTransactionFeesByOriginTransactionIdsCache = false,
            bool needMissionsRanksInAccountingYearByTypeAndEntity = false

            )
        {
            // Assignments do not follow the parameter order; each of the 52 parameters lands in
            // exactly one property. Adding a flag therefore needs a parameter, an assignment, a
            // property and a matching argument in ListExportCachesToGet's base call.
            NeedActorCaches = needActorCaches;
            NeedCategoriesCache = needCategoriesCache;
            NeedVehiclesCache = needVehiclesCache;
            NeedProfesionalVehicleCache = needProfesionalVehicleCache;
            NeedAssignementVehiculeCache = needAssignementVehiculeCache;
            NeedProjectsCache = needProjectsCache;
            NeedCustomFieldsCache = needCustomFieldsCache;
            NeedPerdiemCache = needPerdiemCache;
            NeedUserProjectsCache = needUserProjectsCache;
            NeedCustomFieldsValuesCache = needCustomFieldsValuesCache;
            NeedGuestsCache = needGuestsCache;
            NeedUserBankAccountsCache = needUserBankAccountsCache;
            NeedCompanyBankAccountsCache = needCompanyBankAccountsCache;
            NeedGuestsAsUsersCache = needGuestsAsUsersCache;
            NeedManagersCache = needManagersCache;
            NeedManagersWithTagsCache = needManagersWithTagsCache ;
            NeedMissionsValidationDatesCache = needMissionsValidationDatesCache;
            NeedSubmissionMissionsDatesCache = needSubmissionMissionsDatesCache;
            NeedCloseMissionsDatesCache = needCloseMissionsDatesCache;
            NeedExportMissionsDatesCache = needExportMissionsDatesCache;
            NeedProjectsValidatorsCache = needProjectsValidatorsCache;
            NeedExportMissionsRanksInYear = needExportMissionsRanksInYear;
            NeedMissionsRanksByTypeAndEntity = needMissionsRanksByTypeAndEntity;
            NeedReviewersCache = needReviewersCache;
            NeedRulesCaches = needRulesCaches;
            // The parameter name is singular (needDuplicatesCache), while the property is
            // NeedDuplicatesCaches.
            NeedDuplicatesCaches = needDuplicatesCache;
            NeedLogsInvoicesCaches = needLogsInvoicesCaches;
            NeedBalancesCache = needBalancesCache;
            NeedPreSubmissionMissionsDatesCache = needPreSubmissionMissionsDatesCache;
            NeedTagsCaches = needTagsCaches;
            NeedTransactionsCache = needTransactionsCache;
            NeedExtendedvehiclesCahes = needExtendedvehiclesCahes;
            NeedInvoicesHistoryCaches = needInvoicesHistoryCaches;
            NeedMissionOrdersCache = needMissionOrdersCache;
            NeedMissionOrdersWithProjectsCache = needMissionOrdersWithProjectsCache;
            NeedParentAdvancesCache = needParentAdvancesCache;
            NeedLegalstorageCaches = needLegalstorageCaches;
            NeedMissionsTagsCaches = needMissionsTagsCaches;
            NeedInvoicesTagsCache = needInvoicesTagsCache;
            NeedExportedMissionsCountInMonthByUser = needExportedMissionsCountInMonthByUser;
            NeedMissionsRankByArchivingDateAndTypeAndEntity = needMissionsRankByArchivingDateAndTypeAndEntity;
            // Fed by needAllAdvancesByUsersCache; the property name drops the ByUsers part.
            // ListExportCachesToGet always passes a literal false in this position.
            NeedAllAdvancesCache = needAllAdvancesByUsersCache;
            NeedAllMissionsEventsCache = needAllMissionsEventsCache;
            NeedVirtualCardsCache = needVirtualCardsCache;
            NeedAllReimbursementEventsCache = needAllReimbursementEventsCache;
            NeedLinkedAdvancesToInvoicesCache = needLinkedAdvancesToInvoicesCache;
            NeedExtendedVehiclesOfUsersCache = needExtendedVehiclesOfUsersCache;
            NeedInvoicesLinkedToMissionOrdersCache = needInvoicesLinkedToMissionOrdersCache;
            NeedBookingsLinkedToMissionOrdersCache = needBookingsLinkedToMissionOrdersCache;
            NeedIkRatesAndIkRatesAssignmentsCache = needIkRatesAndIkRatesAssignmentsCache;
            NeedTransactionFeesByOriginTransactionIdsCache = needTransactionFeesByOriginTransactionIdsCache;
            // Fed by the last parameter, whose name lacks the Cache suffix the property has.
            // ListExportCachesToGet passes a literal false there, so that subclass cannot enable
            // it through its constructor.
            NeedMissionsRanksInAccountingYearByTypeAndEntityCache = needMissionsRanksInAccountingYearByTypeAndEntity;
        }


        /// <summary>
        /// All 52 flags are public read-write auto-properties with no validation. Besides the
        /// constructor, they can be set as named arguments where the attribute is applied, for
        /// example [ExportCachesToGet(NeedTagsCaches = true)], or changed later on an instance.
        /// </summary>
        public Boolean NeedInvoicesLinkedToMissionOrdersCache { get; set; }
        public Boolean NeedBookingsLinkedToMissionOrdersCache { get; set; }
        public Boolean NeedTransactionsCache { get; set; }
        public Boolean NeedVirtualCardsCache { get; set; }
        /// <summary>
        /// This flag and NeedVehiclesCache are the only two whose constructor default is true; a
        /// usage needing neither must pass false for both.
        /// </summary>
        public Boolean NeedCategoriesCache { get; set; }
        public Boolean NeedVehiclesCache { get; set; }
        public Boolean NeedProfesionalVehicleCache { get; set; }
        public Boolean NeedAssignementVehiculeCache { get; set; }
        public Boolean NeedProjectsCache { get; set; }
        public Boolean NeedUserProjectsCache { get; set; }
        public Boolean NeedCustomFieldsCache { get; set; }
        public Boolean NeedCustomFieldsValuesCache { get; set; }
        public Boolean NeedGuestsCache { get; set; }
        public Boolean NeedUserBankAccountsCache { get; set; }
        public Boolean NeedCompanyBankAccountsCache { get; set; }
        public Boolean NeedGuestsAsUsersCache { get; set; }
        public Boolean NeedBalancesCache { get; set; }
        public Boolean NeedManagersCache { get; set; }
        public Boolean NeedManagersWithTagsCache { get; set; }
        public Boolean NeedProjectsValidatorsCache { get; set; }
        public Boolean NeedMissionsValidationDatesCache { get; set; }
        public Boolean NeedSubmissionMissionsDatesCache { get; set; }
        public Boolean NeedPreSubmissionMissionsDatesCache { get; set; }
        public Boolean NeedCloseMissionsDatesCache { get; set; }
        public Boolean NeedExportMissionsDatesCache { get; set; }
        public Boolean NeedExportMissionsRanksInYear { get; set; }
        public Boolean NeedMissionsRanksByTypeAndEntity { get; set; }
        public Boolean NeedMissionsRanksInAccountingYearByTypeAndEntityCache { get; set; }
        public Boolean NeedMissionsRankByArchivingDateAndTypeAndEntity { get; set; }
        public Boolean NeedExportedMissionsCountInMonthByUser { get; set; }
        public Boolean NeedReviewersCache { get; set; }
        public Boolean NeedActorCaches { get; set; }
        public Boolean NeedRulesCaches { get; set; }
        public Boolean NeedLogsInvoicesCaches { get; set; }
        public Boolean NeedDuplicatesCaches { get; set; }
        public Boolean NeedTagsCaches { get; set; }

        /// <summary>
        /// The property keeps the parameter's exact spelling, so searches for it must use that same
        /// spelling.
        /// </summary>
        public Boolean NeedExtendedvehiclesCahes { get; set; }
        public Boolean NeedInvoicesHistoryCaches { get; set; }
        public Boolean NeedMissionOrdersCache { get; set; }
        public Boolean NeedMissionOrdersWithProjectsCache { get; set; }
        public Boolean NeedParentAdvancesCache { get; set; }
        public Boolean NeedLegalstorageCaches { get; set; }
        public Boolean NeedMissionsTagsCaches { get; set; }
        public Boolean NeedInvoicesTagsCache { get; set; }
        /// <summary>
        /// The name differs from its constructor parameter needAllAdvancesByUsersCache.
        /// </summary>
        public Boolean NeedAllAdvancesCache { get; set; }
        public Boolean NeedAllMissionsEventsCache { get; set; }
        public Boolean NeedPerdiemCache { get; set; }
        public Boolean NeedAllReimbursementEventsCache { get; set; }
        public Boolean NeedLinkedAdvancesToInvoicesCache { get; set; }
        public Boolean NeedExtendedVehiclesOfUsersCache { get; set; }
        public Boolean NeedIkRatesAndIkRatesAssignmentsCache { get; set; }
        public Boolean NeedTransactionFeesByOriginTransactionIdsCache { get; set; }

    }
}
