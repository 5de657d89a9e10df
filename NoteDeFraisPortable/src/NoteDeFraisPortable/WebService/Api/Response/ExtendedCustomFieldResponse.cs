/*
 * Describes a custom field and its current value for API output. ExtendedCustomFieldResponse holds
 * the field's identity, name and type, and wraps one ExtendedCustomFieldValueResponse as Value.
 * Both types take their data through constructors that copy the arguments. The value type leaves
 * its optional members at their defaults when they are not given, and Json.NET then drops those
 * defaults from the JSON.
 */
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExtendedCustomFieldResponse
    {
        public ExtendedCustomFieldResponse(Guid id, string fieldName, FieldTypeEnum fieldType, string externalId, ExtendedCustomFieldValueResponse extendedCustomFieldValueResponse)
        {
            Id = id;
            FieldName = fieldName;
            FieldType = fieldType;
            ExternalId = externalId;
            // Stored as passed in. A null argument leaves the field without a value object, since
            // nothing here replaces it with an empty one.
            Value = extendedCustomFieldValueResponse;
        }

        [DataMember]
        [Description("Unique identifer of the custom field.")]
        public Guid Id { get; set; }

        [DataMember]
        [Description("Name of the custom field.")]
        public string FieldName { get; set; }

        [DataMember]
        [Description("Enum attribute which is the field type of the custom field : ")]
        public FieldTypeEnum FieldType { get; set; }

        [DataMember]
        [Description("External unique identifier of the custom field.")]
        public string ExternalId { get; set; }

        [DataMember]
        [Description("Value of the custom field.")]
        public ExtendedCustomFieldValueResponse Value { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExtendedCustomFieldValueResponse
    {
        /// <summary>
        /// Passing null for name or externalId skips the assignment, so those properties stay null
        /// and are later omitted from the JSON.
        /// </summary>
        public ExtendedCustomFieldValueResponse(Guid id, string value, string name = null, string externalId = null)
        {
            Id = id;
            Value = value;
            if(name != null)
            {
                Name = name;
            }
            if (externalId != null)
            {
                ExternalId = externalId;
            }
        }

        /// <summary>
        /// DefaultValueHandling.Ignore leaves an Id equal to Guid.Empty out of the JSON, and Name
        /// and ExternalId are left out the same way when null. For example, new
        /// ExtendedCustomFieldValueResponse(Guid.Empty, "A") serializes with only its Value member.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        [Description("Unique identifier of the custom field value.")]
        public Guid Id { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        [Description("Name of the custom field value.")]
        public string Name { get; set; }

        /// <summary>
        /// The only DataMember in this type; the other three members reach the JSON through
        /// JsonProperty and so can be dropped when at their defaults.
        /// </summary>
        [DataMember]
        [Description("Value of the custom field value.")]
        public string Value { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        [Description("External unique identifier of the custom field value.")]
        public string ExternalId { get; set; }
    }
}
