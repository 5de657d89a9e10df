/*
 * Represents one entry of a company's drop-down custom field. It is stored as a local SQLite row
 * through the Column attributes and exchanged with the server as a data contract. Members marked
 * Ignore are not stored: the id lists are re-split from their delimited strings on every read,
 * while FullName, CustomField and ProjectsChildrenIds must be set after loading. The getter and
 * setter methods expose the members through the drop-down interfaces, so code working on those
 * interfaces can read and write them without knowing this type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// One value of a company custom field (a drop-down entry): its Name is the reference and its
    /// Value the displayed name.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public partial class CustomFieldValue : ABindableWithSyncState, IDropDownValue, IWithId, IPersistentObject, IWithCompanyId, IWithName
    {
        /// <summary>
        /// Each column name comes from nameof, so renaming a property also renames its database
        /// column.
        /// </summary>
        [Column(nameof(Name))]
        [DataMember]
        public string Name { get; set; }

        [Column(nameof(Value))]
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Links the value to its custom field. The CustomField object below is not stored, so it
        /// has to be loaded from this id.
        /// </summary>
        [Column(nameof(CustomField_Id))]
        [DataMember]
        public Guid CustomField_Id { get; set; }

        [Column(nameof(CustomFieldParent_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? CustomFieldParent_Id { get; set; }

        [Column(nameof(Company_Id))]
        [DataMember]
        public Guid Company_Id { get; set; }

        [Column(nameof(Project_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? Project_Id { get; set; }

        /// <summary>
        /// The element (user, ...) this value belongs to, when it is tied to one.
        /// </summary>
        [Column(nameof(Entity_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? Entity_Id { get; set; }

        [Column(nameof(IsActive))]
        [DataMember]
        public bool IsActive { get; set; }

        [Column(nameof(StartDate))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? StartDate { get; set; }

        [Column(nameof(EndDate))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? EndDate { get; set; }

        [Column(nameof(ExternalId))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExternalId { get; set; }

        [Column(nameof(ForAllCompany))]
        [DataMember]
        public bool ForAllCompany { get; set; }

        /// <summary>
        /// IsRequired is false, but default values are still emitted, so false is written even when
        /// unset.
        /// </summary>
        [Column(nameof(HasBillable))]
        [DataMember(IsRequired = false)]
        public bool HasBillable { get; set; }

        [Column(nameof(City))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string City { get; set; }

        [Column(nameof(ZipCode))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ZipCode { get; set; }

        [Column(nameof(Address))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Address { get; set; }

        /// <summary>
        /// Raw text that GetMileageConfigurations parses.
        /// </summary>
        [Column(nameof(MileageConfigurationsStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string MileageConfigurationsStr { get; set; }

        [Column(nameof(IKRates_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? IKRates_Id { get; set; }

        [Column(nameof(ProjectUseType))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DropDownUseType? ProjectUseType { get; set; }

        [Column(nameof(ExtraData))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExtraData { get; set; }

        /// <summary>
        /// ParentsIds trims each piece and drops empty ones, so "a; b,,c" gives a, b and c.
        /// </summary>
        [Column(nameof(ParentsIdsStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ParentsIdsStr { get; set; }

        [Column(nameof(ProjectsChildrenExternalIdsStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ProjectsChildrenExternalIdsStr { get; set; }

        [Column(nameof(ClientName))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ClientName { get; set; }

        /// <summary>
        /// GetCustomFieldsStr and SetCustomFieldsStr read and write this text unchanged.
        /// </summary>
        [Column(nameof(CustomFieldsStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CustomFieldsStr { get; set; }

        /// <summary>
        /// Built by SetFullNameStructure.
        /// </summary>
        [Ignore]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string FullName { get; private set; }

        /// <summary>
        /// The custom field this value belongs to, when loaded with it.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public CustomField CustomField { get; set; }

        /// <summary>
        /// The parent value ids held in ParentsIdsStr (';' or ',' separated).
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public List<string> ParentsIds => string.IsNullOrWhiteSpace(ParentsIdsStr)
            ? null
            : ParentsIdsStr.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => id.Trim()).ToList();

        /// <summary>
        /// The external ids held in ProjectsChildrenExternalIdsStr (';' or ',' separated).
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public List<string> ProjectsChildrenExternalIds => string.IsNullOrWhiteSpace(ProjectsChildrenExternalIdsStr)
            ? null
            : ProjectsChildrenExternalIdsStr.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => id.Trim()).ToList();

        /// <summary>
        /// The project ids matching ProjectsChildrenExternalIds, filled after the projects are known.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public List<Guid> ProjectsChildrenIds { get; set; }

        public string GetCustomFieldsStr() => CustomFieldsStr;

        public void SetCustomFieldsStr(string customFieldsStr)
        {
            CustomFieldsStr = customFieldsStr;
        }

        /// <summary>
        /// IsActive is an auto-property, so this setter raises no change notification.
        /// </summary>
        public void SetIsActive(bool isActive)
        {
            IsActive = isActive;
        }

        /// <summary>
        /// FullName is only computed here. Later changes to Name, Value or other members leave it
        /// out of date until this is called again. Before the first call it is null and left out of
        /// serialized output.
        /// </summary>
        public void SetFullNameStructure(string fullNameStructure, string userLanguage = null)
        {
            FullName = DropDownValuesHelpers.GetDropDownValueFullName(this, fullNameStructure, userLanguage);
        }

        /// <summary>
        /// The value's own data is ignored; the company currency passed in is always returned.
        /// </summary>
        public string GetDropDownValueCurrency(string companyCurrency) => companyCurrency;

        public string GetReference() => Name;

        public void SetReference(string reference)
        {
            Name = reference;
        }

        /// <summary>
        /// userLanguage is ignored, because this type keeps a single display name.
        /// </summary>
        public string GetName(string userLanguage = null) => Value;

        public void SetName(string name)
        {
            Value = name;
        }

        public string GetClientName() => ClientName;

        /// <summary>
        /// The helper parses the text on every call, so a caller that needs the list repeatedly
        /// should keep it.
        /// </summary>
        public List<MileagesConfiguration> GetMileageConfigurations()
        {
            return MileageConfigurationHelpers.GetMileageConfigurations(MileageConfigurationsStr);
        }

        /// <summary>
        /// Returns the argument itself when it is exactly a CustomFieldValue (unless a clone is
        /// forced); otherwise copies its CustomFieldValue members into a new CustomFieldValue.
        /// </summary>
        public static CustomFieldValue GetCustomFieldValueAsExactType(CustomFieldValue customFieldValue, bool forceClone = false)
        {
            // Null is returned unchanged. A subclass instance is always copied. An exact instance
            // is copied only with forceClone; without it, the caller gets the same object and
            // shares its later changes.
            if (customFieldValue == null || (!forceClone && customFieldValue.GetType() == typeof(CustomFieldValue)))
                return customFieldValue;

            var exactCustomFieldValue = new CustomFieldValue();
            // The new object is of the exact base type, so members that only a subclass declares
            // cannot be carried over.
            exactCustomFieldValue.MemberwiseUpdateUsing(customFieldValue);
            return exactCustomFieldValue;
        }
    }
}
