/*
 * Internal view of a delegated access: its id and the owner's id, mail and names.
 */
using System;
namespace NoteDeFraisPortable.WebService.Api.Interfaces;

internal interface IDelegatedAccessPublicAPI
{
	Guid Id { get; set; }
	Guid Owner_Id { get; set; }
	string OwnerMail { get; set; }
	string OwnerFirstName { get; set; }
	string OwnerLastName { get; set; }
}
