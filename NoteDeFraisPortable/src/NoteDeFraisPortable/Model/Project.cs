/*
 * Project is both a local SQLite row, through its Column attributes, and a data contract for the
 * web service. Members marked EmitDefaultValue false are left out of the payload when null.
 * FullName carries Ignore, so it is not kept in the local table, and its private setter means
 * SetFullNameStructure must be called again after a load before FullName has a value. Its other
 * methods feed the drop-down interface, reading or writing Name, ProjectRef, ClientName and
 * Currency directly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.DB;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A project (cost center) that expenses can be assigned to, selectable as a drop-down value.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public partial class Project : BaseProject, IDropDownValue, IWithId, IPersistentObject
    {
        [Column(nameof(Name))]
        [DataMember]
        public string Name { get; set; }

        [Column(nameof(ProjectRef))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ProjectRef { get; set; }

        [Column(nameof(ExternalId))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExternalId { get; set; }

        [Column(nameof(Validator_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? Validator_Id { get; set; }

        [Column(nameof(Reviewer_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? Reviewer_Id { get; set; }

        [Column(nameof(ClientName))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ClientName { get; set; }

        /// <summary>
        /// Not nullable and not marked EmitDefaultValue false, so false is still sent and a missing
        /// value reads as false.
        /// </summary>
        [Column(nameof(ForAllCompany))]
        [DataMember]
        public bool ForAllCompany { get; set; }

        /// <summary>
        /// Nullable with EmitDefaultValue false, so null is left out of the payload while an
        /// explicit false is still sent.
        /// </summary>
        [Column(nameof(IsBillableDefaultValue))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? IsBillableDefaultValue { get; set; }

        [Column(nameof(PayId2))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string PayId2 { get; set; }

        [Column(nameof(Currency))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Currency { get; set; }

        [Column(nameof(ExtraData))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExtraData { get; set; }

        [Column(nameof(ProjectUseType))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DropDownUseType? ProjectUseType { get; set; }

        [Column(nameof(CategoriesIdsStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CategoriesIdsStr { get; set; }

        /// <summary>
        /// JSON map from a language code to the description in that language.
        /// </summary>
        [Column(nameof(DescriptionStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DescriptionStr { get; set; }

        /// <summary>
        /// Built by SetFullNameStructure.
        /// </summary>
        [Ignore]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string FullName { get; private set; }

        public void SetDescriptionStr(Dictionary<string, string> descriptionDic)
        {
            // A null or empty dictionary stores null rather than an empty JSON object, so the
            // member is then left out of the payload.
            DescriptionStr = descriptionDic == null || descriptionDic.Count == 0 ? null : descriptionDic.ToSerializedString(SerializationType.Json);
        }

        public void SetFullNameStructure(string fullNameStructure, string userLanguage = null)
        {
            // FullName is only ever assigned here.
            FullName = DropDownValuesHelpers.GetDropDownValueFullName(this, fullNameStructure, userLanguage);
        }

        public string GetDropDownValueCurrency(string companyCurrency)
        {
            // Blank or whitespace-only values fall back, so with Currency " " and company currency
            // "EUR" the result is "EUR".
            return string.IsNullOrWhiteSpace(Currency) ? companyCurrency : Currency;
        }

        public string GetReference() => ProjectRef;

        public void SetReference(string reference)
        {
            ProjectRef = reference;
        }

        /// <summary>
        /// The language argument is not read, so the stored Name is returned even when
        /// DescriptionStr holds translations.
        /// </summary>
        public string GetName(string userLanguage = null) => Name;

        public void SetName(string name)
        {
            Name = name;
        }

        public string GetClientName() => ClientName;

        public List<MileagesConfiguration> GetMileageConfigurations()
        {
            // MileageConfigurationsStr is parsed again on every call and the result is not kept.
            return MileageConfigurationHelpers.GetMileageConfigurations(MileageConfigurationsStr);
        }

        /// <summary>
        /// Returns the argument itself when it is exactly a Project (unless a clone is forced);
        /// otherwise copies its Project members into a new Project.
        /// </summary>
        public static Project GetProjectAsExactType(Project project, bool forceClone = false)
        {
            // A null argument returns null even when a clone is forced; forceClone true copies
            // even an exact Project.
            if (project == null || (!forceClone && project.GetType() == typeof(Project)))
                return project;

            var exactProject = new Project();
            // The result's runtime type is always Project, so members that only a derived type
            // declares are not carried over.
            exactProject.MemberwiseUpdateUsing(project);
            return exactProject;
        }
    }
}
