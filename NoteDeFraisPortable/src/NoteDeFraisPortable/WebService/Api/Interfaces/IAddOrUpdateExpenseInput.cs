/*
 * Fields for creating or updating an expense. The date arrives as text with an optional offset,
 * and DateExpense is read-only, so implementations produce the DateTime. Custom field values exist
 * both as a string property and as a Guid-to-string map, reached through the set and get methods.
 * The invoice, too, is returned by a method rather than held in a property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Input;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface IAddOrUpdateExpenseInput
{
	string Name { get; set; }
	decimal Value { get; set; }
	Guid CategoryId { get; set; }
	Guid? PaymentInstrumentId { get; set; }
	string Currency { get; set; }
	string Country { get; set; }
	Guid? ProjectId { get; set; }
	bool? ToReimburse { get; set; }
	bool? IsBillable { get; set; }
	Guid? ReportId { get; set; }
	Guid? MissionOrderId { get; set; }
	string DateExpenseStr { get; set; }
	DateTime DateExpense { get; }
	int? DateExpenseOffset { get; set; }
	decimal? Units { get; set; }
	string Description { get; set; }
	MerchantInput MerchantInput { get; set; }
	List<string> CoworkersMails { get; set; }
	string CustomFieldsWithValuesStr { get; set; }
	string ExpensePhoto { get; set; }
	string AttachedFile { get; set; }
	string AttachedFileType { get; set; }
	VatInput VATInput { get; set; }
	void SetCustomFieldsWithValuesStr(Dictionary<Guid, string> customFieldsWithValues);
	Dictionary<Guid, string> GetCustomFieldsWithValues();
	Invoice GetInvoice();
}
