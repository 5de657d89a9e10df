/*
 * A custom field as returned by the API: the input fields plus its Id and an optional use type.
 */
using System;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface ICustomFieldPublicAPI
{
	Guid Id { get; set; }
	string FieldName { get; set; }
	string DisplayLabelFR { get; set; }
	string DisplayLabelEN { get; set; }
	string TooltipFR { get; set; }
	string TooltipEN { get; set; }
	FieldTypeEnum FieldType { get; set; }
	CustomFieldUseTypeEnum? CustomFieldUseType { get; set; }
	int? MaxLength { get; set; }
	string MinValue { get; set; }
	string MaxValue { get; set; }
	string DefaultValue { get; set; }
	bool IsMandatory { get; set; }
	bool IsActive { get; set; }
	string Categories_Id { get; set; }
	string ExternalId { get; set; }
}
