/*
 * Describes one tagging operation as a serializable contract. It names new tags to create, ids of
 * existing tags to assign or unassign, and the ids of the elements of one entity type they apply
 * to. IsValidInput checks that the request has something to do.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AssignTagsInput : ITagsToAssignInput
    {
        public AssignTagsInput() : base()
        {
        }

        /// <summary>
        /// Note the order: tagsToAssign comes before tagsToUnassign, and the two fill
        /// ExistingTagsToAssign and ExistingTagsToUnassign.
        /// </summary>
        public AssignTagsInput(List<AddOrUpdateTagInput> newTags, List<Guid> tagsToAssign, List<Guid> tagsToUnassign, List<Guid> elementsToTag, EntityTypeEnum elementsType) 
            :base()
        {
            NewTags = newTags;
            ExistingTagsToAssign = tagsToAssign;
            ElementsToTag = elementsToTag;
            ElementsType = elementsType;
            ExistingTagsToUnassign = tagsToUnassign;
        }

        #region Properties
        [DataMember]
        public List<AddOrUpdateTagInput> NewTags { get; set; }

        [DataMember]
        public List<Guid> ExistingTagsToAssign { get; set; }

        [DataMember]
        public List<Guid> ExistingTagsToUnassign { get; set; }

        [DataMember]
        public List<Guid> ElementsToTag { get; set; }

        [DataMember]
        public EntityTypeEnum ElementsType { get; set; }
        #endregion

        #region bool IsValidInput() 
        /// <summary>
        /// Returns True is the input has valid values.
        /// Returns False otherwise.
        /// </summary>
        /// <returns></returns>
        public bool IsValidInput()
        {
            // Requires at least one element id, then relies on AreTagsListsValid for the entity
            // type and the tag lists.
            return 
                !ElementsToTag.IsNullOrEmpty()
                && AreTagsListsValid();
        }

        
        public bool AreTagsListsValid()
        {
            // True only when ElementsType is in Constants.TaggableEntities and at least one of the
            // three lists is non-empty. For example, empty NewTags and ExistingTagsToAssign with
            // one id to unassign still pass.
            return 
                Constants.TaggableEntities.Contains(ElementsType)
                && (
                    (!NewTags.IsNullOrEmpty() || !ExistingTagsToAssign.IsNullOrEmpty())
                    || 
                    !ExistingTagsToUnassign.IsNullOrEmpty()
                    );
        }
        #endregion		
    }
}
