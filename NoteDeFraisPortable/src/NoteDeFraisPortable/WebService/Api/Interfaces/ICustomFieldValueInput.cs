/*
 * Fields of one custom field value, with an external id, an active flag and an optional date
 * range.
 */
using System;
namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface ICustomFieldValueInput
{
	string Name { get; set; }
	string Value { get; set; }
	string ExternalId { get; set; }
	bool IsActive { get; set; }
	DateTime? StartDate { get; set; }
	DateTime? EndDate { get; set; }
}
