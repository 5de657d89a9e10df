namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Guest as exposed by the public API.
/// </summary>
public interface IGuestPublicAPI
{
}
