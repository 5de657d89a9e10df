/*
 * Declares the read-write shape of a company record exposed through the public API: identity,
 * contact and address details, accounting settings and partner flags. Every member is a plain
 * get/set property, so the interface imposes no checks or call order on implementers.
 */
using NoteDeFraisPortable.Model;
using System;

namespace NoteDeFraisPortable.WebService.Api.Interfaces
{
    public interface ICompanyPublicApi
    {
        Guid Id { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        CompanyType CompanyType { get; set; }

        string Address { get; set; }

        string Mail { get; set; }

        string PhoneNumber { get; set; }

        string FaxNumber { get; set; }

        DateTime DateCreation { get; set; }

        string CountryCode { get; set; }

        string City { get; set; }

        string ZipCode { get; set; }

        /// <summary>
        /// Nullable, like the other optional dates and counts here, so an absent value stays
        /// distinct from zero or the default date.
        /// </summary>
        DateTime? AccountingYearClosure { get; set; }

        string Currency { get; set; }

        string VatCode { get; set; }

        string RcsCode { get; set; }

        string ClientCode { get; set; }

        Guid? CreatedBy { get; set; }

        SignupSource? SignupSource { get; set; }        

        int? PrepaidUsers { get; set; }

        DateTime? LastAutoExportDate { get; set; }

        DateTime? LastAutoImportDate { get; set; }

        string AccountsSettingsStr { get; set; }

        string VatCodesStr { get; set; }

        int? CompanySize { get; set; }

        string Siren { get; set; }

        bool? IsTakenInChargeByPartner { get; set; }

        string SocieteInfoId { get; set; }

        string CompanyIndustry { get; set; }
    }
}
