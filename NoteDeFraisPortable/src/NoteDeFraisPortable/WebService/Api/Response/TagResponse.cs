using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Tag response.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TagResponse : ITagPublicAPI
    {
        /// <summary>
        /// Mandatory empty constructor for serialization
        /// </summary>
        public TagResponse()
        {

        }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="isActive"></param>
        /// <param name="creationDate"></param>
        /// <param name="useType"></param>
        /// <param name="usedBy"></param>
        /// <param name="visibleTo"></param>
        public TagResponse(Guid id, string name, string description, bool isActive, DateTime creationDate, TagUseTypeEnum useType, TagUserTypeEnums? usedBy, TagVisibleToEnums? visibleTo)
        {
            // All values are stored without checks; a null name or description is kept.
            Id = id;
            IsActive = isActive;
            Name = name;
            Description = description;
            CreationDate = creationDate;
            // The useType parameter cannot be null, so tags built through this constructor always
            // carry a UseType, while one filled through the empty constructor may leave it null.
            UseType = useType;
            // UsedBy and VisibleTo may be null here, and they are serialized as such.
            UsedBy = usedBy;
            VisibleTo = visibleTo;
        }

        /// <summary>
        /// Unique identifier of the tag.
        /// </summary>
        [DataMember, Description("Unique identifier of the tag.")]
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the tag.
        /// </summary>
        [DataMember, Description("Name of the tag.")]
        public string Name { get; set; }

        /// <summary>
        /// Description of the tag.
        /// </summary>
        [DataMember, Description("Description of the tag.")]
        public string Description { get; set; }

        /// <summary>
        /// Creation date of the tag. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember, JsonConverter(typeof(IsoDateTimeConverterFixedFormat)), Description("Creation date of the tag. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Specifies if the tag is active or not.
        /// </summary>
        [DataMember, Description("Specifies if the tag is active or not.")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Enum attribute which is the use type of the tag.
        /// </summary>
        [DataMember, Description("Enum attribute which is the use type of the tag :")]
        public TagUseTypeEnum? UseType { get; set; }

        /// <summary>
        /// Enum attribute which is the user-types who can add the tags.
        /// </summary>
        [DataMember, Description("Enum attribute which is the user-types who can add the tags :")]
        public TagUserTypeEnums? UsedBy { get; set; }

        /// <summary>
        /// Enum attribute which is the user-types who can see the tags.
        /// </summary>
        [DataMember, Description("Enum attribute which is the user-types who can see the tags :")]
        public TagVisibleToEnums? VisibleTo { get; set; }
    }
}
