/*
 * Represents a company attached to a contact as a model class that SQLite.Net maps to columns,
 * data-contract serialization sends as members, and the exporter can list (only Name and Mail
 * carry export labels, at orders 12 and 13). GetFrom turns a ContactCompanyInDb row into this
 * model by copying its fields one by one, including the sync bookkeeping (SyncVersion,
 * CreationVersion, SyncState) and the owning User_Id. The constructor gives every new instance a
 * creation time, which GetFrom then overwrites with the stored one.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.WebService.Api.Response;
using SQLite.Net.Attributes;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    //NOVIDEO
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class ContactCompany : ABindableWithSyncState, IWithName, IWithLastChangedBy, IContactCompanyPublicAPI
	{
        /// <summary>
        /// CreationDate is copied, so the result keeps the stored date.
        /// </summary>
        public static ContactCompany GetFrom(ContactCompanyInDb contactCompanyInDb)
        {
            // The object initializer runs after the parameterless constructor, so the
            // DateTime.UtcNow stamp set there is replaced by the row's CreationDate. A null
            // contactCompanyInDb throws NullReferenceException on the first property read. Any
            // property added to the class must also be added here, or loaded instances will leave
            // it at its default.
            return new ContactCompany
            {
                Id = contactCompanyInDb.Id,
                Name = contactCompanyInDb.Name,
                Mail = contactCompanyInDb.Mail,
                WebSite = contactCompanyInDb.WebSite,
                PhoneNumbersStr = contactCompanyInDb.PhoneNumbersStr,
                Address = contactCompanyInDb.Address,
                ZipCode = contactCompanyInDb.ZipCode,
                City = contactCompanyInDb.City,
                CountryCode = contactCompanyInDb.CountryCode,
                SyncVersion = contactCompanyInDb.SyncVersion,
                CreationVersion = contactCompanyInDb.CreationVersion,
                SyncState = contactCompanyInDb.SyncState,
                User_Id = contactCompanyInDb.User_Id,
                CreationDate = contactCompanyInDb.CreationDate
            };
        }

		/// <summary>
		/// The creation stamp is UTC at construction; loaders that go through GetFrom replace it
		/// with the stored value.
		/// </summary>
		public ContactCompany()
		{
            // The value has DateTimeKind.Utc, so showing it needs a conversion to local time.
            // DataContractSerializer builds objects without calling constructors, so deserialized
            // instances get CreationDate only from the serialized data.
            this.CreationDate = DateTime.UtcNow;
		}

		#region AttributedProperties

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("Name")]
		[DataMember]
        [ExportableProperty("GenExport.Contact.CompanyName", order: 12)]
		public string Name { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("Mail")]
		[DataMember]
        [ExportableProperty("GenExport.Contact.CompanyMail", order: 13)]
		public string Mail { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("WebSite")]
        [DataMember]
		public string WebSite { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("PhoneNumbersStr")]
		[DataMember]
		public string PhoneNumbersStr { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("Address")]
		[DataMember]
		public string Address { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("ZipCode")]
		[DataMember]
        public string ZipCode { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("City")]
		[DataMember]
		public string City { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("CountryCode")]
		[DataMember]
		public string CountryCode { get; set; }

        /// <summary>
        /// HELP[ContactCreationDate]
        /// </summary>
        [Column("CreationDate")]
		[DataMember]
	    public DateTime CreationDate { get; set; }

        /// <summary>
        /// HELP[VideoUserManagement]
        /// </summary>
        [Column("User_Id")]
		[DataMember]
		public Guid? User_Id { get; set; }
		#endregion
	}
}
