/*
 * Defines a tag entity that is stored through SQLite column mappings and exchanged as a data
 * contract, and is compared with other tags by its Guid Id alone. Two constructors start from
 * fresh defaults: a new Id, the current UTC time and the active flag. The long constructor instead
 * sets every field itself. DefinitionStr is the only guarded property: blank input becomes null
 * and text that is not JSON is rejected.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BaseTag : ABindableWithSyncState, IWithId, IPersistentObject, IEquatable<BaseTag>
    {

        
        /// <summary>
        /// Backing store for DefinitionStr. It holds either null or a string that passed
        /// IsValidJson.
        /// </summary>
        private string _definitionStr;

        public BaseTag()
        {
            Id = Guid.NewGuid();
            CreationDate = DateTime.UtcNow;
            IsActive = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so Id, CreationDate and IsActive are set first.
        /// definitionStr, including its null default, then goes through the DefinitionStr setter,
        /// which can throw.
        /// </summary>
        public BaseTag(string name, string description, string definitionStr = null) : this()
        {
            Name = name;
            Description = description;
            DefinitionStr = definitionStr;
        }

        /// <summary>
        /// Does not chain to the parameterless constructor. It assigns Id itself, takes
        /// CreationDate and IsActive from the caller, and leaves DefinitionStr null.
        /// </summary>
        public BaseTag(string name, string description, DateTime creationDate, bool isActive,
            TagTypeEnum? tagType, Guid partnerOrCompanyId, TagUseTypeEnum? useType, TagUserTypeEnums? usedBy, TagVisibleToEnums? visibleTo)
        {
            Id = Guid.NewGuid();
            Name = name;
            Description = description;
            CreationDate = creationDate;
            IsActive = isActive;
            TagType = tagType;
            UseType = useType;
            PartnerOrCompany_Id = partnerOrCompanyId;
            UsedBy = usedBy;
            VisibleTo = visibleTo;
        }

        [Column("Name")]
        [DataMember]
        public string Name { get; set; }

        [Column("Description")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Description { get; set; }

        [Column("CreationDate")]
        [DataMember]
        public DateTime CreationDate { get; set; }

        [Column("IsActive")]
        [DataMember]
        public bool IsActive { get; set; }

        [Column("TagType")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public TagTypeEnum? TagType { get; set; }

        [Column("TagUseType")]
        [DataMember(IsRequired = false)]
        public TagUseTypeEnum? UseType { get; set; }

        [Column("UsedBy")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public TagUserTypeEnums? UsedBy { get; set; }

        [Column("VisibleTo")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public TagVisibleToEnums? VisibleTo { get; set; }

        [Column("DefinitionStr")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DefinitionStr
        {
            get { return _definitionStr; }
            set
            {
                // Only a string of exactly one space is normalized here; other whitespace, such as
                // two spaces, still has to pass the JSON check below.
                if (value.IsNullOrEmpty() || value == " ")
                {
                    _definitionStr = null;
                }
                else 
                {
                    // Throws before assigning, so a rejected value leaves the previous definition
                    // in place.
                    if(!value.IsValidJson())
                        throw new Exception("defintionStr is not a valid json string");
                    _definitionStr = value;
                }

            }
        }

        /// <summary>
        /// Unlike the other persisted values, this property carries a DataMember attribute but no
        /// Column attribute.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid PartnerOrCompany_Id { get; set; }

        /// <summary>
        /// Two tags are equal when their Ids match, whatever their other fields hold; a null
        /// argument gives false.
        /// </summary>
        public bool Equals(BaseTag other)
        {
            if (other == null)
                return false;

            return Id.Equals(other.Id);
        }

    }
}
