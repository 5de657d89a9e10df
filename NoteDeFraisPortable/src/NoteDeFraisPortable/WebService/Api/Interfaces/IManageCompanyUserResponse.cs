namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Answer of a company user management request of the public API.
/// </summary>
public interface IManageCompanyUserResponse
{
}
