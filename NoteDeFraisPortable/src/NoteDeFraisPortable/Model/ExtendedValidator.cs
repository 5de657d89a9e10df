/*
 * A Validator subtype carrying the validator's mail, pay id, names and assigned rules, with import
 * and export column metadata on several members. The long constructor sets the identity,
 * threshold, names, skip conditions and rule assignments. The short one sets only the amount, mail
 * and skip conditions, so FullName then falls back to the mail. Clone builds a new instance field
 * by field, copying AssignedRules through serialization and RulesIdsToAssign into a new list, so
 * changing those collections on the clone leaves the original's collections as they were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model.Integrations.Imports;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
    public class ExtendedValidator : Validator
    {
        public ExtendedValidator() : base() { }

        public ExtendedValidator(Guid validatorId, decimal minimumAmount, string mail, string firstName, string lastName, ValidatorSkipConditions skipConditions = ValidatorSkipConditions.None,
            List<Guid> assignedRulesIds = null, List<Rule> assignedRules = null)
        {
            this.Validator_Id = validatorId;
            this.MinimumAmount = minimumAmount;
            this.Mail = mail;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.SkipConditions = skipConditions;
            this.RulesIdsToAssign = assignedRulesIds;
            this.AssignedRules = assignedRules;
        }

        /// <summary>
        /// Validator_Id, names and rule assignments keep their defaults, and FullName gives the
        /// mail's part before '@'.
        /// </summary>
        public ExtendedValidator(decimal minimumAmount, string mail, ValidatorSkipConditions skipConditions = ValidatorSkipConditions.None)
        {
            this.MinimumAmount = minimumAmount;
            this.Mail = mail;
            this.SkipConditions = skipConditions;
        }

        /// <summary>
        /// Mail and PayId are both import columns and export columns, in export positions 1 and 2.
        /// AssignedRulesExternalIds is position 5.
        /// </summary>
        [DataMember, ColumnSettings(ImportColumnType.Mail, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Object.AdditionalValidatorMail0", "ValidatorMail-", "Integration.Object.AdditionalValidatorMail", DescriptionKey = "GenExport.Project.AdditionalValidatorMail0.Description"), ExportableProperty("Integration.Object.AdditionalValidatorMail0", 1, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string Mail { get; set; }

        [DataMember, ColumnSettings(ImportColumnType.String, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Object.AdditionalValidatorPayId0", "ValidatorPayId-", "Integration.Object.AdditionalValidatorPayId", DescriptionKey = "GenExport.Project.AdditionalValidatorSerialNumber0.Description"), ExportableProperty("Integration.Object.AdditionalValidatorPayId0", 2, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public string PayId { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<Rule> AssignedRules { get; set; }

        /// <summary>
        /// Worked out from AssignedRules on each read, with no setter. It is null when
        /// AssignedRules is null, and a rule without an ExternalId adds a null entry.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false), ColumnSettings(ImportColumnType.String, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "Integration.Object.AdditionalValidatorRulesExternalIdToAssign0", "RulesExternalIdsToAssign-", "Integration.Object.AdditionalValidatorRulesExternalIdToAssign", DescriptionKey = "GenExport.Project.AdditionalValidatorRulesKey0.Description"), ExportableProperty("Integration.Object.AdditionalValidatorRulesExternalIdToAssign0", 5, false, PlatformTypes.Backend | PlatformTypes.Web)]
        public List<string> AssignedRulesExternalIds => AssignedRules?.Select(r => r.ExternalId)?.ToList();

        /// <summary>
        /// FullName is not a DataMember. JsonProperty still puts it into Newtonsoft JSON output,
        /// and Include writes it even when the value is null.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string FullName
        {
            get
            {
                // If either name is null, neither name is used. Mail "jo@host" gives "jo", and a
                // null mail gives null.
                if (FirstName == null || LastName == null)
                {
                    return (GetFullNameFromEmail(this.Mail));
                }

                return FirstName + " " + LastName;
            }
        }

        /// <summary>
        /// Follows the same rule as the helper on ExtendedPaymentInstrument: null stays null, and a
        /// mail without '@' comes back whole.
        /// </summary>
        public static string GetFullNameFromEmail(string email)
        {
            return email?.Split('@')[0];
        }

        /// <summary>
        /// Copies each field one by one into a new instance. Scalars and strings are assigned
        /// directly.
        /// </summary>
        public ExtendedValidator Clone()
        {
            var clone = new ExtendedValidator();
            clone.Id = this.Id;
            clone.Validator_Id = this.Validator_Id;
            clone.NextValidator_Id = this.NextValidator_Id;
            clone.MinimumAmount = this.MinimumAmount;
            clone.ElementType = this.ElementType;
            clone.Element_Id = this.Element_Id;
            clone.SkipConditions = this.SkipConditions;
            clone.Mail = this.Mail;
            clone.PayId = this.PayId;
            clone.FirstName = this.FirstName;
            clone.LastName = this.LastName;
            // The serialization round trip gives independent Rule objects, so editing a rule on
            // the clone leaves the original's rules unchanged.
            clone.AssignedRules = AssignedRules == null ? null : AssignedRules.CloneWithSerialization();
            // A new list of Guid values gives a fully independent copy, and null stays null.
            clone.RulesIdsToAssign = RulesIdsToAssign != null ? new List<Guid>(RulesIdsToAssign) : null;
            return clone;
        }
    }
}
