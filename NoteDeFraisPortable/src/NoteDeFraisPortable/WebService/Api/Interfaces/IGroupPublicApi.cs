namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Group as exposed by the public API.
/// </summary>
public interface IGroupPublicApi
{
}
