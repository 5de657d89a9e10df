using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Custom field value as exposed by the API. It has no constructor, so an unset instance
    /// serializes Guid.Empty ids, IsActive false, StartDate as DateTime.MinValue and null lists.
    /// Name goes out as "Reference" and CustomFieldValueUseType as "UseType". Renaming those
    /// properties leaves the serialized names unchanged; changing the Name arguments does not.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CustomFieldValueResponse
    {
        /// <summary>
        ///     Identifier of the custom field value.
        /// </summary>
        [DataMember] [Description("Identifier of the custom field value.")]
        public Guid Id { get; set; }

        /// <summary>
        ///     Identifier of the custom field.
        /// </summary>
        [DataMember] [Description("Identifier of the custom field.")]
        public Guid CustomField_Id { get; set; }

        /// <summary>
        ///     Reference of the custom field value.
        /// </summary>
        [DataMember(Name = "Reference")]
        [Description("Reference of the custom field value.")]
        public string Name { get; set; }

        /// <summary>
        ///     Value of the custom field value.
        /// </summary>
        [DataMember] [Description("Value of the custom field value.")]
        public string Value { get; set; }

        /// <summary>
        ///     External unique identifier of the custom field value.
        /// </summary>
        [DataMember] [Description("External unique identifier of the custom field value.")]
        public string ExternalId { get; set; }

        /// <summary>
        ///     Specifies if the custom field value is active or not.
        /// </summary>
        [DataMember] [Description("Specifies if the custom field value is active or not.")]
        public bool IsActive { get; set; }

        /// <summary>
        ///     The starting date of the use of the custom field value. Respects the standard ISO 8601 date format. e.g:
        ///     2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("The starting date of the use of the custom field value. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime StartDate { get; set; }

        /// <summary>
        ///     The ending date of the use of the custom field value. Respects the standard ISO 8601 date format. e.g:
        ///     2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("The ending date of the use of the custom field value. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        ///     Enum flag attribute which is the use type of the custom field value :
        /// </summary>
        [DataMember(Name = "UseType")]
        [Description("Enum flag attribute which is the use type of the custom field value : ")]
        public DropDownUseType? CustomFieldValueUseType { get; set; }

        /// <summary>
        ///     Specifies if the custom field value is for all company or not.
        /// </summary>
        [DataMember] [Description("Specifies if the custom field value is for all company or not.")]
        public bool? ForAllCompany { get; set; }

        /// <summary>
        ///     List of tags of the custom field value.
        /// </summary>
        [DataMember] [Description("List of tags of the custom field value.")]
        public List<TagResponse> CustomFieldValueTags { get; set; }

        /// <summary>
        /// Parent identifiers are strings, not Guids. The list is null until assigned, and a null
        /// list serializes differently from an empty one.
        /// </summary>
        [DataMember]
        [Description("List of parents'unique identifiers of the custom field value.")]
        public List<string> ParentsIds { get; set; }
    }
}
