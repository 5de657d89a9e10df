/*
 * Bundles a contact and its contact company into one response built from a single
 * ContactWithContactCompany model. The constructor fills both parts from that model. When the
 * model is null it uses empty default-constructed responses instead, so the serialized output
 * carries two objects rather than null members.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ContactWithContactCompanyResponse
    {
        /// <summary>
        ///     Details of the contact
        /// </summary>
        [DataMember] [Description("Details of the contact.")]
        public ContactResponse ContactResponse { get; set; }

        /// <summary>
        ///     Details of the contact company
        /// </summary>
        [DataMember] [Description("Details of the contact company.")]
        public ContactCompanyResponse ContactCompanyResponse { get; set; }

        /// <summary>
        /// Takes a model that may be null; both properties are set on every path, so neither is
        /// left null after construction.
        /// </summary>
        public ContactWithContactCompanyResponse(ContactWithContactCompany contactWithContactCompany)
        {
            // Arguments are positional and must follow the ContactResponse constructor order,
            // where ZipCode comes before City; that constructor also turns a null IsActive into
            // true.
            ContactResponse =
                (contactWithContactCompany != null) ? new ContactResponse(
                    contactWithContactCompany.Id,
                    contactWithContactCompany.User_Id,
                    contactWithContactCompany.ContactCompany_Id,
                    contactWithContactCompany.FirstName,
                    contactWithContactCompany.LastName,
                    contactWithContactCompany.Role,
                    contactWithContactCompany.Mail,
                    contactWithContactCompany.PhoneNumbersStr,
                    contactWithContactCompany.Address,
                    contactWithContactCompany.ZipCode,
                    contactWithContactCompany.City,
                    contactWithContactCompany.CountryCode,
                    contactWithContactCompany.IsCoworker,
                    contactWithContactCompany.IsShared,
                    contactWithContactCompany.CreationDate,
                    contactWithContactCompany.ExtraData,
                    contactWithContactCompany.IsActive,
                    contactWithContactCompany.FullName,
                    contactWithContactCompany.ContactInfo) : new ContactResponse();

            // The company response is built from the model's nested ContactCompany object, not
            // from the ContactCompany_Id passed above.
            ContactCompanyResponse = (contactWithContactCompany != null) ?
                new ContactCompanyResponse(contactWithContactCompany.ContactCompany) :
                new ContactCompanyResponse();
        }
    }
}
