/*
 * Fields for inviting a user: identity, mail and alias, six pay id slots, locale settings, manager
 * and reviewer ids, type, role, default project and rates id. It also takes on every member of the
 * two pay id interfaces it extends.
 */
using System;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Input;

public interface IInviteUserInput : IWithPayIds, IWithROPayIds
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
	Guid? ManagerId { get; set; }
	Guid? ReviewerId { get; set; }
	UserType UserType { get; set; }
	string Vendor { get; set; }
	UserRoleEnum UserRole { get; set; }
	Guid? DefaultProjectId { get; set; }
	Guid? IKRatesId { get; set; }
}
