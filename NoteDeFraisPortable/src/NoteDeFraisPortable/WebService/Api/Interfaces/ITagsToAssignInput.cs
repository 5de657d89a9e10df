namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Tags to assign or unassign, sent to the public API.
/// </summary>
public interface ITagsToAssignInput
{
}
