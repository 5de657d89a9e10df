/*
 * Joins a company's stored fields with its per-category sync version counters in one mutable
 * object. The counters are advanced only through the GetNext methods, either called directly or
 * picked by element type in GetElementNextSyncVersion, and each advance also raises a matching
 * in-memory flag. The usual sequence is to build the object from a company and its sync version
 * source, advance whichever counters the changed elements need, and then read Updated to see
 * whether anything moved. Counters and flags live on the instance, so every advance on one object
 * is visible to all code holding that reference.
 */
using System;
using NoteDeFraisPortable.Model;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Company record joined with its per-category sync version counters. The counters and their
    /// "Updated" flags are marked IgnoreDataMember, so they stay out of data-contract serialization
    /// of the company.
    /// </summary>
    public class CompanyWithSyncVersions : CompanyInDb, ICompanySyncVersion
    {
        /// <summary>
        /// Leaves every counter at 0 and every flag false, so the first GetNext call on any counter
        /// returns 1 and Updated stays false until such a call.
        /// </summary>
        public CompanyWithSyncVersions()
        {
        }

        /// <summary>
        /// Builds the combined record field by field. Any property added to CompanyInDb or to the
        /// sync version source must also be copied here, or it stays at its default value.
        /// </summary>
        public CompanyWithSyncVersions(CompanyInDb company, CompanySyncVersion companySyncVersion)
        {
            // Both arguments are dereferenced without a null check, so a null company fails on
            // this first line, and a null companySyncVersion fails at the first counter copy after
            // every company field has been set. No flag is set here, so a freshly built object
            // reports Updated as false.
            Id = company.Id;
            Name = company.Name;
            Description = company.Description;
            CompanyType = company.CompanyType;
            Address = company.Address;
            Mail = company.Mail;
            Logo = company.Logo;
            PhoneNumber = company.PhoneNumber;
            FaxNumber = company.FaxNumber;
            DateCreation = company.DateCreation;
            CountryCode = company.CountryCode;
            City = company.City;
            ZipCode = company.ZipCode;
            AccountingYearClosure = company.AccountingYearClosure;
            SchemaVersion = company.SchemaVersion;
            CanSubmit = company.CanSubmit;
            IsTest = company.IsTest;
            Currency = company.Currency;
            AutomaticRenew = company.AutomaticRenew;
            IsPayAsYouGo = company.IsPayAsYouGo;
            VatCode = company.VatCode;
            RcsCode = company.RcsCode;
            SocialReason = company.SocialReason;
            ClientCode = company.ClientCode;
            Partner_Id = company.Partner_Id;
            CreatedBy = company.CreatedBy;
            MileageConfigurationsStr = company.MileageConfigurationsStr;
            PerDiemConfigurationsStr = company.PerDiemConfigurationsStr;
            SubscriptionConfigurationsStr = company.SubscriptionConfigurationsStr;
            ConfigurationSettingsStr = company.ConfigurationSettingsStr;
            SignupSource = company.SignupSource;
            PrepaidUsers = company.PrepaidUsers;
            AutoNdfConfigurationStr = company.AutoNdfConfigurationStr;
            LastAutoNdfDate = company.LastAutoNdfDate;
            StartIdShort = company.StartIdShort;
            StartInvoiceIdShort = company.StartInvoiceIdShort;
            LastAutoExportDate = company.LastAutoExportDate;
            LastAutoImportDate = company.LastAutoImportDate;
            AccountsSettingsStr = company.AccountsSettingsStr;
            AccountingModel_Id = company.AccountingModel_Id;
            VirtualPaymentConfigStr = company.VirtualPaymentConfigStr;
            RelaunchValidatorsConfigurationStr = company.RelaunchValidatorsConfigurationStr;
            VatCodesStr = company.VatCodesStr;
            TechnicalMail = company.TechnicalMail;
            CompanySize = company.CompanySize;
            Siren = company.Siren;
            ImplemDetailsStr = company.ImplemDetailsStr;
            WhiteListIPs = company.WhiteListIPs;
            FieldsConfigurationsStr = company.FieldsConfigurationsStr;
            IsTakenInChargeByPartner = company.IsTakenInChargeByPartner;
            SocieteInfoId = company.SocieteInfoId;
            CompanyIntercomId = company.CompanyIntercomId;
            DefautBillingPaymentDetailsStr = company.DefautBillingPaymentDetailsStr;
            Referral_Id = company.Referral_Id;

            // Sync counters come from companySyncVersion. The company fields around them come from
            // company.
            CategoriesSyncVersion = companySyncVersion.CategoriesSyncVersion;
            // CompanyConfigSyncVersion is loaded like the other counters, but since
            // GetElementNextSyncVersion has no case for it, only a direct call to
            // GetNextCompanyConfigSyncVersion ever advances it.
            CompanyConfigSyncVersion = companySyncVersion.CompanyConfigSyncVersion;
            RulesSyncVersion = companySyncVersion.RulesSyncVersion;
            CustomFieldsSyncVersion = companySyncVersion.CustomFieldsSyncVersion;
            CustomFieldValuesSyncVersion = companySyncVersion.CustomFieldValuesSyncVersion;
            ContactsSyncVersion = companySyncVersion.ContactsSyncVersion;
            ContactCompaniesSyncVersion = companySyncVersion.ContactCompaniesSyncVersion;
            TagsSyncVersion = companySyncVersion.TagsSyncVersion;
            TagAssignmentSyncVersion = companySyncVersion.TagAssignmentSyncVersion;
            VehiclesSyncVersion = companySyncVersion.VehiclesSyncVersion;
            PaymentWalletStr = company.PaymentWalletStr;
            CompanyIndustry = company.CompanyIndustry;
            FieldsPositionsStr = company.FieldsPositionsStr;
            // FieldsPositionsSyncVersion is loaded here too, and like the company config counter
            // it moves only through its own GetNext method, never through the element type
            // dispatch.
            FieldsPositionsSyncVersion = companySyncVersion.FieldsPositionsSyncVersion;
	        IkRatesAssignmentsSyncVersion = companySyncVersion.IkRatesAssignmentsSyncVersion;
            AbsencesSyncVersion = companySyncVersion.AbsencesSyncVersion;
            Environment = company.Environment;
            StripeCustomerId = company.StripeCustomerId;
        }

        /// <summary>
        /// Counters are long values starting from whatever the sync version source held. Because
        /// they are excluded from data-contract serialization, deserializing this object that way
        /// leaves them at 0 rather than at their stored values.
        /// </summary>
        [IgnoreDataMember]
        public long CategoriesSyncVersion { get; set; }

        [IgnoreDataMember]
        public long CompanyConfigSyncVersion { get; set; }

        [IgnoreDataMember]
        public long RulesSyncVersion { get; set; }

        [IgnoreDataMember]
        public long CustomFieldsSyncVersion { get; set; }

        [IgnoreDataMember]
        public long CustomFieldValuesSyncVersion { get; set; }

        [IgnoreDataMember]
        public long ContactsSyncVersion { get; set; }

        [IgnoreDataMember]
        public long ContactCompaniesSyncVersion { get; set; }

        [IgnoreDataMember]
        public long TagsSyncVersion { get; set; }

        [IgnoreDataMember]
        public long VehiclesSyncVersion { get; set; }

        [IgnoreDataMember]
        public long TagAssignmentSyncVersion { get; set; }

        [IgnoreDataMember]
        public long FieldsPositionsSyncVersion { get; set; }

        [IgnoreDataMember]
        public long IkRatesAssignmentsSyncVersion { get; set; }

        [IgnoreDataMember]
        public long AbsencesSyncVersion { get; set; }

        /// <summary>
        /// The "Updated" flags are NotPersisted. They only record, in memory, which counters
        /// changed since this object was built.
        /// </summary>
        [IgnoreDataMember]
        [NotPersisted]
        public bool CategoriesSyncVersionUpdated { get; set; }

        /// <summary>
        /// Inside this class, flags are only ever set to true, never reset. Once a counter is
        /// advanced, Updated stays true for the life of the object unless a caller clears the flag
        /// through its public setter.
        /// </summary>
        [IgnoreDataMember]
        [NotPersisted]
        public bool CompanyConfigSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool RulesSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool VehiclesSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool CustomFieldsSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool CustomFieldValuesSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool ContactsSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool ContactCompaniesSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool TagsSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool TagAssignmentSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool FieldsPositionsSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool IkRatesAssignmentsSyncVersionUpdated { get; set; }

        [IgnoreDataMember]
        [NotPersisted]
        public bool AbsencesSyncVersionUpdated { get; set; }

        /// <summary>
        /// True when any counter has been advanced. Callers can use it to decide whether the sync
        /// versions need saving. A new counter must be added to this expression as well.
        /// </summary>
        [IgnoreDataMember]
        public bool Updated => CategoriesSyncVersionUpdated || CompanyConfigSyncVersionUpdated || RulesSyncVersionUpdated || CustomFieldsSyncVersionUpdated || CustomFieldValuesSyncVersionUpdated || ContactsSyncVersionUpdated || ContactCompaniesSyncVersionUpdated || TagsSyncVersionUpdated || TagAssignmentSyncVersionUpdated || VehiclesSyncVersionUpdated || FieldsPositionsSyncVersionUpdated || IkRatesAssignmentsSyncVersionUpdated || AbsencesSyncVersionUpdated;

        /// <summary>
        /// Each GetNext method follows the same order: increment the counter, set its flag, then
        /// return the new value. Starting from 41, for example, it returns 42 and marks that
        /// category as changed. Calling it twice yields two distinct versions.
        /// </summary>
        public long GetNextCategoriesSyncVersion()
        {
            // The increment comes before the return, so the value handed out is always one above
            // the loaded value, never the loaded value itself. In the default unchecked context,
            // long.MaxValue would wrap to long.MinValue.
            CategoriesSyncVersion++;
            CategoriesSyncVersionUpdated = true;
            return CategoriesSyncVersion;
        }

        public long GetNextCompanyConfigSyncVersion()
        {
            // Advanced only by direct calls. With a loaded value of 0, the first call returns 1
            // and makes Updated true.
            CompanyConfigSyncVersion++;
            CompanyConfigSyncVersionUpdated = true;
            return CompanyConfigSyncVersion;
        }

        public long GetNextRulesSyncVersion()
        {
            // Reached through GetElementNextSyncVersion for ElementType.Rule, or by calling it
            // directly.
            RulesSyncVersion++;
            RulesSyncVersionUpdated = true;
            return RulesSyncVersion;
        }

        public long GetNextVehiclesSyncVersion()
        {
            // Reached through GetElementNextSyncVersion for ElementType.Vehicle.
            VehiclesSyncVersion++;
            VehiclesSyncVersionUpdated = true;
            return VehiclesSyncVersion;
        }

        public long GetNextCustomFieldsSyncVersion()
        {
            // This counter belongs to custom field definitions and is separate from the counter
            // shared by values and projects.
            CustomFieldsSyncVersion++;
            CustomFieldsSyncVersionUpdated = true;
            return CustomFieldsSyncVersion;
        }

        public long GetNextCustomFieldValuesSyncVersion()
        {
            // Shared by ElementType.CustomFieldValue and ElementType.Project, so the versions it
            // returns are interleaved between both kinds of element.
            CustomFieldValuesSyncVersion++;
            CustomFieldValuesSyncVersionUpdated = true;
            return CustomFieldValuesSyncVersion;
        }

        public long GetNextContactsSyncVersion()
        {
            // Reached for ElementType.Contact. Contacts and company contacts keep separate
            // counters.
            ContactsSyncVersion++;
            ContactsSyncVersionUpdated = true;
            return ContactsSyncVersion;
        }

        public long GetNextContactCompaniesSyncVersion()
        {
            // Reached for ElementType.CompanyContact. It advances independently of
            // ContactsSyncVersion.
            ContactCompaniesSyncVersion++;
            ContactCompaniesSyncVersionUpdated = true;
            return ContactCompaniesSyncVersion;
        }

        public long GetNextTagsSyncVersion()
        {
            // Reached for ElementType.Tag. Tag assignments use their own counter, so advancing
            // tags leaves TagAssignmentSyncVersion untouched.
            TagsSyncVersion++;
            TagsSyncVersionUpdated = true;
            return TagsSyncVersion;
        }

        public long GetNextTagAssingmentSyncVersion()
        {
            // Reached for ElementType.TagAssignment under this method name.
            TagAssignmentSyncVersion++;
            TagAssignmentSyncVersionUpdated = true;
            return TagAssignmentSyncVersion;
        }

        public long GetNextFieldsPositionSyncVersion()
        {
            // No ElementType maps here, so a caller must call this method by name to advance the
            // fields positions counter.
            FieldsPositionsSyncVersion++;
            FieldsPositionsSyncVersionUpdated = true;
            return FieldsPositionsSyncVersion;
        }

        public long GetNextIkRatesAssignmentsSyncVersion()
        {
            // Reached for ElementType.IkRatesAssignments.
            IkRatesAssignmentsSyncVersion++;
            IkRatesAssignmentsSyncVersionUpdated = true;
            return IkRatesAssignmentsSyncVersion;
        }

        public long GetNextAbsencesSyncVersion()
        {
            // Reached for ElementType.Absence, the last case in the dispatch below.
            AbsencesSyncVersion++;
            AbsencesSyncVersionUpdated = true;
            return AbsencesSyncVersion;
        }
        
        /// <summary>
        /// Maps an element type to the counter it advances. Project and CustomFieldValue share the
        /// custom field values counter. CompanyConfig and FieldsPositions have no case here. Any
        /// type not listed throws NotImplementedException rather than returning a version.
        /// </summary>
        public long GetElementNextSyncVersion(ElementType elementType)
        {
            // Each case returns straight from its GetNext call, so exactly one counter and one
            // flag change per successful call.
            switch (elementType)
            {
                case ElementType.Category:
                    return GetNextCategoriesSyncVersion();

                case ElementType.Rule:
                    return GetNextRulesSyncVersion();

                case ElementType.Contact:
                    return GetNextContactsSyncVersion();

                case ElementType.CompanyContact:
                    return GetNextContactCompaniesSyncVersion();

                case ElementType.CustomField:
                    return GetNextCustomFieldsSyncVersion();

                // Projects are versioned on the same counter as custom field values.
                case ElementType.Project:
                // Example: with CustomFieldValuesSyncVersion at 7, a Project call returns 8 and
                // sets CustomFieldValuesSyncVersionUpdated, and a following CustomFieldValue call
                // returns 9.
                case ElementType.CustomFieldValue:
                    return GetNextCustomFieldValuesSyncVersion();
                case ElementType.Tag:
                    return GetNextTagsSyncVersion();
                case ElementType.TagAssignment:
                    return GetNextTagAssingmentSyncVersion();
                case ElementType.Vehicle:
                    return GetNextVehiclesSyncVersion();
                case ElementType.IkRatesAssignments:
                    return GetNextIkRatesAssignmentsSyncVersion();
                case ElementType.Absence:
                    return GetNextAbsencesSyncVersion();
                default:
                    // This branch runs before any counter is touched, so on this exception every
                    // counter and flag keeps its prior value and Updated is unaffected.
                    throw new NotImplementedException();
            }
        }
    }
}
