/*
 * Internal fields for adding or updating a category. The flags, parent id, VAT claim rate and use
 * type are nullable, so a request can carry no value for them.
 */
using System;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

internal interface IAddOrUpdateCategoryInput
{
	string Name { get; set; }
	string Description { get; set; }
	bool? IsActive { get; set; }
	Guid? ParentCategory_Id { get; set; }
	bool? IsActiveAsDefault { get; set; }
	string CostAccount { get; set; }
	string VatAccount { get; set; }
	decimal? VatClaimRate { get; set; }
	CategoryUseType? CategoryUseType { get; set; }
	string ExternalId { get; set; }
	string ExtraData { get; set; }
}
