/*
 * Holds the full company record exchanged with the web service, adding descriptive, contact,
 * legal, tax, accounting, card and configuration fields to what LightCompanyResult already
 * carries. The class has no logic: each property holds whatever the serializer read or the caller
 * set. The properties declared here are all DataMember-marked, so each one is written and read
 * under the shared data-contract namespace.
 */
using System;
using System.Runtime.Serialization;
using Bratera;
using Bratera.Common.Taxes;
using Bratera.Foundations.Serialization;
using Bratera.Helpers;
using Bratera.Service.Common.Model.Companies.Metadata;
using NoteDeFraisPortable.Model;
using BrateraHelpers = Bratera.Helpers.Helpers;

namespace NoteDeFraisPortable.WebService
{
    /// <summary>
    /// The namespace is part of the contract name, so it must match the other side's contract for
    /// the members to bind on deserialization.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyResult : LightCompanyResult
    {
        #region Properties

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public CompanyType CompanyType { get; set; }

        [DataMember]
        public string Address { get; set; }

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
        public string Currency { get; set; }

        [DataMember]
        public string VatCode { get; set; }

        [DataMember]
        public string RcsCode { get; set; }

        /// <summary>
        /// A payload without this member is accepted and leaves the property null.
        /// </summary>
        [DataMember(IsRequired=false)]
        public string ClientCode { get; set; }

        [DataMember] 
        public string City { get; set; }

        [DataMember] 
        public string ZipCode { get; set; }
        
        /// <summary>
        /// Nullable, so a missing closure date stays null rather than becoming DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? AccountingYearClosure { get; set; }

        /// <summary>
        /// Carries configuration as a raw string; this class neither parses nor validates it.
        /// </summary>
        [DataMember(IsRequired=false)]
        public string AutoNdfConfigurationStr { get; set; }
        
        [DataMember]
        public string TechnicalMail { get; set; }
        
        [DataMember(IsRequired = false)]
        public int? CompanySize { get; set; }

        [DataMember]
        public string Siren { get; set; }

        [DataMember]
        public string SocieteInfoId { get; set; }

        [DataMember]
        public string SocialReason { get; set; }
        
        [DataMember]
        public string CompanyIntercomId { get; set; }

        [DataMember]
        public CardType VirtualCardType { get; set; }
        
        [DataMember] 
        public DateTime? VirtualCardEndOfUsageDateForAlvonorCardType { get; set; }

        [DataMember]
        public string FieldsPositionsStr { get; set; }

        [DataMember]
        public string CompanyIndustry { get; set; }
        
        [DataMember]
        public string FieldsConfigurationsStr { get; set; }
        
        /// <summary>
        /// Nullable enum: absent means no environment was sent, which is distinct from any enum
        /// value.
        /// </summary>
        [DataMember]
        public CustomEnvironment? Environment { get; set; }
        #endregion
    }
}
