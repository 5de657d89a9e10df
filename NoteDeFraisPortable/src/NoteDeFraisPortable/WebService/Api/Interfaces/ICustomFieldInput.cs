/*
 * Definition of a custom field. Its bounds and default value are strings whatever the field type,
 * and Categories_Id is a single string rather than a list of ids.
 */
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface ICustomFieldInput
{
	string FieldName { get; set; }
	string DisplayLabelFR { get; set; }
	string DisplayLabelEN { get; set; }
	string TooltipFR { get; set; }
	string TooltipEN { get; set; }
	FieldTypeEnum FieldType { get; set; }
	int? MaxLength { get; set; }
	string MinValue { get; set; }
	string MaxValue { get; set; }
	string DefaultValue { get; set; }
	bool IsMandatory { get; set; }
	bool IsActive { get; set; }
	string Categories_Id { get; set; }
	string ExternalId { get; set; }
}
