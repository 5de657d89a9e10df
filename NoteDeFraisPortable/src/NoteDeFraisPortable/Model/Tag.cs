using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A tag (group) of the company; its definition maps pay id kinds to the pay ids it matches.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Tag : BaseTag
    {
        public Tag()
        {
        }

        public Tag(string name, string description, string definitionStr, bool isActive, TagTypeEnum? tagType, TagUseTypeEnum? useType = null,
            TagUserTypeEnums? usedBy = null, TagVisibleToEnums? visibleTo = null) : base(name, description, definitionStr)
        {
            IsActive = isActive;
            TagType = tagType;
            UseType = useType;
            UsedBy = usedBy;
            VisibleTo = visibleTo;
        }

        /// <summary>
        /// Set when the tag is removed from the company.
        /// </summary>
        [Column(nameof(Remove))]
        [DataMember(IsRequired = false)]
        public bool Remove { get; set; }

        /// <summary>
        /// Set when the tag stands for an extra field rather than a group.
        /// </summary>
        [Column(nameof(ExtraField))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? ExtraField { get; set; }

        public bool IsExtraField() => ExtraField == true;

        /// <summary>
        /// The definition as a map from pay id kind to pay id; null when there is no definition.
        /// </summary>
        public Dictionary<PayIdType, string> GetTagDefinitions()
        {
            return string.IsNullOrWhiteSpace(DefinitionStr) ? null : DefinitionStr.FromSerializedString<Dictionary<PayIdType, string>>(SerializationType.Json);
        }
    }
}
