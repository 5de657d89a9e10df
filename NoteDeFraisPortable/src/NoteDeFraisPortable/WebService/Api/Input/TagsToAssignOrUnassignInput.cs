using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Request to add and remove existing tags, by name, on a set of elements that are all of one
    /// entity type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TagsToAssignOrUnassignInput : ITagsToAssignInput
    {
        /// <summary>
        /// Parameterless constructor kept for serializers that build the object before filling its
        /// properties.
        /// </summary>
        public TagsToAssignOrUnassignInput()
        {

        }

        /// <summary>
        /// Either tag list may be null, since both are optional on the wire; the element type
        /// applies to every identifier in ElementsToTag.
        /// </summary>
        public TagsToAssignOrUnassignInput(List<string> tagsToAssign, List<string> tagsToUnassign, List<Guid> elementsToTag, EntityTypeEnum elementsType)
        {
            ExistingTagsToAssign = tagsToAssign;
            ElementsToTag = elementsToTag;
            ElementsType = elementsType;
            ExistingTagsToUnassign = tagsToUnassign;
        }

        /// <summary>
        /// List of names of existing tags to assign.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("List of names of existing tags to assign.")]
        public List<string> ExistingTagsToAssign { get; set; }

        /// <summary>
        /// List of names of existing tags to unassign.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("List of names of existing tags to unassign.")]
        public List<string> ExistingTagsToUnassign { get; set; }

        /// <summary>
        /// List of unique identifiers of elements to tag.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("List of unique identifiers of elements to tag.")]
        public List<Guid> ElementsToTag { get; set; }

        /// <summary>
        /// Enum attribute which is the type of the elements to tag : <see cref="EntityTypeEnum"/>
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Enum attribute which is the type of the elements to tag :")]
        public EntityTypeEnum ElementsType { get; set; }
    }
}
