/*
 * Holds one contact's own fields together with the fields of the contact's company, in the shape
 * the web API receives. MVC binding fills it through the parameterless constructor, while the
 * other constructor copies values from a ContactWithContactCompanyData through the
 * MemberwiseUpdateUsing extension method. In the data contract only the first and last name, mail,
 * country code and the coworker and sharing flags are marked required.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// A contact that corresponds to a manager or a moderator.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
    public class ContactInput : IContactInput
    {
        // Needed for MVC DataBinding
        public ContactInput()
        {
        }

        public ContactInput(ContactWithContactCompanyData contact)
        {
            // Any property that MemberwiseUpdateUsing does not set keeps its default: null for the
            // strings and false for the two flags.
            this.MemberwiseUpdateUsing(contact, null);
        }

        [DataMember(IsRequired = true), Description("First name of the contact.")]
        public string ContactFirstName { get; set; }

        [DataMember(IsRequired = true), Description("Last name of the contact.")]
        public string ContactLastName { get; set; }

        [DataMember(IsRequired = false), Description("Role of the contact.")]
        public string ContactRole { get; set; }

        [DataMember(IsRequired = true), Description("Mail of the contact.")]
        public string ContactMail { get; set; }

        /// <summary>
        /// On the wire this field is named ContactPhoneNumber. The Str suffix belongs only to the
        /// C# property, and a single string carries the value.
        /// </summary>
        [DataMember(IsRequired = false, Name = "ContactPhoneNumber"), Description("Phone number of the contact.")]
        public string ContactPhoneNumbersStr { get; set; }

        [DataMember(IsRequired = false), Description("Address of the contact.")]
        public string ContactAddress { get; set; }

        [DataMember(IsRequired = false), Description("Zip code of the contact.")]
        public string ContactZipCode { get; set; }

        [DataMember(IsRequired = false), Description("City of the contact.")]
        public string ContactCity { get; set; }

        [DataMember(IsRequired = true), Description("Country code of the contact.")]
        public string ContactCountryCode { get; set; }

        /// <summary>
        /// Because IsRequired is set, a DataContractSerializer rejects a message that leaves out
        /// these flags instead of defaulting them to false.
        /// </summary>
        [DataMember(IsRequired = true), Description("Specifies if the contact is a coworker or not.")]
        public bool IsCoworker { get; set; }

        [DataMember(IsRequired = true), Description("Specifies if the contact is shared or not with all employees.")]
        public bool IsShared { get; set; }

        [DataMember(IsRequired = false), Description("Name of the contact company.")]
        public string ContactCompanyName { get; set; }

        [DataMember(IsRequired = false), Description("Mail of the contact company.")]
        public string ContactCompanyMail { get; set; }

        [DataMember(IsRequired = false), Description("Website of the contact company.")]
        public string ContactCompanyWebSite { get; set; }

        /// <summary>
        /// This field is serialized as ContactCompanyPhoneNumber, like the contact's own phone
        /// field, so renaming the property does not change the contract name.
        /// </summary>
        [DataMember(IsRequired = false, Name = "ContactCompanyPhoneNumber"), Description("Phone number of the contact company.")]
        public string ContactCompanyPhoneNumbersStr { get; set; }

        [DataMember(IsRequired = false), Description("Address of the contact company.")]
        public string ContactCompanyAddress { get; set; }

        [DataMember(IsRequired = false), Description("Zip code of the contact company.")]
        public string ContactCompanyZipCode { get; set; }

        [DataMember(IsRequired = false), Description("City of the contact company.")]
        public string ContactCompanyCity { get; set; }

        [DataMember(IsRequired = false), Description("Country code of the contact company.")]
        public string ContactCompanyCountryCode { get; set; }
    }
}
