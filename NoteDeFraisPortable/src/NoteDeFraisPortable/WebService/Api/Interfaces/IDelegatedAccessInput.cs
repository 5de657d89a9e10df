/*
 * Input holding the rights granted for delegated access.
 */
using Bratera.Service.Common.ModelExtensions;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

internal interface IDelegatedAccessInput
{
	UserRightsEnum UserRights { get; set; }
}
