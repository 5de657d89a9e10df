using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// The contact Update Input.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ContactUpdateInput : IContactInput
    {
        /// <summary>
        /// Constructor init
        /// </summary>
        public ContactUpdateInput()
        {

        }

        /// <summary>
        /// Constructor with contact parameter
        /// </summary>
        /// <param name="contact"></param>
        public ContactUpdateInput(ContactWithContactCompanyData contact)
        {
            // MemberwiseUpdateUsing is an extension from Bratera.Service.Common; its copying
            // rules live there, so properties renamed here may stop being filled from the contact
            // without any compile error.
            this.MemberwiseUpdateUsing(contact);
        }

        /// <summary>First name of the contact.</summary>
        [DataMember(IsRequired = false)]
        [Description("First name of the contact.")]
        public string ContactFirstName { get; set; }

        /// <summary>Last name of the contact.</summary>
        [DataMember(IsRequired = false)]
        [Description("Last name of the contact.")]
        public string ContactLastName { get; set; }

        /// <summary>Role of the contact.</summary>
        [DataMember(IsRequired = false)]
        [Description("Role of the contact.")]
        public string ContactRole { get; set; }

        /// <summary>Mail of the contact.</summary>
        [DataMember(IsRequired = false)]
        [Description("Mail of the contact.")]
        public string ContactMail { get; set; }

        /// <summary>Phone number of the contact.</summary>
        [DataMember(IsRequired = false, Name = "ContactPhoneNumber")]
        [Description("Phone number of the contact.")]
        public string ContactPhoneNumbersStr { get; set; }

        /// <summary>Address of the contact.</summary>
        [DataMember(IsRequired = false)]
        [Description("Address of the contact.")]
        public string ContactAddress { get; set; }

        /// <summary>Zip code of the contact.</summary>
        [DataMember(IsRequired = false)]
        [Description("Zip code of the contact.")]
        public string ContactZipCode { get; set; }

        /// <summary>City of the contact.</summary>
        [DataMember(IsRequired = false)]
        [Description("City of the contact.")]
        public string ContactCity { get; set; }

        /// <summary>Country code of the contact.</summary>
        [DataMember(IsRequired = false)]
        [Description("Country code of the contact.")]
        public string ContactCountryCode { get; set; }

        /// <summary>Specifies if the contact is a coworker or not.</summary>
        [DataMember(IsRequired = false)]
        [Description("Specifies if the contact is a coworker or not.")]
        public bool IsCoworker { get; set; }

        /// <summary>Specifies if the contact is shared or not with all employees.</summary>
        [DataMember(IsRequired = false)]
        [Description("Specifies if the contact is shared or not with all employees.")]
        public bool IsShared { get; set; }

        /// <summary>Name of the contact company.</summary>
        [DataMember(IsRequired = false)]
        [Description("Name of the contact company.")]
        public string ContactCompanyName { get; set; }

        /// <summary>Mail of the contact company.</summary>
        [DataMember(IsRequired = false)]
        [Description("Mail of the contact company.")]
        public string ContactCompanyMail { get; set; }

        /// <summary>Website of the contact company.</summary>
        [DataMember(IsRequired = false)]
        [Description("Website of the contact company.")]
        public string ContactCompanyWebSite { get; set; }

        /// <summary>Phone number of the contact company.</summary>
        [DataMember(IsRequired = false, Name = "ContactCompanyPhoneNumber")]
        [Description("Phone number of the contact company.")]
        public string ContactCompanyPhoneNumbersStr { get; set; }

        /// <summary>Address of the contact company.</summary>
        [DataMember(IsRequired = false)]
        [Description("Address of the contact company.")]
        public string ContactCompanyAddress { get; set; }

        /// <summary>Zip code of the contact company.</summary>
        [DataMember(IsRequired = false)]
        [Description("Zip code of the contact company.")]
        public string ContactCompanyZipCode { get; set; }

        /// <summary>City of the contact company.</summary>
        [DataMember(IsRequired = false)]
        [Description("City of the contact company.")]
        public string ContactCompanyCity { get; set; }

        /// <summary>Country code of the contact company.</summary>
        [DataMember(IsRequired = false)]
        [Description("Country code of the contact company.")]
        public string ContactCompanyCountryCode { get; set; }
    }
}
