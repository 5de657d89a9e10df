using System;
using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Something that happened to an element (mission, invoice, vehicle ...): what, when and by whom.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Event : IWithId, IPersistentObject
    {
        [PrimaryKey]
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public DateTime EventDate { get; set; }

        [DataMember]
        public Guid Element_Id { get; set; }

        [DataMember]
        public ElementType ElementType { get; set; }

        [DataMember]
        public EventType EventType { get; set; }

        [DataMember]
        public Guid User_Id { get; set; }

        [DataMember]
        public Guid Company_Id { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsNotified { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsVisible { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ValidatorUserType? UserType { get; set; }

        /// <summary>
        /// The user on whose behalf the event was made, when it was delegated.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? OnBehalfOf { get; set; }
    }
}
