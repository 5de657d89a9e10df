/*
 * Data-contract model of a company account, holding identity, contact and address details, legal
 * identifiers, billing and subscription flags, and several configuration values kept as strings.
 * It implements a set of interfaces so one object serves wherever ids, persistence, tags, relaunch
 * settings, last-changed tracking, the public API shape, configuration or environment are
 * expected. Two helper methods turn nullable fields into plain values, giving false or zero when
 * unset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common.Model.Companies.Metadata;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace Bratera.Service.Common
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class Company: IWithId, IPersistentObject, ITaggable, IWithRelaunchConfiguration, IWithLastChangedBy, ICompanyPublicApi, IWithConfiguration, IWithEnvironment
	{
		[DataMember]
		public Guid Id { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public CompanyType CompanyType { get; set; }
		[DataMember]
		public string Address { get; set; }
		[DataMember]
		public string Mail { get; set; }
		[DataMember]
		public string Logo { get; set; }
		[DataMember]
		public string PhoneNumber { get; set; }
		[DataMember]
		public string FaxNumber { get; set; }
		[DataMember]
		public DateTime DateCreation { get; set; }
		[DataMember]
		public string CountryCode { get; set; }
		[DataMember]
		public string City { get; set; }
		[DataMember]
		public string ZipCode { get; set; }
		[DataMember]
		public DateTime? AccountingYearClosure { get; set; }
		[DataMember]
		public int SchemaVersion { get; set; }
		[DataMember]
		public bool CanSubmit { get; set; }
		[DataMember]
		public bool IsTest { get; set; }
		/// <summary>
		/// Nullable, so a record can carry no value here; no helper maps it, so each caller decides
		/// how null is read.
		/// </summary>
		[DataMember]
		public bool? IsDeleted { get; set; }
		[DataMember]
		public string Currency { get; set; }
		[DataMember]
		public bool AutomaticRenew { get; set; }
		[DataMember]
		public bool IsPayAsYouGo { get; set; }
		
		[DataMember]
		public string VatCode { get; set; }
		[DataMember]
		public string RcsCode { get; set; }
		[DataMember]
		public string SocialReason { get; set; }
		/// <summary>
		/// IsRequired = false is the DataMember default, so this behaves like the other members: a
		/// payload without ClientCode leaves it null.
		/// </summary>
		[DataMember( IsRequired = false )]
		public string ClientCode { get; set; }

		[DataMember( IsRequired = false )]
		public Guid? Partner_Id { get; set; }
		[DataMember(IsRequired = false)]
		public Guid? CreatedBy { get; set; }
		[DataMember]
		public string MileageConfigurationsStr { get; set;}
		[DataMember]
		public string PerDiemConfigurationsStr { get; set; }
		[DataMember]
		public string SubscriptionConfigurationsStr { get; set; }
		[DataMember]
		public string ConfigurationSettingsStr { get; set; }
		[DataMember]
		public SignupSource? SignupSource { get; set; }
		[DataMember]
		public int? PrepaidUsers { get; set; }
		[DataMember]
		public string AutoNdfConfigurationStr { get; set; }
		[DataMember]
		public DateTime? LastAutoNdfDate { get; set; }
		[DataMember( IsRequired = false )]
		public string StartIdShort { get; set; }
		[DataMember( IsRequired = false )]
		public string StartInvoiceIdShort { get; set; }
		[DataMember( IsRequired = false )]
		public DateTime? LastAutoExportDate { get; set; }
		[DataMember( IsRequired = false )]
		public DateTime? LastAutoImportDate { get; set; }
		[DataMember]
		public string AccountsSettingsStr { get; set; }
		/// <summary>
		/// EmitDefaultValue = false leaves this member out of serialized output when it is null,
		/// unlike the other nullable members, which are written even when empty.
		/// </summary>
		[DataMember( EmitDefaultValue = false, IsRequired = false )]
		public Guid? AccountingModel_Id { get; set; }
		[DataMember]
		public string VirtualPaymentConfigStr { get; set; }

		[DataMember]
		public string RelaunchValidatorsConfigurationStr { get; set; }
		[DataMember]
		public string VatCodesStr { get; set; }
		[DataMember]
		public string TechnicalMail { get; set; }
		[DataMember]
		public int? CompanySize { get; set; }
		[DataMember]
		public string Siren { get; set; }
		/// <summary>
		/// Read it through GetIsTakenInChargeByPartner, which maps null to false; the Obsolete
		/// attribute flags any direct use.
		/// </summary>
		[DataMember]
		[Obsolete("Please do not use this, use Method GetIsTakenInChargeByPartner() instead")]
		public bool? IsTakenInChargeByPartner { get; set; }
		[DataMember]
		public string SocieteInfoId { get; set; }
		[DataMember]
		public string CompanyIndustry { get; set; }
		[DataMember]
		public string FieldsPositionsStr { get; set; }
		[DataMember]
		public string CompanyIntercomId { get; set; }
		[DataMember]
		public string CompanyFromApi { get; set; }
		[DataMember]
		public string WhiteListIPs { get; set; }
		[DataMember]
		public string ImplemDetailsStr { get; set; }
		[DataMember]
		public DateTime? LastExpiredMailSentDate { get; set; }
		[DataMember]
		public string FieldsConfigurationsStr { get; set; }

		[DataMember]
		public CustomEnvironment? Environment { get; set; }
		[DataMember]
		public String StripeCustomerId { get; set; }

		/// <summary>
		/// Null counts as not taken in charge, because GetValueOrDefault returns false.
		/// </summary>
		public bool GetIsTakenInChargeByPartner()
		{
			return this.IsTakenInChargeByPartner.GetValueOrDefault();
		}
		/// <summary>
		/// Null PrepaidUsers gives 0, so callers get a count without checking for null.
		/// </summary>
		public int GetPrepaidUsers()
		{
			return this.PrepaidUsers.GetValueOrDefault();
		}
	}
}
