/*
 * The offer a banking partner requests for a company: offer type, license count and optional
 * contract options.
 */
using System.Collections.Generic;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface ICompanyOfferForBankingPartnerInput
{
	OfferType CompanyOfferType { get; set; }
	int LicenseCount { get; set; }
	List<ContractOptionType>? Options { get; set; }
}
