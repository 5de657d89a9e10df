namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// User and project assignment as exposed by the public API.
/// </summary>
public interface IUserProjectPublicAPI
{
}
