using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Contact as exposed by the public API. It is built either from loose values or from a
    /// Model.Contact, and both paths copy every field.
    /// </summary>
    public class ContactResponse : IContactPublicAPI
    {
        /// <summary>
        ///     Unique identifier of the contact.
        /// </summary>
        [DataMember]
        [Description("Unique identifier of the contact.")]
        public Guid Id { get; set; }

        /// <summary>
        ///     Unique identifier of the user who added the contact.
        /// </summary>
        [DataMember] [Description("Unique identifier of the user who added the contact.")]
        public Guid? User_Id { get; set; }

        /// <summary>
        ///     Contact company identifier related to the contact.
        /// </summary>
        [DataMember] [Description("Contact company identifier related to the contact.")]
        public Guid? ContactCompany_Id { get; set; }

        /// <summary>
        ///     First name of the contact.
        /// </summary>
        [DataMember] [Description("First name of the contact.")]
        public string FirstName { get; set; }

        /// <summary>
        ///     Last name of the contact.
        /// </summary>
        [DataMember] [Description("Last name of the contact.")]
        public string LastName { get; set; }

        /// <summary>
        ///     Role of the contact.
        /// </summary>
        [DataMember] [Description("Role of the contact.")]
        public string Role { get; set; }

        /// <summary>
        ///     Mail of the contact.
        /// </summary>
        [DataMember] [Description("Mail of the contact.")]
        public string Mail { get; set; }

        /// <summary>
        ///     Phone number of the contact.
        /// </summary>
        [DataMember(Name = "PhoneNumber")]
        [Description("Phone number of the contact.")]
        public string PhoneNumbersStr { get; set; }

        /// <summary>
        ///     Address of the contact.
        /// </summary>
        [DataMember] [Description("Address of the contact.")]
        public string Address { get; set; }

        /// <summary>
        ///     Zip code of the contact.
        /// </summary>
        [DataMember] [Description("Zip code of the contact.")]
        public string ZipCode { get; set; }

        /// <summary>
        ///     City of the contact.
        /// </summary>
        [DataMember] [Description("City of the contact.")]
        public string City { get; set; }

        /// <summary>
        ///     ISO Country code of the contact.
        /// </summary>
        [DataMember] [Description("ISO Country code of the contact.")]
        public string CountryCode { get; set; }

        /// <summary>
        ///     Specifies if the contact is a coworker.
        /// </summary>
        [DataMember] [Description("Specifies if the contact is a coworker.")]
        public bool IsCoworker { get; set; }

        /// <summary>
        ///     Specifies if the contact is shared with all users.
        /// </summary>
        [DataMember] [Description("Specifies if the contact is shared with all users.")]
        public bool IsShared { get; set; }

        /// <summary>
        ///     Creation date of the contact. Respects the standard ISO 8601 date format. e.g:
        ///     2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Creation date of the contact. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime CreationDate { get; set; }

        /// <summary>
        ///     Additional Information about the contact.
        /// </summary>
        [DataMember] [Description("Additional Information about the contact.")]
        public string ExtraData { get; set; }

        /// <summary>
        ///     Specifies if the contact is active or not.
        /// </summary>
        [DataMember] [Description("Specifies if the contact is active or not.")]
        public bool? IsActive { get; set; }

        /// <summary>
        ///     Full name of the contact.
        /// </summary>
        [Description("Full name of the contact.")]
        public string FullName { get; set; }

        /// <summary>
        ///     Extra Informations about the contact.
        /// </summary>
        [Description("Extra Informations about the contact.")]
        public string ContactInfo { get; set; }

        /// <summary>
        ///     Response to request for getting a contact
        /// </summary>
        [JsonConstructor]
        public ContactResponse()
        {
        }

        /// <summary>
        ///     Response to request for getting a contact
        /// </summary>
        public ContactResponse(Guid id, Guid? userId, Guid? contactCompanyId, string firstName, string lastName, string role,
            string mail, string phoneNumbersStr, string address, string zipCode, string city, string countryCode,
            bool isCoworker, bool isShared, DateTime creationDate, string extraData, bool? isActive, string fullName, string contactInfo)
        {
            // Values are stored as given. Strings are not trimmed, sanitized or checked, and
            // assignment order does not matter because no property depends on another.
            Id = id;
            ContactCompany_Id = contactCompanyId;
            User_Id = userId;
            FirstName = firstName;
            LastName = lastName;
            Role = role;
            Mail = mail;
            // The phone number is carried as one string and is not split into separate numbers.
            PhoneNumbersStr = phoneNumbersStr;
            Address = address;
            City = city;
            CountryCode = countryCode;
            IsCoworker = isCoworker;
            // A missing activity flag is reported as active, so these constructors never leave
            // IsActive null. Only the parameterless constructor used by Json.NET can leave it
            // null, when the payload omits the field.
            IsActive = isActive?? true;
            IsShared = isShared;
            CreationDate = creationDate;
            ZipCode = zipCode;
            ExtraData = extraData;
            FullName = fullName;
            ContactInfo = contactInfo;
        }

        /// <summary>
        ///     Response to request for getting a contact
        /// </summary>
        public ContactResponse(Model.Contact contact)
        {
            // contact must not be null, or the first member access throws NullReferenceException.
            Id = contact.Id;
            ContactCompany_Id = contact.ContactCompany_Id;
            User_Id = contact.User_Id;
            FirstName = contact.FirstName;
            LastName = contact.LastName;
            Role = contact.Role;
            Mail = contact.Mail;
            PhoneNumbersStr = contact.PhoneNumbersStr;
            Address = contact.Address;
            City = contact.City;
            CountryCode = contact.CountryCode;
            IsCoworker = contact.IsCoworker;
            // This uses the same default as the other constructor: a null IsActive on the model
            // becomes true.
            IsActive = contact.IsActive?? true;
            IsShared = contact.IsShared;
            // CreationDate is copied with its DateTimeKind; its text form is left to
            // IsoDateTimeConverterFixedFormat on the property.
            CreationDate = contact.CreationDate;
            ZipCode = contact.ZipCode;
            ExtraData = contact.ExtraData;
            
            // FullName and ContactInfo are copied from the model, not rebuilt from FirstName,
            // LastName or the other fields.
            FullName = contact.FullName;
            ContactInfo = contact.ContactInfo;
        }
    }
}
