/*
 * Represents an address-book contact that is stored in SQLite, serialized through the data
 * contract and JSON, and exported column by column in ExportableProperty order. A new instance
 * starts active with a UTC creation time, and GetFrom builds a detached copy from a loaded row.
 * FullName and ContactInfo are computed on read. ContactInfo keeps its first result in a private
 * field and may ask ViewModel.Current for the company name. Setting DirtyOptimizeForSync makes
 * both computed texts return null, while IsReadOnly and CanAutoSetPickerValue depend on the user
 * held by ViewModel.Current.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.WebService.Api.Response;
using SQLite.Net.Attributes;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    //VIDEO
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class Contact : ABindableWithSyncState, IWithLastChangedBy, IContactPublicAPI, IWithExtraData, IWithCustomFields, IWithStartAndEndDates, IWithCustomFieldsBase, IWithReadOnly
	{		
		/// <summary>
		/// Any caller that assigns these fields afterwards replaces the defaults, as GetFrom's
		/// object initializer does, since an initializer runs after the constructor.
		/// </summary>
		public Contact ()
		{
			IsActive = true;
            CreationDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Copies the persisted fields into a fresh instance. IsBrateraUser is not copied and
        /// stays false, and the cached contact info starts empty again.
        /// </summary>
        public static Contact GetFrom(Contact contactInDb)
        {
            // Because the initializer runs after the constructor, CreationDate comes from the
            // source row rather than the current time. A null IsActive becomes true, while false
            // stays false. DirtyOptimizeForSync is copied too, so a copy of a flagged contact also
            // returns null for FullName and ContactInfo.
            return new Contact
            {
                ContactCompany_Id = contactInDb.ContactCompany_Id,
                Id = contactInDb.Id,
                User_Id = contactInDb.User_Id,
                FirstName = contactInDb.FirstName,
                LastName = contactInDb.LastName,
                Role = contactInDb.Role,
                Mail = contactInDb.Mail,
                PhoneNumbersStr = contactInDb.PhoneNumbersStr,
                Address = contactInDb.Address,
                City = contactInDb.City,
                CountryCode = contactInDb.CountryCode,
                IsCoworker = contactInDb.IsCoworker,
                IsActive = contactInDb.IsActive.HasValue ? contactInDb.IsActive :  true,
                IsShared = contactInDb.IsShared,
                SyncVersion = contactInDb.SyncVersion,
                SyncState = contactInDb.SyncState,
                CreationVersion = contactInDb.CreationVersion,
                CreationDate = contactInDb.CreationDate,
                ZipCode = contactInDb.ZipCode,
                ExtraData = contactInDb.ExtraData,
                DirtyOptimizeForSync = contactInDb.DirtyOptimizeForSync,
                CustomFieldsStr = contactInDb.CustomFieldsStr
            };
        }

        #region AttributedProperties

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("User_Id")]
        [DataMember(EmitDefaultValue = false)]
        public Guid? User_Id { get; set; }

        /// <summary>
        /// Links the contact to its company. ContactInfo uses it to look up the company name when
        /// Mail is empty, and ContactWithContactCompany drops the attached company when this is
        /// null.
        /// </summary>
        [Column("ContactCompany_Id")]
        [DataMember(EmitDefaultValue = false)]
        public Guid? ContactCompany_Id { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("FirstName")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.FirstName", order: 0)]
        public string FirstName { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("LastName")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.LastName", order: 1)]
        public string LastName { get; set; }

        /// <summary>
        /// HELP[ContactRole]
        /// </summary>
        [Column("Role")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.Contact.Role", order: 3)]
        public string Role { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("Mail")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.DefaultKeys.OwnerMail", order: 2)]
        public string Mail { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("PhoneNumbersStr")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.PhoneNumber", order: 4)]
        public string PhoneNumbersStr { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("Address")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.Address", order: 5)]
        public string Address { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("ZipCode")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.ZipCode", order: 6)]
        public string ZipCode { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("City")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.City", order: 7)]
        public string City { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("CountryCode")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.CountryCode", order: 8)]
        public string CountryCode { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("IsCoworker")]
        [DataMember(IsRequired = false)]
        [ExportableProperty("GenExport.Contact.IsCoworker", order: 9)]
        public bool IsCoworker { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement] 
        /// </summary>
        [Column("IsShared")]
        [DataMember(IsRequired = false)]
        [ExportableProperty("GenExport.Contact.IsShared", order: 10)]
        public bool IsShared { get; set; }

        /// <summary>
        /// HELP[ContactCreationDate]
        /// </summary>
        [Column("CreationDate")]
        [DataMember]
	    public DateTime CreationDate { get; set; }

        /// <summary>
        /// HELP[ContactExtraData]
        /// </summary>
        [Column("ExtraData")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ExportableProperty("GenExport.ExtraData", order: 12)]
        public string ExtraData { get; set; }

        /// <summary>
        /// HELP[ContactIsActive]
        /// </summary>
        [Column("IsActive")]
        [DataMember]
        [ExportableProperty("GenExport.DefaultKeys.IsActive", 11)]
        public bool? IsActive { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("CustomFieldsStr")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        [ExportableProperty("GenExport.CustomFieldsStr", order: 19)]
        public string CustomFieldsStr { get; set; }
        #endregion

        #region NonAttributedProperties

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default)]
        public string FullName
        {
            get
            {
                // While the sync flag is set no name is computed, and the JSON output carries null
                // because null values are included.
                if (DirtyOptimizeForSync) return null;

                // The name is built only when both parts are non-null; otherwise it falls back to
                // UserAndLogin.GetFullNameFromEmail on Mail. Empty strings count as present:
                // FirstName "Ann" with LastName "" gives "Ann " trimmed to "Ann", and two empty
                // names give an empty string rather than the mail fallback.
                return FirstName == null || LastName == null
                    ? UserAndLogin.GetFullNameFromEmail(Mail)
                    : (FirstName + " " + LastName).Trim();
            }
        }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Ignore]
        public string IdStr
        {
            // An unassigned Guid.Empty id yields string.Empty instead of its formatted text.
            get { return this.Id != Guid.Empty ? this.Id.ToString() : string.Empty; }
        }

        /// <summary>
        /// True if the user has a login for Bratera. Not persisted in DB.
        /// </summary>
        [NotPersisted]
        [DataMember]
        public bool IsBrateraUser { get; set; }

        // no DataMember as it is a property (to save memory) but we need to add it in SQLiteExtensions not to crash when register
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include, Required = Required.Default)]
        public string ContactInfo
        {
            get
            {
                // This is checked before the cache, so the flag hides even a value computed
                // earlier without clearing it.
                if (DirtyOptimizeForSync) return null;

                // Once any value is stored, including an empty string, it is returned for the life
                // of the object. Later changes to Mail or ContactCompany_Id do not refresh it.
                if(_contactInfo != null) 
                        return _contactInfo;

                // Mail takes priority whenever it has text; the company name is used only for
                // contacts without a mail.
                if (!string.IsNullOrEmpty(Mail))
                {
                    _contactInfo = Mail;
                }
                else
                {
                    // Without a current view model the empty result is returned but not stored, so
                    // a later read can still resolve the company name.
                    if (ViewModel.Current == null) return string.Empty;

                    // When there is no company id, or the lookup returns null, an empty string is
                    // stored for good.
                    var c = this.ContactCompany_Id.HasValue 
                        ? ViewModel.Current.GetCompanyContact(this.ContactCompany_Id.Value) 
                        : null;

                    _contactInfo = c != null ? c.Name : string.Empty;
                }

                return _contactInfo;
            }
        }

        /// <summary>
        /// Backing store for ContactInfo, kept out of the data contract; null means not yet
        /// computed.
        /// </summary>
        [IgnoreDataMember]
        private string _contactInfo;

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                // A contact is read-only only when a view model exists and its user is neither an
                // admin nor the contact's User_Id. With no view model, every contact is editable.
                if (ViewModel.Current != null)
                {
                    var user = ViewModel.Current.User;
                    return !user.IsAdmin() && user.Id != User_Id;
                }
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Runtime-only switch that is neither stored in SQLite nor part of the data contract. When
        /// true, FullName and ContactInfo return null instead of computing.
        /// </summary>
        [NotPersisted]
        [IgnoreDataMember]
        public bool DirtyOptimizeForSync { get; set; } = false;

        /// <summary>
        /// The match rule depends on the other contact's id. A non-empty id must equal this Id,
        /// while an empty id falls back to exact, case-sensitive Mail equality. For example, an
        /// empty id with both mails null counts as the same contact, and a non-empty other.Id never
        /// compares mails.
        /// </summary>
        public bool IsSame(Contact other)
        {
            if (other == null) return false;
            
            return (other.Id != Guid.Empty && other.Id == Id)
                || (other.Id == Guid.Empty && other.Mail == Mail);
        }

        /// <summary>
        /// A null IsActive counts as active, matching the constructor and GetFrom defaults.
        /// </summary>
        public bool GetIsActive()
        {
            return this.IsActive ?? true;
        }

        /// <summary>
        /// Contacts belong to no project, so this always reports none.
        /// </summary>
        public Guid? GetProjectId()
        {
            return null;
        }

        /// <summary>
        /// Read as isNewItem || (editable &amp;&amp; items non-empty &amp;&amp; exactly one item).
        /// A new item always allows auto-selection; otherwise the contact must not be read-only and
        /// items must hold exactly one entry. Count() enumerates items again after the emptiness
        /// check.
        /// </summary>
        public bool CanAutoSetPickerValue(bool isNewItem, System.Collections.Generic.IEnumerable<IWithId> items)
        {
            return isNewItem || !this.IsReadOnly && !items.IsNullOrEmpty() && items.Count() == 1;
        }

        /// <summary>
        /// Contacts have no validity period, so both date getters always return null.
        /// </summary>
        public DateTime? GetStartDate()
        {
            return null;
        }

        public DateTime? GetEndDate()
        {
            return null;
        }
    }
}
