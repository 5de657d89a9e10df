/*
 * Fields for updating a user. They are close to the invite contract, but the ids carry underscores
 * (Manager_Id, Reviewer_Id, IKRates_Id) and there are extra job title and purchase settings.
 */
using System;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.WebService.Api.Input;

public interface IUpdateUserInput
{
	string LastName { get; set; }
	string FirstName { get; set; }
	string Mail { get; set; }
	string MailAlias { get; set; }
	string PayId { get; set; }
	string PayId2 { get; set; }
	string PayId3 { get; set; }
	string PayId4 { get; set; }
	string PayId5 { get; set; }
	string PayId6 { get; set; }
	string Language { get; set; }
	string LocalCurrency { get; set; }
	string LocalCountry { get; set; }
	Guid? Manager_Id { get; set; }
	UserType UserType { get; set; }
	UserRoleEnum UserRole { get; set; }
	Guid? Reviewer_Id { get; set; }
	string JobTitle { get; set; }
	string Vendor { get; set; }
	/// <summary>
	/// These two settings are nullable, so a request can leave them without a value, which is not
	/// the same as false.
	/// </summary>
	bool? CanAddPurchase { get; set; }
	bool? HasVirtualPayment { get; set; }
	Guid? IKRates_Id { get; set; }
	Guid? DefaultProjectId { get;  set; }
}
