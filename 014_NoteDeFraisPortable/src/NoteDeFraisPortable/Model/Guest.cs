using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A guest or coworker attached to an expense; Id is the contact's when it comes from one.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Guest
    {
        public Guest()
        {
        }

        public Guest(Contact contact)
        {
            Id = contact.Id;
            FullName = InvoicesHelpersExtenstions.GetContactFullName(contact);
            Mail = contact.Mail;
            IsCoworker = contact.IsCoworker;
        }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? Id { get; set; }

        [DataMember]
        public string FullName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Mail { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? IsCoworker { get; set; }

        /// <summary>
        /// True when this guest is the given contact.
        /// </summary>
        public bool IsSame(Contact contact)
        {
            return contact != null && Id == contact.Id;
        }
    }
}
