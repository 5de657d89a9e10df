using Bratera.Helpers;
using Bratera.Service.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Represents the current localization when displaying elements.
    /// 
    /// !Warning! Property names are obfuscated in Json for memory efficiency reasons.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LocContext : ILocalizationContext
    {
        /// <summary>
        /// Used only by Json deserialization, which fills the private setters through the short
        /// member names below.
        /// </summary>
        [JsonConstructor]
        private LocContext()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocContext" /> class.
        /// </summary>
        /// <param name="locContext">The loc context.</param>
        /// <param name="language">The language.</param>
        public LocContext(LocContext locContext, string language)
            : this(language, locContext.ProjectFieldName, locContext.ProjectFieldIsMasculine,
                               locContext.ReportFieldName, locContext.ReportFieldIsMasculine,
                               locContext.EmployeeFieldName, locContext.EmployeeFieldIsMasculine,
                               locContext.ManagerFieldName, locContext.ManagerFieldIsMasculine,
                               locContext.MissionOrderFieldName, locContext.MissionOrderFieldIsMasculine,
                               locContext.ProofFieldName, locContext.ProofFieldIsMasculine)
        {

        }

        /// <summary>
        /// The language is lowercased so that "FR" and "fr" give the same context; a null language
        /// throws here, as it does in every other constructor.
        /// </summary>
        public LocContext(string language)
        {
            this.UserLanguage = language.ToLowerInvariant();
        }

        /// <summary>
        /// With null company settings, only the language is set and every field name and gender
        /// stays null.
        /// </summary>
        [Obsolete("Use SettingsHelpers.GetLocContext(language, companySettings) instead.")]
        public LocContext(string language, Dictionary<string, string> companySettings)
        {
            this.UserLanguage = language.ToLowerInvariant();

            if (companySettings != null)
            {
                // Each term gets its name and its gender from the same settings and language, so
                // the two values of a pair always match.
                this.ReportFieldName = SettingsHelpers.GetFieldName(this.UserLanguage, companySettings, CustomFieldName.Report);
                this.ReportFieldIsMasculine = SettingsHelpers.GetIsFieldNameMasculine(this.UserLanguage, companySettings, CustomFieldName.Report);
                this.ProjectFieldName = SettingsHelpers.GetFieldName(this.UserLanguage, companySettings, CustomFieldName.Project);
                this.ProjectFieldIsMasculine = SettingsHelpers.GetIsFieldNameMasculine(this.UserLanguage, companySettings, CustomFieldName.Project);
                this.EmployeeFieldName = SettingsHelpers.GetFieldName(this.UserLanguage, companySettings, CustomFieldName.Employee);
                this.EmployeeFieldIsMasculine = SettingsHelpers.GetIsFieldNameMasculine(this.UserLanguage, companySettings, CustomFieldName.Employee);
                this.ManagerFieldName = SettingsHelpers.GetFieldName(this.UserLanguage, companySettings, CustomFieldName.Manager);
                this.ManagerFieldIsMasculine = SettingsHelpers.GetIsFieldNameMasculine(this.UserLanguage, companySettings, CustomFieldName.Manager);
                this.MissionOrderFieldName = SettingsHelpers.GetFieldName(this.UserLanguage, companySettings, CustomFieldName.MissionOrder);
                this.MissionOrderFieldIsMasculine = SettingsHelpers.GetIsFieldNameMasculine(this.UserLanguage, companySettings, CustomFieldName.MissionOrder);
                this.ProofFieldName = SettingsHelpers.GetFieldName(this.UserLanguage, companySettings, CustomFieldName.Proof);
                this.ProofFieldIsMasculine = SettingsHelpers.GetIsFieldNameMasculine(this.UserLanguage, companySettings, CustomFieldName.Proof);
            }
        }

        /// <summary>
        /// Names and genders are stored as given; a null value is kept as null rather than replaced
        /// by a default.
        /// </summary>
        public LocContext(
            string language,
            string projectFieldName, bool? projectFieldNameIsMasculine,
            string reportFieldName, bool? reportFieldNameIsMasculine,
            string employeeFieldName, bool? employeeFieldNameIsMasculine,
            string managerFieldName, bool? managerFieldNameIsMasculine,
            string missionOrderFieldName, bool? missionOrderFieldNameIsMasculine,
            string proofFieldName, bool? proofFieldNameIsMasculine)
        {
            // This is the only lowercasing step on the copy path; the copy constructor reaches it
            // too, so the new language is normalised there as well.
            this.UserLanguage = language.ToLowerInvariant();

            this.ProjectFieldName = projectFieldName;
            this.ProjectFieldIsMasculine = projectFieldNameIsMasculine;
            this.ReportFieldName = reportFieldName;
            this.ReportFieldIsMasculine = reportFieldNameIsMasculine;

            this.EmployeeFieldName = employeeFieldName;
            this.EmployeeFieldIsMasculine = employeeFieldNameIsMasculine;

            this.ManagerFieldName = managerFieldName;
            this.ManagerFieldIsMasculine = managerFieldNameIsMasculine;

            this.MissionOrderFieldName = missionOrderFieldName;
            this.MissionOrderFieldIsMasculine = missionOrderFieldNameIsMasculine;

            this.ProofFieldName = proofFieldName;
            this.ProofFieldIsMasculine = proofFieldNameIsMasculine;
        }

        //Note : not all properties are serialized in the same way (some contain capital letters, others don't but all have a quite different name) because we want to reduce as much as possible the memory consumption if those properties end up being serialized in a file that will be stored and that will grow quickly in size (for example, backend logs)

        /// <summary>
        /// Gets the user language
        /// </summary>
        [DataMember(Name = "L")]
        public string UserLanguage { get; private set; }

        /// <summary>
        /// Represents the name of the term "Report" (i.e. "Expense Report" or "Mission Order") which might be different for each company.
        /// </summary>
        [DataMember(Name = "R")]
        public string ReportFieldName { get; private set; }

        /// <summary>
        /// Represents the gender state of the term "Report" (i.e. "Expense Report" or "Mission Order") which might be different for each company.
        /// </summary>
        [DataMember(Name = "RF")]
        public bool? ReportFieldIsMasculine { get; private set; }

        /// <summary>
        /// Represents the name of the term "Project" which might be different for each company.
        /// </summary>
        [DataMember(Name = "P")]
        public string ProjectFieldName { get; private set; }

        /// <summary>
        /// Represents the gender state of the term "Project" which might be different for each company.
        /// </summary>
        [DataMember(Name = "PF")]
        public bool? ProjectFieldIsMasculine { get; private set; }

        /// <summary>
        /// Represents the name of the term "Employee" which might be different for each company.
        /// </summary>
        [DataMember(Name = "EMP")]
        public string EmployeeFieldName { get; private set; }

        /// <summary>
        /// Represents the gender state of the term "Employee" which might be different for each company.
        /// </summary>
        [DataMember(Name = "EMPF")]
        public bool? EmployeeFieldIsMasculine { get; private set; }

        /// <summary>
        /// Represents the name of the term "Manager" which might be different for each company.
        /// </summary>
        [DataMember(Name = "M")]
        public string ManagerFieldName { get; private set; }

        /// <summary>
        /// Represents the gender state of the term "Manager" which might be different for each company.
        /// </summary>
        [DataMember(Name = "MF")]
        public bool? ManagerFieldIsMasculine { get; private set; }

        /// <summary>
        /// Represents the name of the term "Mission Order" which might be different for each company.
        /// </summary>
        [DataMember(Name = "MO")]
        public string MissionOrderFieldName { get; private set; }

        /// <summary>
        /// Represents the gender state of the term "Mission Order" which might be different for each company.
        /// </summary>
        [DataMember(Name = "MOF")]
        public bool? MissionOrderFieldIsMasculine { get; private set; }

        /// <summary>
        /// Represents the name of the term "Proof" which might be different for each company.
        /// </summary>
        [DataMember(Name = "PO")]
        public string ProofFieldName { get; private set; }

        /// <summary>
        /// Represents the gender state of the term "Proof" which might be different for each company.
        /// </summary>
        [DataMember(Name = "POF")]
        public bool? ProofFieldIsMasculine { get; private set; }
    }
}
