/*
 * Carries the data to create or update a tag as a serializable contract. The tag's definitions per
 * PayIdType are held as one JSON string in DefinitionStr. GetTagDefinitions and SetTagDefinitions
 * convert between that string and a dictionary, so callers can work with either form.
 */
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddOrUpdateTagInput : ITagInput, IGroupInput
    {
        public AddOrUpdateTagInput() : base()
        {
        }

        /// <summary>
        /// The defaults describe a new, active tag: SyncState starts as ToBeAdded and IsActive as
        /// true, while the type, use, user and visibility fields stay null unless given.
        /// </summary>
        public AddOrUpdateTagInput(Guid? id, string name, string description, string definitionStr, SyncState syncState = SyncState.ToBeAdded, AssignTagsInput assignTagsInput = null, TagTypeEnum? tagType = null, bool? isActive = true, TagUseTypeEnum? useType = null, TagUserTypeEnums? usedBy = null, TagVisibleToEnums? visibleTo = null)
        {
            Id = id;
            Name = name;
            Description = description;
            DefinitionStr = definitionStr;
            SyncState = syncState;
            AssignTagsInput = assignTagsInput;
            TagType = tagType;
            IsActive = isActive;
            UseType = useType;
            UsedBy = usedBy;
            VisibleTo = visibleTo;
        }

        #region Properties
        [DataMember]
        public Guid? Id { get; set; }              
        
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string DefinitionStr { get; set; }

        [DataMember]
        public SyncState SyncState
        {
            get; set;
        }

        [DataMember]
        public AssignTagsInput AssignTagsInput { get; set; }

        [DataMember]
        public TagTypeEnum? TagType { get; set; }

        [DataMember]
        public bool? IsActive { get; set; }

        [DataMember]
        public TagUseTypeEnum? UseType { get; set; }

        /// <summary>
        /// Marked not required, so a payload without UsedBy or VisibleTo still deserializes and
        /// leaves them null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public TagUserTypeEnums? UsedBy { get; set; }

        [DataMember(IsRequired = false)]
        public TagVisibleToEnums? VisibleTo { get; set; }
        #endregion

        #region Methods
        public Dictionary<PayIdType, string> GetTagDefinitions()
        {
            // A null, empty or whitespace-only DefinitionStr yields null rather than an empty
            // dictionary, so callers must check the result.
            if (!String.IsNullOrWhiteSpace(DefinitionStr))
            {
                return DefinitionStr.FromSerializedString<Dictionary<PayIdType, string>>(SerializationType.Json);
            }
            else
                return null;
        }

        public void SetTagDefinitions(Dictionary<PayIdType, string> tagDefinitions)
        {
            // Replaces the whole stored JSON string, so any definitions held before are
            // overwritten rather than merged.
            DefinitionStr = tagDefinitions.ToSerializedString(SerializationType.Json);
        }  
        #endregion
    }
}
