/*
 * Fields for creating a company together with its administrator account. The company data
 * (address, codes, currency, accounting year closure, accounting model) is followed by
 * Admin-prefixed fields for that user. These include three pay id slots and a currency of its own,
 * and the accounts settings travel as one string.
 */
using System;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface IAddCompanyInput
{
	string Name { get; set; }
	CompanyType CompanyType { get; set; }
	string Address { get; set; }
	string City { get; set; }
	string ZipCode { get; set; }
	/// <summary>
	/// Nullable, so a company may be created with no accounting year closure date.
	/// </summary>
	DateTime? AccountingYearClosure { get; set; }
	string Mail { get; set; }
	string PhoneNumber { get; set; }
	string FaxNumber { get; set; }
	string CountryCode { get; set; }
	string VatCode { get; set; }
	string RcsCode { get; set; }
	string ClientCode { get; set; }
	string AccountsSettingsStr { get; set; }
	string AdminPayId { get; set; }
	string AdminPayId2 { get; set; }
	string AdminPayId3 { get; set; }
	string AdminLastName { get; set; }
	string AdminFirstName { get; set; }
	string AdminAddress { get; set; }
	string AdminMail { get; set; }
	string AdminMailAlias { get; set; }
	string AdminPhoneNumber { get; set; }
	string AdminFaxNumber { get; set; }
	string AdminCountryCode { get; set; }
	string Language { get; set; }
	string Currency { get; set; }
	string AdminCurrency { get; set; }
	string AdminZipCode { get; set; }
	Guid? AccountingModelId { get; set; }
	string Siren { get; set; }
}
