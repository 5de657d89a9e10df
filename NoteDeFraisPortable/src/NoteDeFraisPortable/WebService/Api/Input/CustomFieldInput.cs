using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// This class is used to import a new CustomField or update an existing one using the same ExternalId
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CustomFieldInput : ICustomFieldInput
    {
        /// <summary>
        ///  Default CTOR
        /// </summary>
        public CustomFieldInput()
        {

        }
        /// <summary>
        /// CSTOR for CustomFieldInput
        /// </summary>
        /// <param name="fieldName">Name of the customfield. Is required</param>
        /// <param name="displayLabelFR">Display Label FR of the customfield. Is required</param>
        /// <param name="displayLabelEN">Display Label EN of the customfield. Is required</param>
        /// <param name="tooltipFR">(Optionel)Tooltip FR of the customfield.</param>
        /// <param name="tooltipEN">(Optionel)Tooltip EN of the customfield.</param>
        /// <param name="fieldType">Field Type of the customfield. Is required</param>
        /// <param name="customFieldUseType">Custom Field Use Type of the customfield. Is required</param>
        /// <param name="maxLength">Max length of the customfield.</param>
        /// <param name="minValue">Min Value of the customfield.</param>
        /// <param name="maxValue">Max Value of the customfield.</param>
        /// <param name="defaultValue">Default Value of the customfield.</param>
        /// <param name="isActive">IsActive of the customfield. Is required</param>
        /// <param name="isMandatory">IsMandatory of the customfield. Is required</param>
        /// <param name="categories_Id">Categories_Id of the customfield.</param>
        /// <param name="payId2">Not used.</param>
        /// <param name="externalId">External Id of the customfield. Is required</param>
        /// <param name="customFieldParent_Id">Parent CustomField Id of the customfield.</param>
        public CustomFieldInput(string fieldName, string displayLabelFR, string displayLabelEN, FieldTypeEnum fieldType, CustomFieldUseTypeEnum customFieldUseType, int? maxLength, string minValue, string maxValue, string defaultValue, bool isActive, bool isMandatory, string payId2, string externalId, string tooltipFR = null, string tooltipEN = null, string categories_Id = null, Guid? customFieldParent_Id = null)
        {
            // Every argument is copied straight across with no validation, so fields marked
            // required on the wire can still be left null when the object is built in code.
            this.FieldName = fieldName;
            this.DisplayLabelFR = displayLabelFR;
            this.DisplayLabelEN = displayLabelEN;
            this.TooltipFR = tooltipFR;
            this.TooltipEN = tooltipEN;
            // FieldType and CustomFieldUseType are non-nullable enums, so an instance built
            // without them holds the enum's zero value rather than null.
            this.FieldType = fieldType;
            this.CustomFieldUseType = customFieldUseType;
            // MaxLength stays null unless the caller gives it; MinValue and MaxValue are kept as
            // strings, so their numeric meaning is decided by whoever reads them.
            this.MaxLength = maxLength;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.DefaultValue = defaultValue;
            // IsMandatory and IsActive are plain bools and default to false when the parameterless
            // constructor is used.
            this.IsMandatory = isMandatory;
            this.IsActive = isActive;
            this.Categories_Id = categories_Id;
            // The class summary says an existing custom field is matched on this ExternalId, yet
            // its DataMember is not marked required, so a payload may omit it.
            this.ExternalId = externalId;
            // The payId2 argument is accepted but never stored; the parameter is documented as not
            // used.
            this.CustomFieldParentId = customFieldParent_Id;
        }

        /// <summary>
        /// Name of the customfield. Is required
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Name of the custom field.")]
        public string FieldName { get; set; }


        /// <summary>
        /// Display Label FR of the customfield. Is required
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Displayed label of the custom field in French.")]
        public string DisplayLabelFR { get; set; }

        /// <summary>
        /// Display Label EN of the customfield. Is required
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Displayed label of the custom field in English.")]
        public string DisplayLabelEN { get; set; }

        /// <summary>
        /// (Optional) Tooltip FR of the customfield.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Tooltip of the custom field in French.")]
        public string TooltipFR { get; set; }

        /// <summary>
        /// (Optional) Tooltip EN of the customfield.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Tooltip of the custom field in English.")]
        public string TooltipEN { get; set; }

        /// <summary>
        /// Field Type of the customfield. Is required
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Enum attribute which is the field type of the custom field : ")]
        public FieldTypeEnum FieldType { get; set; }

        /// <summary>
        /// Custom Field Use Type of the customfield. Is required
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Enum flag attribute which is the use type of the custom field : ")]
        public CustomFieldUseTypeEnum CustomFieldUseType { get; set; }

        /// <summary>
        /// Max length of the customfield.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Maximum length of a text custom field.")]
        public int? MaxLength { get; set; }

        /// <summary>
        /// Min Value of the customfield.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Minimum value of a decimal or numeric custom field.")]
        public string MinValue { get; set; }

        /// <summary>
        /// Max Value of the customfield.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Maximum value of a decimal or numeric custom field.")]
        public string MaxValue { get; set; }

        /// <summary>
        /// Default Value of the customfield.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Default value of the custom field.")]
        public string DefaultValue { get; set; }

        /// <summary>
        /// IsMandatory of the customfield. Is required
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("This boolean represents the custom field behavior whether it's required or optional.")]
        public bool IsMandatory { get; set; }

        /// <summary>
        /// IsActive of the customfield. Is required
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("This boolean represents the custom field state whether it's hidden or visible.")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Categories_Id of the customfield.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Categories related to the custom field.")]
        public string Categories_Id { get; set; }

        /// <summary>
        /// External Id of the customfield. Is required
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("External unique identifier of the custom field.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Parent CustomField Id of the customfield. (optional)
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Parent unique identifier of the custom field.")]
        public Guid? CustomFieldParentId { get; set; }
    }
}
