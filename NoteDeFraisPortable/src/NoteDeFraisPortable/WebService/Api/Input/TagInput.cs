/*
 * Carries the fields a client sends to create or describe a tag, serialized as a data contract in
 * which only the name is required; the three enum settings are nullable, so an omitted value stays
 * null instead of taking a default.
 */
namespace NoteDeFraisPortable.WebService.Api.Input
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using NoteDeFraisPortable.WebService.Api.Interfaces;
    using NoteDeFraisPortable.Model;

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TagInput : ITagInput
    {
        /// <summary>
        /// Leaves every property null, for serializers and object initializers.
        /// </summary>
        public TagInput()
        {
        }

        /// <summary>
        /// Sets only name and description, so the enum settings stay null.
        /// </summary>
        public TagInput(string name, string description)
        {
            Name = name;
            Description = description;
        }

        [DataMember(IsRequired = true)]
        [Description("Name of the tag.")]
        public string Name { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Description of the tag.")]
        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a missing value stays distinguishable from the enum's zero value.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Enum flag attribute which is the use type of the tag : ")]
        public TagUseTypeEnum? UseType { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Enum attribute which is the user-types who can add the tags : ")]
        public TagUserTypeEnums? UsedBy { get; set; }
        
        [DataMember(IsRequired = false)]
        [Description("Enum attribute which is the user-types who can see the tags : ")]
        public TagVisibleToEnums? VisibleTo { get; set; }
    }
}
