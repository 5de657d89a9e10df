namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Company management request of the public API.
/// </summary>
public interface IManageCompanyInput
{
}
