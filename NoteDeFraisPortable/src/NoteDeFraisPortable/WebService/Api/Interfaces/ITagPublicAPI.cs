namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Tag as exposed by the public API.
/// </summary>
public interface ITagPublicAPI
{
}
