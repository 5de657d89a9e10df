namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Report state change sent to the public API.
/// </summary>
public interface IUpdateMissionStateInput
{
}
