namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Tag sent to the public API.
/// </summary>
public interface ITagInput
{
}
