/*
 * Represents a user group in API responses, identified by Id and described by name, description,
 * active flag and creation date. Its descriptions say a group is based either on analytic axis
 * values in PayIds or on tag names in TagsNames. The empty constructor lets serializers create the
 * object and set properties one by one. The other constructor fills every property at once.
 */
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GroupResponse : IGroupPublicApi
    {
        public GroupResponse()
        {

        }

        /// <summary>
        /// payIds and tagsNames are stored as the same references, not copied, so later changes the
        /// caller makes to those collections show up in this response.
        /// </summary>
        public GroupResponse(Guid id, string name, string description, Dictionary<PayIdType, string> payIds, bool isActive, DateTime creationDate, List<string> tagsNames)
        {
            Id = id;
            PayIds = payIds;
            IsActive = isActive;
            Name = name;
            Description = description;
            CreationDate = creationDate;
            TagsNames = tagsNames;
        }

        [DataMember]
        [Description("Unique identifier of the group.")]
        public Guid Id { get; set; }

        [DataMember]
        [Description("Name of the group.")]
        public string Name { get; set; }

        [DataMember]
        [Description("Description of the group.")]
        public string Description { get; set; }

        /// <summary>
        /// Not nullable, so a creation date that is never set stays at DateTime.MinValue. The
        /// converter controls how the value is written.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Creation date of the group. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime CreationDate { get; set; }

        [DataMember]
        [Description("Specifies if the group is active or not.")]
        public bool IsActive { get; set; }
        /// <summary>
        /// Keyed by PayIdType, so each axis type can carry at most one value.
        /// </summary>
        [DataMember]
        [Description("Analytic axis type and its value, used when the group is based on analytic axis.")]
        public IDictionary<PayIdType, string> PayIds { get; set; }

        [DataMember]
        [Description("The list of associated tags' names, used when the group is based on tags.")]
        public List<string> TagsNames { get; set; }
    }
}
