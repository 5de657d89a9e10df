namespace NoteDeFraisPortable.WebService.Api.Input
{
    using NoteDeFraisPortable.Model;
    using NoteDeFraisPortable.WebService.Api.Input;
    using NoteDeFraisPortable.WebService.Api.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// The contract namespace is part of the wire format, so requests serialized against another
    /// namespace will not bind to this type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddCompanyInput : IAddCompanyInput
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor for serializers that build the object first and then fill its
        /// members.
        /// </summary>
        public AddCompanyInput()
        {
        }

        /// <summary>
        /// Convenience constructor that copies each argument into the member of the same meaning.
        /// TagsToAssign has no parameter here and stays at its default.
        /// </summary>
        public AddCompanyInput(
                string name,
                CompanyType companyType,
                string address,
                string city,
                string zipCode,
                DateTime? accountingYearClosure,
                string mail,
                string phoneNumber,
                string faxNumber,
                string countryCode,
                string vatCode,
                string rcsCode,
                string clientCode,
                string accountsSettingsStr,
                string adminPayId,
                string adminPayId2,
                string adminPayId3,
                string adminLastName,
                string adminFirstName,
                string adminAddress,
                string adminMail,
                string adminMailAlias,
                string adminPhoneNumber,
                string adminFaxNumber,
                string adminCountryCode,
                string language,
                string currency,
                string adminCurrency,
                string adminZipCode,
                Guid? accountingModelId,
                string siren,
                CompanyOfferInput companyOffer
            )
        {
            // The assignments are independent of each other, so their order carries no meaning.
            this.CompanyOffer = companyOffer;
            this.Name = name;
            this.CompanyType = companyType;
            this.Address = address;
            this.City = city;
            this.ZipCode = zipCode;
            // A null date leaves the string null. Otherwise the round-trip format writes the date
            // as ISO 8601, independent of the current culture, keeping fractional seconds and kind.
            this.AccountingYearClosureStr = accountingYearClosure?.ToString("o");
            this.Mail = mail;
            this.PhoneNumber = phoneNumber;
            this.FaxNumber = faxNumber;
            this.CountryCode = countryCode;
            this.VatCode = vatCode;
            this.RcsCode = rcsCode;
            this.ClientCode = clientCode;
            this.AccountsSettingsStr = accountsSettingsStr;
            this.AdminPayId = adminPayId;
            this.AdminPayId2 = adminPayId2;
            this.AdminPayId3 = adminPayId3;
            this.AdminLastName = adminLastName;
            this.AdminFirstName = adminFirstName;
            this.AdminAddress = adminAddress;
            this.AdminMail = adminMail;
            this.AdminMailAlias = adminMailAlias;
            this.AdminPhoneNumber = adminPhoneNumber;
            this.AdminFaxNumber = adminFaxNumber;
            this.AdminCountryCode = adminCountryCode;
            this.Language = language;
            this.Currency = currency;
            this.AdminCurrency = adminCurrency;
            this.AdminZipCode = adminZipCode;
            this.AccountingModelId = accountingModelId;
            this.Siren = siren;
        }

        #endregion
        #region [DataMemeber] AddCompany

        /// <summary>
        /// Name of the company.
        /// </summary>
        [DataMember(IsRequired = true), Description("Name of the company.")]
        public string Name { get; set; }

        /// <summary>
        /// Enum attribute which is the type of the company :
        /// </summary>
        [DataMember(IsRequired = true), Description("Enum attribute which is the type of the company :")]
        public CompanyType CompanyType { get; set; }

        /// <summary>
        /// Address of the company.
        /// </summary>
        [DataMember(IsRequired = false), Description("Address of the company.")]
        public string Address { get; set; }

        /// <summary>
        /// City of the company.
        /// </summary>
        [DataMember(IsRequired = false), Description("City of the company.")]
        public string City { get; set; }

        /// <summary>
        /// Zip code of the company.
        /// </summary>
        [DataMember(IsRequired = false), Description("Zip code of the company.")]
        public string ZipCode { get; set; }

        /// <summary>
        /// Accounting year closure of the company. 
        /// Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember(Name = "AccountingYearClosure", IsRequired = false)]
        public string AccountingYearClosureStr { get; set; }

        /// <summary>
        /// Accounting year closure of the company. 
        /// Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [Description("Accounting year closure of the company. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? AccountingYearClosure
        {
            // The string is the serialized member and this property is derived from it. A null,
            // empty or unparsable string gives null instead of throwing. DateTime.TryParse reads
            // the string using the current culture.
            get => DateTime.TryParse(this.AccountingYearClosureStr, out var datetime) ? datetime : (DateTime?)null;
            // Assignments are discarded, so callers must set AccountingYearClosureStr to change
            // the date.
            set
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Mail of the company.
        /// </summary>
        [DataMember(IsRequired = true), Description("Mail of the company.")]
        public string Mail { get; set; }

        /// <summary>
        /// Phone number of the company.
        /// </summary>
        [DataMember(IsRequired = false), Description("Phone number of the company.")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Fax number of the company.
        /// </summary>
        [DataMember(IsRequired = false), Description("Fax number of the company.")]
        public string FaxNumber { get; set; }

        /// <summary>
        /// Country code of the company.
        /// </summary>
        [DataMember(IsRequired = true), Description("Country code of the company.")]
        public string CountryCode { get; set; }

        /// <summary>
        /// VAT code of the company.
        /// </summary>
        [DataMember(IsRequired = false), Description("VAT code of the company.")]
        public string VatCode { get; set; }

        /// <summary>
        /// Rcs code of the company.
        /// </summary>
        [DataMember(IsRequired = false), Description("Rcs code of the company.")]
        public string RcsCode { get; set; }

        /// <summary>
        /// Client code of the company.
        /// </summary>
        [DataMember(IsRequired = true), Description("Client code of the company.")]
        public string ClientCode { get; set; }

        /// <summary>
        /// Accounting settings of the company whish are :
        ///     Refundable Expenses Account,
        ///     Non-refundable Expenses Account,
        ///     Accounting Journal Codes for Refundable Expenses and
        ///     Accounting Journal Codes for Non-refundable Expenses
        /// and this is an example of accounting settings : 
        /// {'CompteRemboursables':'40100','CodeJournalNDF':'NDF','CompteNonRemboursables':'512000','CodeJournalAC':'AC'}.
        /// </summary>
        [DataMember(IsRequired = false), Description("Accounting settings of the company whish are : Refundable Expenses Account, Non-refundable Expenses Account, Accounting Journal Codes for Refundable Expenses and Accounting Journal Codes for Non-refundable Expenses and this is an example of accounting settings : {'CompteRemboursables':'40100','CodeJournalNDF':'NDF','CompteNonRemboursables':'512000','CodeJournalAC':'AC'}.")]
        public string AccountsSettingsStr { get; set; }

        /// <summary>
        /// Language of the company: EN, FR, DE, ES, IT, NL, PL and PT.
        /// </summary>
        [DataMember(IsRequired = true), Description("Language of the company: EN, FR, DE, ES, IT, NL, PL and PT.")]
        public string Language { get; set; }

        /// <summary>
        /// Currency of the company.
        /// </summary>
        [DataMember(IsRequired = true), Description("Currency of the company.")]
        public string Currency { get; set; }

        /// <summary>
        /// Unique identifier of the accounting model.
        /// </summary>
        [DataMember(IsRequired = false), Description("Unique identifier of the accounting model.")]
        public Guid? AccountingModelId { get; set; }

        /// <summary>
        /// Siren code of the company.
        /// </summary>
        [DataMember(IsRequired = false), Description("Siren code of the company.")]
        public string Siren { get; set; }

        /// <summary>
        /// Serail of the company administration.
        /// </summary>
        [DataMember(IsRequired = false), Description("Serail of the company administration.")]
        public string AdminPayId { get; set; }

        /// <summary>
        /// First analytical axis of the company administrator.
        /// </summary>
        [DataMember(IsRequired = false), Description("First analytical axis of the company administrator.")]
        public string AdminPayId2 { get; set; }

        /// <summary>
        /// Second analytical axis of the company administrator.
        /// </summary>
        [DataMember(IsRequired = false), Description("Second analytical axis of the company administrator.")]
        public string AdminPayId3 { get; set; }

        /// <summary>
        /// Last name of the company administrator.
        /// </summary>
        [DataMember(IsRequired = false), Description("Last name of the company administrator.")]
        public string AdminLastName { get; set; }

        /// <summary>
        /// First name of the company administrator.
        /// </summary>
        [DataMember(IsRequired = false), Description("First name of the company administrator.")]
        public string AdminFirstName { get; set; }

        /// <summary>
        /// Address of the company administrator.
        /// </summary>
        [DataMember(IsRequired = false), Description("Address of the company administrator.")]
        public string AdminAddress { get; set; }

        /// <summary>
        /// Mail of the company administrator that should be equal to the company mail.
        /// </summary>
        [DataMember(IsRequired = true), Description("Mail of the company administrator that should be equal to the company mail.")]
        public string AdminMail { get; set; }

        /// <summary>
        /// Mail alias of the company administrator.
        /// </summary>
        [DataMember(IsRequired = false), Description("Mail alias of the company administrator.")]
        public string AdminMailAlias { get; set; }

        /// <summary>
        /// Phone number of the company administrator.
        /// </summary>
        [DataMember(IsRequired = false), Description("Phone number of the company administrator.")]
        public string AdminPhoneNumber { get; set; }

        /// <summary>
        /// Fax number of the company administrator.
        /// </summary>
        [DataMember(IsRequired = false), Description("Fax number of the company administrator.")]
        public string AdminFaxNumber { get; set; }

        /// <summary>
        /// Country code of the company that should be equal to the company country code.
        /// </summary>
        [DataMember(IsRequired = true), Description("Country code of the company that should be equal to the company country code.")]
        public string AdminCountryCode { get; set; }

        /// <summary>
        /// Currency of the company administrator that should be equal to the company currency.
        /// </summary>
        [DataMember(IsRequired = true), Description("Currency of the company administrator that should be equal to the company currency.")]
        public string AdminCurrency { get; set; }

        /// <summary>
        /// Zip code of the company administrator.
        /// </summary>
        [DataMember(IsRequired = false), Description("Zip code of the company administrator.")]
        public string AdminZipCode { get; set; }

        /// <summary>
        /// List of tags'names that will be assigned to the company.
        /// </summary>
        [DataMember(IsRequired = false), Description("List of tags'names that will be assigned to the company.")]
        public List<string> TagsToAssign { get; set; }

        /// <summary>
        /// The offer of the company.
        /// </summary>
        [DataMember(IsRequired = true), Description("The offer of the company.")]
        public CompanyOfferInput CompanyOffer { get; set; }

        #endregion
    }
}
