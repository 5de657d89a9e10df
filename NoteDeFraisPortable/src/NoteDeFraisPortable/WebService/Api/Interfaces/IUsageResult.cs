namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Usage figures as exposed by the public API.
/// </summary>
public interface IUsageResult
{
}
