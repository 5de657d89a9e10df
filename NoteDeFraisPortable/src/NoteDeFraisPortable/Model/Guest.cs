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
        /// The id as the guests list binds it (the remove icon's parameter), as Contact's; empty without one.
        /// </summary>
        public string IdStr => Id.GetValueOrDefault() != Guid.Empty ? Id.ToString() : string.Empty;

        /// <summary>
        /// What the guests list shows under the name: the mail, as Contact's (a guest keeps no company).
        /// </summary>
        public string ContactInfo => Mail;

        /// <summary>
        /// True when this guest is the given contact.
        /// </summary>
        public bool IsSame(Contact contact)
        {
            return contact != null && Id == contact.Id;
        }
    }
}
