using NoteDeFraisPortable.WebService.Api.Interfaces;
using Bratera.Service.Common;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Class to manage a creation of a new company
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ManageCompanyInput : IManageCompanyInput, IWithExternalId
    {
        /// <summary>
        /// Constructor init
        /// </summary>
        public ManageCompanyInput()
        {

        }

        /// <summary>
        /// Constructor init
        /// </summary>
        /// <param name="companyName"></param>
        /// <param name="socialReason"></param>
        /// <param name="adminFirstName"></param>
        /// <param name="adminLastName"></param>
        /// <param name="adminMail"></param>
        /// <param name="adminExternalId"></param>
        /// <param name="userExternalId"></param>
        /// <param name="companyMail"></param>
        /// <param name="country"></param>
        /// <param name="language"></param>
        /// <param name="currency"></param>
        /// <param name="offer"></param>
        /// <param name="clientCode"></param>
        /// <param name="operationType"></param>
        public ManageCompanyInput(string companyName, string socialReason, string adminFirstName, string adminLastName
            , string adminMail, string adminExternalId, string userExternalId, string companyMail, string country
            , string language, string currency, CompanyOfferForBankingPartnerInput offer
            , string clientCode, AddOrUpdateOrDeleteOperationType operationType)
        {
            // The clientCode argument fills ExternalId, which goes on the wire as ClientCode under
            // both the DataContract and Json.NET serializers.
            this.CompanyName = companyName;
            this.SocialReason = socialReason;
            this.AdminFirstName = adminFirstName;
            this.AdminLastName = adminLastName;
            this.AdminMail = adminMail;
            // AdminExternalId is required, while UserExternalId is optional on the wire; both are
            // copied here unchecked.
            this.AdminExternalId = adminExternalId;
            this.UserExternalId = userExternalId;
            // ExternalId comes from the IWithExternalId interface, so code that reads it through
            // that interface sees the client code.
            this.ExternalId = clientCode;
            this.CompanyMail = companyMail;
            // Country, Language and Currency are plain strings, and nothing here checks them
            // against the codes listed in their descriptions.
            this.Country = country;
            this.Language = language;
            this.Currency = currency;
            // The Offer object is stored by reference, not copied, so later changes to it show
            // through this input.
            this.Offer = offer;
            // OperationType is a required enum; with the parameterless constructor it holds the
            // enum's zero value until it is set.
            this.OperationType= operationType;
        }

        /// <summary>Name of the company.</summary>
        [DataMember(IsRequired = true)]
        [Description("Name of the company.")]
        public string CompanyName { get; set; }

        /// <summary>Social reason of the company.</summary>
        [DataMember(IsRequired = true)]
        [Description("Social reason of the company.")]
        public string SocialReason { get; set; }

        /// <summary>First name of the administrator of the company.</summary>
        [DataMember(IsRequired = true)]
        [Description("First name of the administrator of the company.")]
        public string AdminFirstName { get; set; }

        /// <summary>Last name of the administrator of the company.</summary>
        [DataMember(IsRequired = true)]
        [Description("Last name of the administrator of the company.")]
        public string AdminLastName { get; set; }

        /// <summary>Mail of the administrator of the company.</summary>
        [DataMember(IsRequired = true)]
        [Description("Mail of the administrator of the company.")]
        public string AdminMail { get; set; }

        /// <summary>Unique external identifier of the administrator.</summary>
        [DataMember(IsRequired = true)]
        [Description("Unique external identifier of the administrator.")]
        public string AdminExternalId { get; set; }

        /// <summary>External unique identifier of the user.</summary>
        [DataMember(IsRequired = false)]
        [Description("External unique identifier of the user.")]
        public string UserExternalId { get; set; }

        /// <summary>Mail of the company.</summary>
        [DataMember(IsRequired = true)]
        [Description("Mail of the company.")]
        public string CompanyMail { get; set; }

        /// <summary>Unique external identifier of the company.</summary>
        [DataMember(IsRequired = true, Name = "ClientCode")]
        [Description("Unique external identifier of the company.")]
        [JsonProperty(PropertyName = "ClientCode")]
        public string ExternalId { get; set; }

        /// <summary>Local country code of the Company: FR, ES, DE, GB, etc.</summary>
        [DataMember(IsRequired = true)]
        [Description("Local country code of the Company: FR, ES, DE, GB, etc.")]
        public string Country { get; set; }

        /// <summary>Language of the company: EN, FR, DE, ES, IT, NL, PL and PT.</summary>
        [DataMember(IsRequired = true)]
        [Description("Language of the company: EN, FR, DE, ES, IT, NL, PL and PT.")]
        public string Language { get; set; }

        /// <summary>Local currency of the user: EUR, GBP, USD...</summary>
        [DataMember(IsRequired = true)]
        [Description("Local currency of the user: EUR, GBP, USD...")]
        public string Currency { get; set; }

        /// <summary>The company offer input.</summary>
        [DataMember(IsRequired = true)]
        [Description("The company offer input.")]
        public CompanyOfferForBankingPartnerInput Offer { get; set; }

        /// <summary>Enum attribute which is the type of operation.</summary>
        [DataMember(IsRequired = true)]
        [Description("Enum attribute which is the type of operation: ")]
        public AddOrUpdateOrDeleteOperationType OperationType { get; set; }
    }
}
