/*
 * Describes a partner account as a serializable data contract with identity, contact details,
 * type, activation and test flags, signup source, prepaid user limits, stored configuration
 * strings and an optional environment. Most members are plain properties; the methods add two date
 * setters and small derived answers about signup source, partner kind and country code.
 */
using NoteDeFraisPortable.Model;
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common.Model.Companies.Metadata;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Partner : IWithId, IPersistentObject, IWithConfiguration, ITaggable, IWithRelaunchConfiguration, IWithEnvironment
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public PartnerType PartnerType { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public string Logo { get; set; }
        [DataMember]
        public string Mail { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        [DataMember]
        public DateTime DateCreation { get; set; }
        [DataMember]
        public string Address { get; set; }
        [DataMember]
        public string City { get; set; }
        [DataMember]
        public string ZipCode { get; set; }
        [DataMember]
        public string CountryCode { get; set; }
        //Not persisted. Used for API calls to offer coupons
        [DataMember]
        [NotPersisted]
        public string CouponCode { get; set; }
        [DataMember]
        public bool IsTest { get; set; }
        [DataMember]
        public string ConfigurationSettingsStr { get; set; }

        [DataMember]
        public SignupSource? SignupSource { get; set; }
        
        [DataMember]
        public int? PrepaidUsersPerCoupon { get; set; }
        
        [DataMember]
        public int? PrepaidUsersLimit { get; set; }

        /// <summary>
        /// IsRequired false lets a payload without this date still deserialize; the member then
        /// stays null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTime? PartnerLastAutoExportDate { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? RecapMailLastSendDate { get; set; }
        
        [DataMember]
        public string RelaunchValidatorsConfigurationStr { get; set; }
        
        [DataMember]
        public string DomainName { get; set; }

        [DataMember]
        public string FieldsConfigurationsStr { get; set; }
        
        /// <summary>
        /// EmitDefaultValue false leaves a null Environment out of the serialized form.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public CustomEnvironment? Environment { get; set; }
        
        /// <summary>
        /// Both setters overwrite their date as given, null included, with no check against the
        /// previous value.
        /// </summary>
        public void SetPartnerLastAutoExportDate(DateTime? partnerLastAutoExportDate)
        {
            PartnerLastAutoExportDate = partnerLastAutoExportDate;
        }

        public void SetPartnerRecapMailLastSendDate(DateTime? recapMailLastSendDate)
        {
            RecapMailLastSendDate = recapMailLastSendDate;
        }

        /// <summary>
        /// Maps the nullable source to two outcomes: Web stays Web, while null and every other
        /// value report Backend.
        /// </summary>
        public SignupSource GetSignupSource()
        {
            return SignupSource == NoteDeFraisPortable.Model.SignupSource.Web ? NoteDeFraisPortable.Model.SignupSource.Web : NoteDeFraisPortable.Model.SignupSource.Backend;
        }

        public bool IsAccountantPartner() => this.PartnerType == Service.Common.PartnerType.Accountant;

        /// <summary>
        /// Delegates to the static overload so instance and type-only checks share one rule.
        /// </summary>
        public bool IsResellerPartner() => IsResellerPartner(this.PartnerType);

        /// <summary>
        /// True only for ResellerBusinessContributor and ResellerDistributor; Accountant and every
        /// other type give false.
        /// </summary>
        public static bool IsResellerPartner(PartnerType partnerType) =>
            partnerType == Service.Common.PartnerType.ResellerBusinessContributor ||
            partnerType == Service.Common.PartnerType.ResellerDistributor;

        /// <summary>
        /// Null or empty CountryCode falls back to "FR"; any other string, whitespace included, is
        /// returned unchanged.
        /// </summary>
        public string GetPartnerCountryCode() => string.IsNullOrEmpty(CountryCode) ? "FR" : CountryCode;
    }
}
