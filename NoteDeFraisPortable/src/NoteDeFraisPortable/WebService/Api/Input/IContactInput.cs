/*
 * Contact details in two parallel sets. One covers the person, with the Contact prefix, and the
 * other covers their company, with the ContactCompany prefix. Phone numbers for both come as
 * single strings, and two flags mark the contact as a coworker or as shared.
 */
namespace NoteDeFraisPortable.WebService.Api.Input;

public interface IContactInput
{
	string ContactFirstName { get; set; }
	string ContactLastName { get; set; }
	string ContactRole { get; set; }
	string ContactMail { get; set; }
	string ContactPhoneNumbersStr { get; set; }
	string ContactAddress { get; set; }
	string ContactZipCode { get; set; }
	string ContactCity { get; set; }
	string ContactCountryCode { get; set; }
	bool IsCoworker { get; set; }
	bool IsShared { get; set; }
	string ContactCompanyName { get; set; }
	string ContactCompanyMail { get; set; }
	string ContactCompanyWebSite { get; set; }
	string ContactCompanyPhoneNumbersStr { get; set; }
	string ContactCompanyAddress { get; set; }
	string ContactCompanyZipCode { get; set; }
	string ContactCompanyCity { get; set; }
	string ContactCompanyCountryCode { get; set; }
}
