/*
 * Flat input shape that carries a contact and its company side by side, as plain string properties
 * prefixed Contact and ContactCompany plus two flags. It holds no logic and serves as an
 * IContactInput, and no property links the two halves by id.
 */
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService.Api.Input;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
	public class ContactWithContactCompanyData : IContactInput
	{
        //No videos on this container class.

        // Contact

        [DataMember] 
		public string ContactFirstName { get; set; }

        [DataMember]
        public string ContactLastName { get; set; }

        [DataMember]
        public string ContactRole { get; set; }

        [DataMember]
        public string ContactMail { get; set; }

        [DataMember]
        public string ContactPhoneNumbersStr { get; set; }

        [DataMember]
        public string ContactAddress { get; set; }

        [DataMember]
        public string ContactZipCode { get; set; }

        [DataMember]
        public string ContactCity { get; set; }

        [DataMember]
        public string ContactCountryCode { get; set; }

        /// <summary>
        /// Marked as optional, so a payload without it leaves the flag false; the same holds for
        /// IsShared below.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsCoworker { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsShared { get; set; }


		// ContactCompany

        [DataMember]
		public string ContactCompanyName { get; set; }

        /// <summary>
        /// The company fields mirror the contact fields, with a name and web site in place of first
        /// name, last name and role.
        /// </summary>
        [DataMember]
        public string ContactCompanyMail { get; set; }

        [DataMember]
        public string ContactCompanyWebSite { get; set; }

        [DataMember]
        public string ContactCompanyPhoneNumbersStr { get; set; }

        [DataMember]
        public string ContactCompanyAddress { get; set; }

        [DataMember]
        public string ContactCompanyZipCode { get; set; }

        [DataMember]
        public string ContactCompanyCity { get; set; }

        [DataMember]
        public string ContactCompanyCountryCode { get; set; }
    }
}
