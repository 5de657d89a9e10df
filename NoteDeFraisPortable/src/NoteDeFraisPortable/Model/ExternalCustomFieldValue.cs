/*
 * Describes a custom field value that comes from an outside source, keyed by an external id and a
 * company, and converts it into a CustomFieldValue. The constructor fills the properties from its
 * arguments. ToCustomFieldValue copies them across, renaming UseType to ProjectUseType and
 * IkRates_Id to IKRates_Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;

namespace NoteDeFraisPortable.Model
{
    public class ExternalCustomFieldValue
    {
        public ExternalCustomFieldValue()
        {
        }

        /// <summary>
        /// Most arguments are optional. By default a value is active and company-wide, is not the
        /// default value, and has no dates, parents, tags or rate set.
        /// </summary>
        public ExternalCustomFieldValue(string name, Guid companyId, string value, string externalId, Guid? customField_Id = null, Guid? customFieldParent_Id = null, bool isActive = true, Guid? projectId = null, DateTime? startDate = null, DateTime? endDate = null, string mileageConfigurationsStr = null, string extraData = null, DropDownUseType? useType = null, List<string> parentsExternalIds = null, List<Guid> tagIds = null, bool isDefaultValue = false, bool forAllCompany = true, string clientName = null, string projectsChildrenExternalIdsStr = null, Guid? ikRates_Id = null)
        {
            this.ForAllCompany = forAllCompany;
            this.Name = name;
            this.Value = value;
            this.CustomField_Id = customField_Id;
            this.CustomFieldParent_Id = customFieldParent_Id;
            this.IsActive = isActive;
            this.Company_Id = companyId;
            // Project_Id is assigned only when the IsNullOrEmpty extension reports the given id as
            // non-empty. Otherwise it keeps its default of null.
            if (!projectId.IsNullOrEmpty())
                this.Project_Id = projectId;
            this.StartDate = startDate;
            this.EndDate = endDate;
            this.ExternalId = externalId;
            this.MileageConfigurationsStr = mileageConfigurationsStr;
            this.ExtraData = extraData;
            this.UseType = useType;
            this.ParentsExternalIds = parentsExternalIds;
            this.TagIds = tagIds;
            this.IsDefaultValue = isDefaultValue;
            this.ClientName = clientName;
            this.ProjectsChildrenExternalIdsStr = projectsChildrenExternalIdsStr;
            this.IkRates_Id = ikRates_Id;
        }


        /// <summary>
        /// CustomField_Id must hold a value before this is called, because it is unwrapped with
        /// .Value and a null throws InvalidOperationException. ParentsIdsStr is copied from its own
        /// property, which the constructor never sets, and is not built from ParentsExternalIds.
        /// ParentsExternalIds, TagIds and IsDefaultValue are not carried over to the result.
        /// </summary>
        public CustomFieldValue ToCustomFieldValue()
        {
            var customFieldValue = new CustomFieldValue
            {
                Name = this.Name,
                Value = this.Value,
                CustomField_Id = this.CustomField_Id.Value,
                CustomFieldParent_Id = this.CustomFieldParent_Id,
                IsActive = this.IsActive,
                Company_Id = this.Company_Id,
                Project_Id = this.Project_Id,
                ExternalId = this.ExternalId,
                MileageConfigurationsStr = this.MileageConfigurationsStr,
                ExtraData = this.ExtraData,
                ProjectUseType = this.UseType,
                ForAllCompany = this.ForAllCompany,
                StartDate = this.StartDate,
                EndDate = this.EndDate,
                ParentsIdsStr = this.ParentsIdsStr,
                ProjectsChildrenExternalIdsStr = this.ProjectsChildrenExternalIdsStr,
                ClientName = this.ClientName,
                IKRates_Id = this.IkRates_Id
            };

            return customFieldValue;
        }

        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public string Value { get; set; }
        
        [DataMember]
        public Guid? CustomField_Id { get; set; }
        
        [DataMember]
        public Guid? CustomFieldParent_Id { get; set; }
        
        [DataMember]
        public Guid Company_Id { get; set; }
        
        [DataMember]
        public Guid? Project_Id { get; set; }
        
        [DataMember]
        public bool IsActive { get; set; }
        
        [DataMember]
        public DateTime? StartDate { get; set; }
        
        [DataMember]
        public DateTime? EndDate { get; set; }
        
        [DataMember]
        public string ExternalId { get; set; }
        
        [DataMember]
        public string MileageConfigurationsStr { get; set; }
        
        [DataMember]
        public string ExtraData { get; set; }
        
        [DataMember]
        public DropDownUseType? UseType { get; set; }
        
        /// <summary>
        /// Parent values identified by external id, as given by the source. ToCustomFieldValue does
        /// not read them.
        /// </summary>
        [DataMember]
        public List<string> ParentsExternalIds { get; set; }
        
        /// <summary>
        /// Copied unchanged into the converted value's ParentsIdsStr, so it must be set separately
        /// when parents have to travel with the conversion.
        /// </summary>
        [DataMember]
        public string ParentsIdsStr { get; set; }
        [DataMember] public string ProjectsChildrenExternalIdsStr { get; set; }
        [DataMember]
        public List<Guid> TagIds { get; set; }
        
        [DataMember]
        public bool IsDefaultValue { get; set; }
        
        [DataMember]
        public bool ForAllCompany { get; set; }
        
        [DataMember]
        public string ClientName { get; set; }
        
        /// <summary>
        /// Optional link to an IKRates set, copied to IKRates_Id on conversion.
        /// </summary>
        [DataMember]
        public Guid? IkRates_Id { get; set; }
    }
}
