/*
 * Internal fields for recording a transaction: direction, amounts in the transaction currency and
 * in local currency, merchant details, commission, and an optional VAT rate and value.
 */
using System;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

internal interface IAddTransactionInput
{
	DateTime TransactionDate { get; }
	BillingTransactionEnum TransactionDirection { get; set; }
	decimal ValueInCurrency { get; set; }
	string Currency { get; set; }
	decimal ValueInLocalCurrency { get; set; }
	string MCCCode { get; set; }
	string MerchantName { get; set; }
	string MerchantAddress { get; set; }
	string MerchantCountry { get; set; }
	decimal CommissionValue { get; set; }
	decimal? VATRate { get; set; }
	decimal? VATValue { get; set; }
}
