/*
 * Fields a request supplies to create a project: dates, address, validator and reviewer ids,
 * billing defaults, currency and use type. Mileage configurations and category ids each travel as
 * a single string, in a format set by the code that reads them.
 */
using System;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Input;

public interface IAddProjectInput
{
	bool HasBillable { get; set; }

	DateTime? StartDate { get; set; }

	DateTime? EndDate { get; set; }

	bool IsActive { get; set; }

	string MileageConfigurationsStr { get; set; }

	string Address { get; set; }

	string ZipCode { get; set; }

	string City { get; set; }

	string ExternalId { get; set; }

	string Name { get; set; }

	string ProjectRef { get; set; }

	Guid? Validator_Id { get; set; }

	Guid? Reviewer_Id { get; set; }

	string ClientName { get; set; }

	bool ForAllCompany { get; set; }

	bool? IsBillableDefaultValue { get; set; }

	string Currency { get; set; }

	string ExtraData { get; set; }

	DropDownUseType? ProjectUseType { get; set; }
	string CategoriesIdsStr { get; set; }
}
