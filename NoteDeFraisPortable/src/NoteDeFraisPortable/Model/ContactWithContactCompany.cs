/*
 * Extends Contact with the company it belongs to and, for guest-based contacts, a settings
 * dictionary, so a contact and its company travel together in one serialized object. Instances are
 * built from a given company, an empty company, a Guest, or a Contact and ContactCompany pair
 * loaded together.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SQLite.Net.Attributes;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    //NOVIDEO
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class ContactWithContactCompany : Contact
	{
        /// <summary>
        /// The other Contact fields keep the base constructor's defaults: active, and created now.
        /// </summary>
        public ContactWithContactCompany(ContactCompany contactCompany)
        {
            ContactCompany = contactCompany;
        }

	    /// <summary>
	    /// Ensures ContactCompany is not null for a default-built instance.
	    /// </summary>
	    public ContactWithContactCompany()
            : this(new ContactCompany())
        {
        }

        /// <summary>
        /// The guest's full name goes into FirstName and LastName is set to empty, so FullName
        /// returns the trimmed guest name instead of using the mail fallback. A null IsCoworker
        /// becomes false. Only this constructor sets CompanySubsidiaryConfigSettings; the others
        /// leave it null.
        /// </summary>
        public ContactWithContactCompany(Guest guest, Dictionary<string, string> companySubsidiaryConfigSettings = null)
            : this(new ContactCompany())
        {
            this.Mail = guest.Mail;
            this.FirstName = guest.FullName;
            this.LastName = string.Empty;
            this.IsCoworker = guest.IsCoworker.HasValue && guest.IsCoworker.Value;
            this.CompanySubsidiaryConfigSettings = companySubsidiaryConfigSettings;
        }

        /// <summary>
        /// Unlike Contact.GetFrom, this copy keeps IsBrateraUser, leaves a null IsActive as null,
        /// and does not copy DirtyOptimizeForSync.
        /// </summary>
        public ContactWithContactCompany(Tuple<Contact, ContactCompany> contactWithContactCompany)
        {
            this.IsBrateraUser = contactWithContactCompany.Item1.IsBrateraUser;
            this.ContactCompany_Id = contactWithContactCompany.Item1.ContactCompany_Id;
            this.Id = contactWithContactCompany.Item1.Id;
            this.User_Id = contactWithContactCompany.Item1.User_Id;
            this.FirstName = contactWithContactCompany.Item1.FirstName;
            this.LastName = contactWithContactCompany.Item1.LastName;
            this.Role = contactWithContactCompany.Item1.Role;
            this.Mail = contactWithContactCompany.Item1.Mail;
            this.PhoneNumbersStr = contactWithContactCompany.Item1.PhoneNumbersStr;
            this.Address = contactWithContactCompany.Item1.Address;
            this.City = contactWithContactCompany.Item1.City;
            this.CountryCode = contactWithContactCompany.Item1.CountryCode;
            this.IsCoworker = contactWithContactCompany.Item1.IsCoworker;
            this.IsShared = contactWithContactCompany.Item1.IsShared;
            this.SyncVersion = contactWithContactCompany.Item1.SyncVersion;
            this.SyncState = contactWithContactCompany.Item1.SyncState;
            this.CreationVersion = contactWithContactCompany.Item1.CreationVersion;
            this.CreationDate = contactWithContactCompany.Item1.CreationDate;
            this.ZipCode = contactWithContactCompany.Item1.ZipCode;
            this.ExtraData = contactWithContactCompany.Item1.ExtraData;
            this.IsActive = contactWithContactCompany.Item1.IsActive;
            this.CustomFieldsStr = contactWithContactCompany.Item1.CustomFieldsStr;
            // Depends on ContactCompany_Id having been copied above: a contact without a company
            // id gets no company, even when Item2 is set.
            this.ContactCompany = !ContactCompany_Id.HasValue ? null : contactWithContactCompany.Item2;
        }

        #region AttributedProperties
        [DataMember]
        [ExportableProperty("ContactCompany", IsNestedClass = true)]
        public ContactCompany ContactCompany { get; set; }
        #endregion

        #region NonAttributedProperties
        /// <summary>
        /// Excluded from the SQLite table but still written to JSON, including when null.
        /// </summary>
        [Ignore]        
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public Dictionary<string, string> CompanySubsidiaryConfigSettings { get; private set; }

        #endregion
    }
}
