/*
 * Fields linking a user, given by mail and pay id, to a project: billing, address, active flag,
 * date range, mileage configurations and extra data.
 */
using System;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface IAddOrUpdateUserProjectInput
{
	string UserMail { get; set; }
	string UserPayId { get; set; }
	bool HasBillable { get; set; }

	string ZipCode { get; set; }

	string City { get; set; }

	string Address { get; set; }

	bool IsActive { get; set; }

	DateTime? StartDate { get; set; }

	DateTime? EndDate { get; set; }

	string MileageConfigurationsStr { get; set; }

	string ExtraData { get; set; }
}
