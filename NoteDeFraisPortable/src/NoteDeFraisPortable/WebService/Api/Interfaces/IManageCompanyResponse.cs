namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Answer of a company management request of the public API.
/// </summary>
public interface IManageCompanyResponse
{
}
