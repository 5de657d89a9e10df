namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// An element known to an outside system by that system's own identifier.
/// </summary>
public interface IWithExternalId
{
	string ExternalId { get; set; }
}
